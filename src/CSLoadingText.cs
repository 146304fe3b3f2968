/*
 * Reads a delimited text table as a TextAsset, from an asset bundle or from Resources. It splits
 * the table into rows of fields and passes them to a callback as an ArrayList of string arrays.
 * LoadTextFile creates a host GameObject named after the file, fills its fields and starts the
 * load. LoadTextFileFinish parses the text, calls back and destroys the host.
 */
using UnityEngine;
using System.Collections;
using System;
using System.IO;

public class CSLoadingText : MonoBehaviour
{
    Action<ArrayList> m_LoadingCallBack;
    string m_Name;
    string m_Folder;
    FileSeparateType m_Type;
    bool m_IsLoadAssetBoundle;

    public static void LoadTextFile(string Name, string Folder, FileSeparateType Type, bool IsLoadAssetBoundle, 
        Action<ArrayList> LoadingCallBack)
    {
        GameObject _go = new GameObject(Name);
        CSLoadingText LoadingText = _go.AddComponent<CSLoadingText>();
        if (LoadingText)
        {
            LoadingText.m_Name = Name;
            LoadingText.m_Folder = Folder;
            LoadingText.m_Type = Type;
            LoadingText.m_IsLoadAssetBoundle = IsLoadAssetBoundle;
            LoadingText.m_LoadingCallBack = LoadingCallBack;
        
            LoadingText.LoadTextFileByAsync();
        }
    }

    public void LoadTextFileByAsync()
    { 
        // 判斷檔名不為空值
        if (string.IsNullOrEmpty(name))
        {
            Debug.Log("Don't have any file name");
            m_LoadingCallBack(null);
            return;
        }

        if (m_IsLoadAssetBoundle && CSSceneManager.s_instance.m_UseAssetBoundle)
            AssetLoader.instance.NewAsyncLoadAsset(m_Folder + "/" + m_Name, LoadTextFileFinish);
        else
            LoadTextFileFinish(null);
    }

    void LoadTextFileFinish(UnityEngine.Object _Prefab)
    {
        // 直接讀取記憶體
        if (_Prefab == null)
        {
            string _FilePathName = string.Empty;

            // 判斷資料夾不為空
            if (string.IsNullOrEmpty(m_Folder))
                _FilePathName = m_Name;
            else
                _FilePathName = m_Folder + "/" + m_Name;

            _Prefab = Resources.Load(_FilePathName, typeof(TextAsset)) as TextAsset ;
        }

        // Neither source found the file, so the callback gets null and the host is removed.
        if (_Prefab == null)
        {
            Debug.Log("Can not load text data : " + m_Folder);
            m_LoadingCallBack(null);
            Destroy(gameObject);
            return;
        }

        TextAsset txtMap = _Prefab as TextAsset;

        ArrayList linesArray = new ArrayList();
        System.IO.StringReader textReader = new System.IO.StringReader(txtMap.text);

        // Comma is the default, so any type other than TAB is read as comma-separated.
        char Delimiter = ',';

        if (m_Type == FileSeparateType.CSV)
        {
            Delimiter = ',';
        }
        else if (m_Type == FileSeparateType.TAB)
        {
            Delimiter = '\t';
        }

        while (true)
        {
            string text = textReader.ReadLine();
            // Reading stops at the first empty line as well as at the end, so rows after a blank
            // line are dropped. Example: "a,b\nc,d\n\ne,f" yields [["a","b"],["c","d"]].
            if (string.IsNullOrEmpty(text))
                break;
            // Split keeps empty fields, so "a,,b" gives three fields with an empty middle one.
            string[] fields = text.Split(Delimiter);
            linesArray.Add(fields);
        }

        m_LoadingCallBack(linesArray);

        linesArray = null;
        textReader = null;
        txtMap = null;
        
        Destroy(gameObject);
    }
}
