/*
 * Keeps a list of sent requests, each with an id, method name and data, held by a scene singleton
 * until a reply carrying the same id under "S_id" removes it. Both static methods do nothing
 * before Awake has set the instance.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CSPackageManager : MonoBehaviour 
{
    private class PackageData
    {
        public int      id;
        public string   method;
        public string   data;
    }

    private List<PackageData> m_SaveSendData = new List<PackageData>();

    private static CSPackageManager instance { get; set; }

    private void Awake()
    {
        instance = this;
    }

    public static void AddData(int Index, string method, string data)
    {
        if (instance == null)
        {
            return;
        }

        PackageData Package = new PackageData();
        Package.id = Index;
        Package.method = method;
        Package.data = data;
        instance.m_SaveSendData.Add(Package);
    }
    public static void RemoveData(Hashtable Param)
    {
        if (instance == null)
        {
            return;
        }

        string tsKey = "S_id";
        if (Param.ContainsKey(tsKey) == false)
        {
            return;
        }

        // int.Parse throws if the value is not an integer; only the first entry with a matching id
        // is removed.
        int tnValue = int.Parse(Param[tsKey].ToString());
        foreach (PackageData Data in instance.m_SaveSendData)
        {
            if (Data.id == tnValue)
            {
                // The break is required because changing the list inside foreach invalidates its
                // enumerator.
                instance.m_SaveSendData.Remove(Data);
                break;
            }
        }
    }

}
