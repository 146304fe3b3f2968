/*
 * Keeps a list of pending store transactions in PlayerPrefs under one key so they can be handed
 * back later. The list is stored as JSON shaped like {"List":[{"tr":…,"id":…,"uid":…,"txid":…}]}.
 * GetAllPaymentData reads it into CSPaymentData records, and the private SavePayment writes a
 * whole list back. The public SavePayment appends one record, ClearPayment drops records by
 * transaction ID, and GetFialPayment returns the current player's records as TransactionInfo.
 * While CSIAPManager.s_IsSavePayment is false, the list read through GetAllPaymentData is empty
 * and nothing is written.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 儲存付款資料
/// </summary>
public class CSPaymentData
{
    /// <summary>
    /// 商品 ID
    /// </summary>
    public string productIdentifier;

    /// <summary>
    /// 訂單 ID
    /// </summary>
    public string transactionIdentifier;

    /// <summary>
    /// 玩家 UID
    /// </summary>
    public string uid;

    /// <summary>
    /// 憑證
    /// </summary>
    public string txid;
}

/// <summary>
/// 付款 (用來保存PlayerPrefs key)
/// </summary>
public class CSPayment : MonoBehaviour
{
    /// <summary>
    /// 支付類型-未處理
    /// </summary>
    public static string s_TorvatraProductData = "TorvatraProductData";

    /// <summary>
    /// Set in Awake, so it refers to the CSPayment that woke most recently.
    /// </summary>
    public static CSPayment s_instance;
    /// <summary>
    /// 是否顯示LOG
    /// </summary>
    bool m_IsShowLog = true;

    void Awake()
    {
        s_instance = this;
        // Keeps the object across scene loads so s_instance stays usable.
        DontDestroyOnLoad(this);
    }

    private void Log(string Text)
    {
        if (m_IsShowLog)
        {
            Debug.Log("********** PaymentData:" + "\n" + Text);
        }
    }

    /// <summary>
    /// 獲得所有未處理付款資料
    /// </summary>
    /// <returns>付款資料</returns>
    private ArrayList GetAllPaymentData()
    {
        ArrayList AllData = new ArrayList();

        // With saving off, callers get an empty list even if stored data exists.
        if (CSIAPManager.s_IsSavePayment == false)
        {
            return AllData;
        }

        string tempPaymentData = PlayerPrefs.GetString(s_TorvatraProductData);

        Log("未處理的訂單資料:" + tempPaymentData);
        if (!string.IsNullOrEmpty(tempPaymentData))
        {
            // Expects a table holding a "List" array of tables, each with "tr", "id" and "uid"; a
            // missing or null "txid" becomes an empty string.
            Hashtable tempjson = MiniJSON.jsonDecode(tempPaymentData) as Hashtable;
            ArrayList json = tempjson["List"] as ArrayList;

            foreach (Hashtable table in json)
            {
                CSPaymentData tempPaymentData2 = new CSPaymentData();
                tempPaymentData2.transactionIdentifier = table["tr"].ToString();
                tempPaymentData2.productIdentifier = table["id"].ToString();
                tempPaymentData2.uid = table["uid"].ToString();
                if (table.Contains("txid") && table["txid"] != null)
                {
                    tempPaymentData2.txid = table["txid"].ToString();
                }
                else
                {
                    tempPaymentData2.txid = string.Empty;
                }
                AllData.Add(tempPaymentData2);
            }
        }

        return AllData;
    }

    /// <summary>
    /// 儲存資料
    /// </summary>
    /// <param name="AllData">資料</param>
    /// <returns>儲存資料</returns>
    private string SavePayment(ArrayList AllData)
    {
        ArrayList paymentData = new ArrayList();
        string strPaymentData = string.Empty;

        //儲存所有未處理付款資料
        foreach (CSPaymentData temp in AllData)
        {
            Hashtable data = new Hashtable();
            data.Add("tr", temp.transactionIdentifier);
            data.Add("id", temp.productIdentifier);
            data.Add("uid", temp.uid);
            data.Add("txid", temp.txid);

            paymentData.Add(data);
        }

        // The stored text is replaced by the whole list, and PlayerPrefs.Save then writes it to
        // disk.
        Hashtable tempjson = new Hashtable();
        tempjson.Add("List", paymentData);
        string strData = MiniJSON.jsonEncode(tempjson);

        PlayerPrefs.SetString(s_TorvatraProductData, strData);
        PlayerPrefs.Save();
        return strPaymentData;
    }

    /// <summary>
    /// 取得未處理的付款
    /// </summary>
    public List<CSIAPManager.TransactionInfo> GetFialPayment()
    {
        ArrayList tempData = GetAllPaymentData();

        List<CSIAPManager.TransactionInfo> tempTransactionInfo = new List<CSIAPManager.TransactionInfo>();

        foreach (CSPaymentData temp in tempData)
        {
            // Only records saved under the current player's UID are returned; the others stay in
            // storage untouched.
            if (temp.uid != CSDataCenter.m_PKRoleInfo.GetUID())
            {
                continue;
            }

            CSIAPManager.TransactionInfo Transactioninfo = new CSIAPManager.TransactionInfo();
            Transactioninfo.transactionIdentifier = temp.transactionIdentifier;
            Transactioninfo.productIdentifier = temp.productIdentifier;
            // The stored txid is passed on as the signature, and originalJson is left empty.
            Transactioninfo.signature = temp.txid;
            Transactioninfo.originalJson = string.Empty;

            tempTransactionInfo.Add(Transactioninfo);
        }

        return tempTransactionInfo;
    }

    /// <summary>
    /// 存入資料
    /// </summary>
    /// <param name="PaymentId">訂單 ID</param>
    /// <param name="ItemId">商品 ID</param>
    /// <param name="txid">txid</param>
    public CSPaymentData SavePayment(string PaymentId, string ItemId, string txid)
    {
        // Returns null and stores nothing when either ID is null or empty; txid may be empty.
        if (string.IsNullOrEmpty(PaymentId) || string.IsNullOrEmpty(ItemId))
        {
            return null;
        }

        // The new record is appended to the full stored list, so a transaction ID already present
        // is stored again as a second entry. With saving off, the list read is empty and nothing
        // is written, but the record is still returned.
        ArrayList AllData = GetAllPaymentData();
        CSPaymentData temp = new CSPaymentData();
        temp.transactionIdentifier = PaymentId;
        temp.productIdentifier = ItemId;
        temp.uid = CSDataCenter.m_PKRoleInfo.GetUID();
        temp.txid = txid;
        AllData.Add(temp);

        if (CSIAPManager.s_IsSavePayment)
        {
            string tempResult = SavePayment(AllData);
            Log("儲存訂單資料" + "\n PaymentId:" + temp.transactionIdentifier + "\n ItemId:" + temp.productIdentifier + "\n uid:" + temp.uid + "\n txid:" + temp.txid + "\n 結果:" + tempResult);
        }

        return temp;
    }

    /// <summary>
    /// 清除資料
    /// </summary>
    /// <param name="transactionIdentifier">訂單 ID</param>
    public void ClearPayment(string transactionIdentifier)
    {
        if (string.IsNullOrEmpty(transactionIdentifier))
        {
            return;
        }

        // If nothing is stored, there is nothing to remove.
        string tempPaymentData = PlayerPrefs.GetString(s_TorvatraProductData);

        if (string.IsNullOrEmpty(tempPaymentData))
        {
            return;
        }

        ArrayList AllData = GetAllPaymentData();
        ArrayList NewData = new ArrayList();

        foreach (CSPaymentData temp in AllData)
        {
            // Every record with this transaction ID is dropped, whichever player it was saved for.
            if (temp.transactionIdentifier == transactionIdentifier)
            {
                continue;
            }
            NewData.Add(temp);
        }
        if (CSIAPManager.s_IsSavePayment)
        {
            string tempResult = SavePayment(NewData);
            Log("清除訂單資料:" + "\n" + transactionIdentifier + "\n 結果" + tempResult);
        }
    }
}
