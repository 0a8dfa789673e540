/*
 * Queues HTTP requests built from oneForm and drives them with two coroutines on the MonoBehaviour
 * given to Init: Sender starts ready requests every frame, and Reciver polls running ones every
 * half second. Each PostMen sits in the shared formQueue and moves through formState 0 (ready), 1
 * (in flight), -1 (waiting out a backoff) and 2 (answered). A failed attempt waits with a growing
 * delay, a timed-out one restarts at once, and retries move toward later entries of the url list.
 * Once a request succeeds or uses up retry_c attempts, it leaves the queue and ComDeal passes the
 * form to the download or task event.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public static class HttpManager
{
    public class PostThread
    {
        /// <summary>
        /// Both coroutines share this list; Reciver removes by index inside its loop, so the entry
        /// that slides into that slot is skipped until the next pass.
        /// </summary>
        public static List<HttpManager.PostMen> formQueue = new List<HttpManager.PostMen>();

        public static void AddQueue(HttpManager.PostMen tmp)
        {
            HttpManager.PostThread.formQueue.Add(tmp);
        }

        public static void Remove(int idx)
        {
            HttpManager.PostThread.formQueue.RemoveAt(idx);
        }
    }

    public class PostMen
    {
        private float nextSendTime;

        public oneForm nform;

        public int Send_State;

        public string url;

        public int formState;

        public List<WWW> www;

        /// <summary>
        /// Constructing a PostMen enqueues it, which is all SendHttpMessage needs; the first
        /// attempt uses url[0], so nform.url must hold at least one entry.
        /// </summary>
        public PostMen(oneForm f)
        {
            this.www = new List<WWW>();
            this.formState = 0;
            this.nform = f;
            this.url = this.nform.url[0];
            HttpManager.PostThread.AddQueue(this);
        }

        public void WaiteSend()
        {
            if (Time.time > this.nextSendTime)
            {
                this.ReSend(true);
            }
        }

        /// <summary>
        /// True makes the entry ready again at once, on a url chosen by attempt count: with two
        /// urls, one attempt reuses url[0] and two or more use url[1]. False waits 2^attempts
        /// seconds, e.g. 2s after one attempt and 4s after two, while Sender polls WaiteSend. Both
        /// paths need at least one recorded attempt.
        /// </summary>
        public void ReSend(bool flgoutime)
        {
            if (flgoutime)
            {
                int num = (this.www.Count > this.nform.url.Length) ? this.nform.url.Length : this.www.Count;
                this.url = this.nform.url[num - 1];
                this.formState = 0;
            }
            else
            {
                this.nextSendTime = Time.time + Mathf.Pow(2f, this.www.Count);
                this.formState = -1;
            }
        }

        /// <summary>
        /// Tells the form whether this is a retry, so its identity fields are added only on the
        /// first attempt.
        /// </summary>
        public void SendNow()
        {
            this.nform.SendNow(this.www.Count > 0);
        }
    }

    public static int ServerTimeVal = 0;

    public static event HttpCallback event_HttpCallback;

    public static event DownLoadCallback event_DownLoadCallback;

    /// <summary>
    /// Call once: both coroutines run on logic and stop when it is destroyed, and each extra call
    /// starts another pair over the same queue.
    /// </summary>
    public static void Init(MonoBehaviour logic)
    {
        logic.StartCoroutine(HttpManager.Sender());
        logic.StartCoroutine(HttpManager.Reciver());
    }

    public static void SendHttpMessage(oneForm tmp)
    {
        new HttpManager.PostMen(tmp);
    }

    private static IEnumerator Sender()
    {
        while (true)
        {
            for (int i = 0; i < HttpManager.PostThread.formQueue.Count; i++)
            {
                if (HttpManager.PostThread.formQueue[i].formState == 0)
                {
                    HttpManager.PostMen tmp = HttpManager.PostThread.formQueue[i];
                    tmp.SendNow();
                    // Com 0 is sent as a plain GET; any other Com posts the form that SendNow just
                    // rebuilt.
                    if (tmp.nform.Com != 0)
                    {
                        tmp.www.Add(new WWW(tmp.url, tmp.nform.form));
                    }
                    else
                    {
                        tmp.www.Add(new WWW(tmp.url));
                    }
                    tmp.formState = 1;
                }
                else if (HttpManager.PostThread.formQueue[i].formState == -1)
                {
                    HttpManager.PostThread.formQueue[i].WaiteSend();
                }
            }
            yield return 1;
        }
    }

    private static IEnumerator Reciver()
    {
        while (true)
        {
            for (int i = 0; i < HttpManager.PostThread.formQueue.Count; i++)
            {
                HttpManager.PostMen tmp = HttpManager.PostThread.formQueue[i];
                if (tmp.formState == 1)
                {
                    // When the last of retry_c attempts has timed out or failed, the form is dropped
                    // and delivered with a null Return so listeners see the failure.
                    WWW last = tmp.www[tmp.www.Count - 1];
                    if (tmp.www.Count >= tmp.nform.retry_c && (HttpManager.GetCurrTime() - tmp.nform.Send_Time > tmp.nform.over_t || (last.isDone && last.error != null)))
                    {
                        HttpManager.PostThread.Remove(i);
                        tmp.Send_State = 1;
                        tmp.nform.Return = null;
                        HttpManager.ComDeal(tmp.nform);
                    }
                    else
                    {
                        for (int j = 0; j < tmp.www.Count; j++)
                        {
                            // A timeout restarts without backoff; Send_Time is restamped on each
                            // attempt, so over_t counts from the newest one.
                            if (HttpManager.GetCurrTime() - tmp.nform.Send_Time > tmp.nform.over_t)
                            {
                                tmp.ReSend(true);
                            }
                            else if (tmp.www != null && tmp.www[j].isDone)
                            {
                                // An error of the newest attempt starts the backoff; the first
                                // successful attempt wins even if older attempts are still running.
                                if (tmp.www[j].error != null)
                                {
                                    if (j == tmp.www.Count - 1) tmp.ReSend(false);
                                }
                                else
                                {
                                    tmp.formState = 2;
                                    tmp.nform.Return = tmp.www[j];
                                    HttpManager.ComDeal(tmp.nform);
                                    HttpManager.PostThread.Remove(i);
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            yield return new WaitForSeconds(0.5f);
        }
    }

    /// <summary>
    /// Exceptions from listeners are swallowed here; one escaping would end the Reciver coroutine
    /// and stall the whole queue.
    /// </summary>
    private static void ComDeal(oneForm msg)
    {
        try
        {
            if (msg.Com == 0)
            {
                HttpManager.DownLoad_Callback(msg);
            }
            else
            {
                HttpManager.TaskDeal(msg);
            }
        }
        catch
        {
        }
    }

    private static void DownLoad_Callback(oneForm msg)
    {
        if (HttpManager.event_DownLoadCallback != null)
        {
            HttpManager.event_DownLoadCallback(msg);
        }
    }

    private static void TaskDeal(oneForm msg)
    {
        if (HttpManager.event_HttpCallback != null)
        {
            HttpManager.event_HttpCallback(msg);
        }
    }

    /// <summary>
    /// ServerTimeVal is used while in role state, otherwise Time_Server; Send_Time and every
    /// timeout check read this clock.
    /// </summary>
    public static long GetCurrTime()
    {
        if (Global_Variable.sys_status == SYSTEMSTATUS.INROLE)
        {
            return HttpManager.ServerTimeVal;
        }
        return Global_Variable.Time_Server;
    }
}

public delegate void HttpCallback(oneForm msg);

public delegate void DownLoadCallback(oneForm msg);
