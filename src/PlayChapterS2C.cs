/*
 * Reports the reply's integer "res" and an optional "isPass" flag through onRespond.
 */
using System.Collections;
using System;

public class PlayChapterS2C : CSCommunication.Receiver
{
    public static event Action<int, bool> onRespond;

    public override void Parse(Hashtable param)
    {
        string key = "res";
        if (!param.ContainsKey(key))
        {
            // A missing "res" is reported as -1 with isPass false.
            UnityEngine.Debug.LogWarning("packet key: " + key + " is not exist!");
            if (onRespond != null)
                onRespond(-1, false);

            return;
        }
        int res = int.Parse(param[key].ToString());

        bool isPass = false;
        key = "isPass";
        if (param.ContainsKey(key))
        {
            // isPass stays false when the key is absent or its text is not "true" or "false" in
            // any letter case; "1", for example, gives false.
            bool.TryParse(param[key].ToString(),out isPass);
        }

        if (onRespond != null)
            onRespond(res,isPass);
    }
}
