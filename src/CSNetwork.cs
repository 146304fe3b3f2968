/*
 * Holds one server entry's connection, file download and purchase callback settings. InitNull
 * fills default values, and Copy builds a new object with the same field values.
 */
using UnityEngine;

public class CSNetwork
{
    public int m_ID;		// 保存目前用那一組表單
    public string m_Name;	// 主機名稱
    public string m_IP;      // IP
    public string m_FileIP;	// 檔案IP
    public string m_FileUrl;	    // 檔案URL
    public string m_UrlNews;	    // 頁面廣播
    public int m_Order = 0;		// 顯示順序
    public bool m_Connection;		// 是否可以連線
    public int m_Version;		// 版本
    public CSSceneManager.ResourcesDataType m_ResourcesDataType;    // 指定伺服器的Resources

    // IAP回應的url
    public string m_IapCallback_Android;
    public string m_IapCallback_Ios;

    // 檔案更新下載zip的檔名
    public string m_ZipFileName;     // 檔名 (SD號碼_版本號碼.zip)
    public string m_ZipFileURL;      // 指定的URL (http://xxx/fileUpdateP1/SD號碼_版本號碼.zip)

    public string m_DDMUrl;

    // 初始化
    public void InitNull()
    {
        // Sets the entry to defaults: ID -1, order 0, connection allowed, version 1, Resource as
        // the resources type, and most strings empty rather than null.
        this.m_ID = -1;
        this.m_Name = string.Empty;
        this.m_IP = string.Empty;
        this.m_FileIP = string.Empty;
        this.m_UrlNews = string.Empty;
        this.m_Order = 0;
        this.m_Connection = true;
        this.m_Version = 1;
        this.m_ResourcesDataType = CSSceneManager.ResourcesDataType.Resource;
        this.m_IapCallback_Android = string.Empty;
        this.m_IapCallback_Ios = string.Empty;
        this.m_ZipFileName = string.Empty;
        this.m_ZipFileURL = string.Empty;
        this.m_DDMUrl = string.Empty;
    }

    // 拷貝
    public CSNetwork Copy()
    {
        // Each field is copied by hand, so any field added to the class must also be added here or
        // the copy will not carry it.
        CSNetwork data = new CSNetwork();
        data.m_ID = this.m_ID;
        data.m_Name = this.m_Name;
        data.m_IP = this.m_IP;
        data.m_FileIP = this.m_FileIP;
        data.m_FileUrl = this.m_FileUrl;
        data.m_UrlNews = this.m_UrlNews;
        data.m_Order = this.m_Order;
        data.m_Connection = this.m_Connection;
        data.m_Version = this.m_Version;
        data.m_ResourcesDataType = this.m_ResourcesDataType;
        data.m_IapCallback_Android = this.m_IapCallback_Android;
        data.m_IapCallback_Ios = this.m_IapCallback_Ios;
        data.m_ZipFileName = this.m_ZipFileName;
        data.m_ZipFileURL = this.m_ZipFileURL;
        data.m_DDMUrl = this.m_DDMUrl;

        return data;
    }
}
