/*
 * Describes one HTTP request for HttpManager: command and task numbers, candidate urls, retry
 * count, timeout and the fields to post. The Sender coroutine calls SendNow right before each
 * attempt; it restamps Send_Time and, for Com other than 0, rebuilds the WWWForm from Request.
 * Return receives the finished WWW, or null once retries run out.
 */
using System.Collections.Generic;
using UnityEngine;

public class oneForm
{
    private const int RETRY_NUM = 4;

    private const int RETRY_OVERTIME = 8;

    public int Com;

    public int Task;

    public int over_t;

    public int retry_c;

    public long Send_Time;

    public string[] url;

    public Dictionary<string, string> Request;

    public WWWForm form;

    public object private_object;

    public WWW Return;

    public oneForm(int com, int task, object o, string[] u)
    {
        this.oneForm_init(com, task, o, u, RETRY_NUM, RETRY_OVERTIME);
    }

    public oneForm(int com, int task, object o, string[] u, int retry, int over_time)
    {
        this.oneForm_init(com, task, o, u, retry, over_time);
    }

    /// <summary>
    /// Leaves all fields at defaults, so url, Com and the limits must be set before HttpManager
    /// reads url[0].
    /// </summary>
    public oneForm()
    {
    }

    public void oneForm_init(int com, int task, object o, string[] u, int retry, int over_time)
    {
        // Request exists only for Com other than 0, so ADDField must not be used on a Com 0 form.
        if (com != 0)
        {
            this.Request = new Dictionary<string, string>();
            this.ADDField("com", com.ToString());
            this.ADDField("task", task.ToString());
        }
        this.retry_c = retry;
        this.over_t = over_time;
        this.private_object = o;
        this.Com = com;
        this.Task = task;
        this.url = u;
        this.Return = null;
    }

    /// <summary>
    /// Dictionary.Add throws on a repeated key, so caller fields must not reuse com, task or the
    /// names SendNow adds.
    /// </summary>
    public void ADDField(string key, string val)
    {
        this.Request.Add(key, val);
    }

    public void SendNow(bool isresend)
    {
        this.Send_Time = HttpManager.GetCurrTime();
        if (this.Com != 0)
        {
            // Only the first attempt appends these fields; later attempts keep tnow and chk from
            // it and only set tre.
            if (!isresend)
            {
                if (this.Com != 0)
                {
                    if (Global_Variable.Curr_Account != null)
                    {
                        this.ADDField("uid", Global_Variable.Curr_Account.uid.ToString());
                    }
                    this.ADDField("mach", Global_Variable.Mach.ToString());
                    this.ADDField("area", Global_Variable.GameArea.ToString());
                    this.ADDField("gid", Global_Variable.Gameid);
                    this.ADDField("sp", Global_Variable.GameSP);
                    this.ADDField("qd", Global_Variable.Gameqd);
                    this.ADDField("apkid", Global_Variable.Apkid);
                    this.ADDField("tnow", this.Send_Time.ToString());
                    this.ADDField("VersionCode", PacketInfo.VersionCode);
                    // chk is JalrevexPwdMd5 of com, task, mach, area, gid, sp, qd, apkid and tnow
                    // joined without separators; for com 3 and task 12 the text starts "312".
                    string str = this.Com.ToString() + this.Task.ToString() + Global_Variable.Mach.ToString() + Global_Variable.GameArea.ToString() + Global_Variable.Gameid + Global_Variable.GameSP + Global_Variable.Gameqd + Global_Variable.Apkid + this.Send_Time.ToString();
                    this.ADDField("chk", MessageDate.JalrevexPwdMd5(str));
                    this.ADDField("token", Global_Variable.Token.ToString());
                }
            }
            else if (!this.Request.ContainsKey("tre"))
            {
                this.ADDField("tre", this.Send_Time.ToString());
            }
            else
            {
                this.Request["tre"] = this.Send_Time.ToString();
            }
            this.form = new WWWForm();
            foreach (KeyValuePair<string, string> current in this.Request)
            {
                this.form.AddField(current.Key, current.Value);
            }
        }
    }
}
