// Stand-in for the phone shell's Java class, which the game reaches through AndroidJavaClass.
// Command 1 answers the package info and command 2 the account, both from phone.json; every other
// command is kept and printed, and answers nothing. It is not a billing service: a payment (4) is
// only recorded, and nothing is reported as paid.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace com.galsania.u3dpackage.utils
{
    public static class U3dUtils
    {
        /// <summary>The phone's answers, keyed by command; a test may hand it other text.</summary>
        public static string PhoneJson = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "phone.json"));

        public static List<KeyValuePair<int, string>> Received = new List<KeyValuePair<int, string>>();

        public static string CallPlatform_API(int cmd, string json)
        {
            if (cmd == 1 || cmd == 2)
            {
                JsonElement answer;
                using (JsonDocument answers = JsonDocument.Parse(PhoneJson))
                {
                    return answers.RootElement.TryGetProperty(cmd.ToString(), out answer) ? answer.GetRawText() : string.Empty;
                }
            }
            Received.Add(new KeyValuePair<int, string>(cmd, json));
            Console.WriteLine("phone: cmd " + cmd + " " + json);
            return string.Empty;
        }
    }
}
