/*
 * Parses a reply that carries a type, an id and an "info" list of LobbyData entries. It passes the
 * code, the entries, the type and the id to onRespond subscribers.
 */
using System;
using System.Collections;

public class GetChoiceGachaInfoS2C : CSCommunication.Receiver
{
    public static event Action<int , ArrayList , int , string > onRespond;

    public override void Parse(Hashtable param)
    {
        string key = "res";
        if (!param.ContainsKey(key))
        {
            UnityEngine.Debug.LogWarning("packet key: " + key + " is not exist!");
            if (onRespond != null)
                onRespond(-1 , null , -1 , string.Empty);
            return;
        }
        int response = int.Parse(param[key].ToString());
        ArrayList data = new ArrayList();
        key = "type";
        // type and id are read without a presence check, unlike res and info.
        int type = int.Parse( param[key].ToString());
        key = "id";
        string gachaID = param[key].ToString();
        key = "info";
        // When info is missing, the type and id already parsed are not reported: subscribers get
        // -1 and an empty string, along with the real code and an empty list.
        if (!param.ContainsKey(key))
        {
            UnityEngine.Debug.LogWarning("packet key: " + key + " is not exist!");
            if (onRespond != null)
                onRespond(response, data , -1 , string.Empty ); 
            return;
        }

        ArrayList list = param[key] as ArrayList;

        int index = 0;
        foreach (Hashtable itemData in list)
        {
            CSRespondData.LobbyData itemInfo = new CSRespondData.LobbyData();
            // index records each entry's position in the info list, starting at 0.
            itemInfo.index = index;
            itemInfo.id = itemData["id"].ToString();
            itemInfo.amount = int.Parse(itemData["amount"].ToString());

            data.Add(itemInfo);
            index++;
            
        }
        if (onRespond != null)
            onRespond(response, data , type , gachaID );
    }

}
