/*
 * Drives the ranking screen. It fetches the list of ranking events, then for the selected event it
 * fetches the reward tiers, the participant count, the top three players, the local player's own
 * entry and the players ranked just ahead, and passes each result to CSInterfaceRankDataPanel.
 * Requests go out through the C2S Send calls and come back through the S2C onRespond handlers
 * subscribed in OnEnable. Each handler starts the next request, so the calls form a chain that
 * begins in Start and again on every ClickRankButton. The panel scripts reach the shared arrays
 * and the current event through s_instance.
 */
using UnityEngine;
using System.Collections;

public class CSInterfaceRank : MonoBehaviour
{
    #region Instance
    /// <summary>
    /// Set in Awake and cleared in OnDestroy. The child panels read the arrays and m_NowRankInfo
    /// through it, so it is null while no ranking screen exists.
    /// </summary>
    public static CSInterfaceRank s_instance = null;

    private void Awake()
    {
        s_instance = this;
    }

    private void OnDestroy()
    {
        s_instance = null;
        // On a normal close the music is switched to the RANKING entry and the item message is
        // hidden; both calls are skipped while the application is quitting.
        if (!CSGameApplication.isQuitting)
        {
            CSAudioManager.m_AudioManager.ChangeMusic((int)AUDIOBGMENU.RANKING, true);
            CSMessageItem.s_instance.OnMessageHide();
        }
    }
    #endregion

    #region PublicData
    public CSInterfaceRankDataPanel m_RankDataPanel = null;    //UI版面
    public GameObject m_EventItem;
    public UIScrollView m_ItemScrollView = null;
    public GameObject m_None_Data = null;            //function未開有的panle

    /// <summary>
    /// m_RankTopArray holds the first player-list reply (ranks 1 to 3), m_RankForntArray holds the
    /// second (the ranks leading up to the player), and m_RankRewardArray holds the current event's
    /// reward tiers. The panels read all three through s_instance.
    /// </summary>
    public ArrayList m_RankTopArray = new ArrayList();
    public ArrayList m_RankForntArray = new ArrayList();
    public ArrayList m_RankRewardArray = new ArrayList();

    /// <summary>
    /// Replaced by GetUserRankInfoOK; CSInterfaceRankReward treats an m_RoleRank of 0 as not
    /// ranked.
    /// </summary>
    public CSRank_PlayerData m_SelfRankData = new CSRank_PlayerData();
    /// <summary>
    /// The event currently shown. It is the same object stored in m_RankInfoArray, so flags written
    /// on it, such as m_RankOver, stay with that event when the player switches back to it.
    /// </summary>
    public CSRank_RankInfo m_NowRankInfo = new CSRank_RankInfo();
    #endregion

    #region PrivateData
    /// <summary>
    /// m_RankInfoArray holds every event in reply order, with m_Index equal to its position.
    /// m_ItemArray and m_ScriptItemArray hold the event buttons and their scripts at matching
    /// positions, so one event index also selects its button.
    /// </summary>
    private ArrayList m_RankInfoArray = new ArrayList();
    private ArrayList m_ItemArray = new ArrayList();
    private ArrayList m_ScriptItemArray = new ArrayList();
    /// <summary>
    /// 0 while the top-three list is awaited and 1 while the list ahead of the player's own rank is
    /// awaited. Both requests share one response event, and GetRankPlayerListOK uses this flag to
    /// route each reply.
    /// </summary>
    private int _switchList = 0;
    #endregion

    private void OnEnable()
    {
        // Handlers are attached only while the object is enabled and detached in OnDisable, so a
        // disabled screen receives no replies.
        getRankInfoS2C.onRespond += GetRankListOK;
        getRankRewardListS2C.onRespond += GetRankRewardInfoOK;
        getUserRankDataS2C.onRespond += GetUserRankInfoOK;
        getRankListS2C.onRespond += GetRankPlayerListOK;
        getPlayerCountS2C.onRespond += GetTotalPlayerOK;
    }
    private void OnDisable()
    {
        getRankInfoS2C.onRespond -= GetRankListOK;
        getRankRewardListS2C.onRespond -= GetRankRewardInfoOK;
        getUserRankDataS2C.onRespond -= GetUserRankInfoOK;
        getRankListS2C.onRespond -= GetRankPlayerListOK;
        getPlayerCountS2C.onRespond -= GetTotalPlayerOK;
    }
    void Start()
    {
        CSInterfaceBasicInfo.s_instance.OnBasicDisplay(BASICINFO.ALL_RETURN);
        CSCharManager.instance.SetRoleLightActive(ROLE_LIGHT.NULL);
        CSInterfaceBattleLoading.s_instance.SetVisible(false, null, false);
        Init();
    }

    /// <summary>
    /// 初始化
    /// </summary>
    public void Init()
    {
        LoadEventList();
    }
    /// <summary>
    /// 活動按鈕讀取
    /// </summary>
    public void LoadEventList()
    {
        // The wait indicator stays up until the matching OK handler hides it.
        CSMessageWaitServer.s_instance.SetVisible(true);
        Hashtable data = new Hashtable();
        // With no connection, a local table of five events is built and passed to Send; with a
        // connection, null is passed. The other Load methods follow the same pattern.
        if (!CSNetworkManager.s_NowNetwork.m_Connection)
        {
            ArrayList data1 = new ArrayList();

            data.Add("size", 0);

            Hashtable m_Local = new Hashtable();

            for (int i = 0; i < 5; i++)
            {
                m_Local = new Hashtable();

                m_Local.Add("id", "55648");
                m_Local.Add("stime", 123456789);
                m_Local.Add("etime", 123456789);

                m_Local.Add("title", "挑戰" + i);
                m_Local.Add("content", "資訊喔");
                m_Local.Add("type", 700);
                m_Local.Add("note", "020100" + (i + 1));
                m_Local.Add("rule", string.Empty);
                data1.Add(m_Local);

            }
            data.Add("rs", data1);
        }
        else { data = null; }
        getRankInfoC2S.Send(data);
    }
    /// <summary>
    /// 活動資訊讀取
    /// </summary>
    public void LoadEventInfo()
    {
        // Both requests are keyed by the current event's UID and type, so m_NowRankInfo must be
        // set before this runs.
        LoadRankRewardList(m_NowRankInfo.m_RankUID,m_NowRankInfo.m_RankType);
    }
    /// <summary>
    /// 活動發獎讀取
    /// </summary>
    public void LoadRankRewardList(string _id,int _type)
    {
        Hashtable data = new Hashtable();
        ArrayList data1 = new ArrayList();

        Hashtable m_Local = new Hashtable();
        Hashtable m_Local2 = new Hashtable();

        if (!CSNetworkManager.s_NowNetwork.m_Connection)
        {
            for (int i = 0; i < 5; i++)
            {
                m_Local = new Hashtable();
                m_Local.Add("id", 1);
                m_Local.Add("activity_id", "Test001");
                m_Local.Add("activity_type", 700);
                m_Local.Add("startRank", (i + 1).ToString());
                m_Local.Add("endRank", (i + 1).ToString());
                m_Local2 = new Hashtable();
                m_Local2.Add("0201001", 1);
                m_Local2.Add("0103015", 8);
                m_Local2.Add("0201003", 1);
                m_Local2.Add("0201004", 1);
                m_Local2.Add("0201005", 1);
                m_Local.Add("reward", m_Local2);
                data1.Add(m_Local);
            }
            data.Add("rs", data1);
        }
        else { data = null; }
        // The reward list and the participant count are requested back to back. The count reply
        // only writes m_Total and starts nothing further, while the reward reply continues the
        // chain.
        getRankRewardListC2S.Send(_id, _type, data);

        if (!CSNetworkManager.s_NowNetwork.m_Connection)
        {
            data = new Hashtable();
            data.Add("total", 95539);
        }
        else { data = null; }
        getPlayerCountC2S.Send(_id, _type, data);
    }
    /// <summary>
    /// 玩家資料讀取
    /// </summary>
    public void LoadUserData()
    {
        CSMessageWaitServer.s_instance.SetVisible(true);
        Hashtable data = new Hashtable();
        ArrayList data1 = new ArrayList();

        Hashtable m_Local = new Hashtable();
        Hashtable m_Local2 = new Hashtable();

        if (!CSNetworkManager.s_NowNetwork.m_Connection)
        {
            data = new Hashtable();
            data1 = new ArrayList();

            m_Local2 = new Hashtable();
            m_Local = new Hashtable();
            m_Local.Add("id", 1);
            m_Local.Add("activity_id", "123456");
            m_Local.Add("activity_type", 700);
            // Random.Range(50, 100) on ints yields 50 to 99, so the local rank 1335 + r*20 lies
            // between 2335 and 3315. That is always above 30, so GetUserRankInfoOK takes its
            // windowed branch.
            int r = Random.Range(50, 100);
            m_Local.Add("rank", 1335 + (r * 20));
            m_Local.Add("auid", 12345678);
            m_Local.Add("role", "110000" + Random.Range(1, 7));
            m_Local.Add("name", "哈哈哈哈排行榜");
            m_Local.Add("lv", 79);
            m_Local.Add("itemCount", 989);
            m_Local.Add("itemId", "0201001");
            Hashtable _ht = new Hashtable();
            _ht.Add("0201001", 1);
            _ht.Add("0103015", 1);
            _ht.Add("0201002", 1);
            _ht.Add("0201003", 1);
            _ht.Add("0201004", 1);
            _ht.Add("0201005", 1);
            _ht.Add("0201006", 1);
            m_Local.Add("reward", _ht);
            _ht = new Hashtable();
            _ht.Add("startRank", 5);
            _ht.Add("endRank", 10);
            m_Local.Add("rankRange", _ht);
            data1.Add(m_Local);
            data.Add("rs", data1);
        }
        else { data = null; }
        // The reply arrives in GetUserRankInfoOK.
        getUserRankDataC2S.Send(m_NowRankInfo.m_RankUID, m_NowRankInfo.m_RankType, data);
    }
    /// <summary>
    /// 玩家名單讀取
    /// </summary>
    public void LoadRankPlayerList(string _id,int _type,int _start,int _end)
    {
        CSMessageWaitServer.s_instance.SetVisible(true);
        Hashtable data = new Hashtable();
        if (!CSNetworkManager.s_NowNetwork.m_Connection)
        {
            ArrayList data1 = new ArrayList();
            data.Add("size", 0);
            Hashtable m_Local = new Hashtable();
            Hashtable m_Local2 = new Hashtable();
            // Covers ranks _start through _end inclusive: i runs from _start-1 to _end-1 and the
            // stored rank is i+1, so a request for 1 to 3 gives three rows.
            for (int i = _start - 1; i < _end; i++)
            {
                m_Local = new Hashtable();

                m_Local.Add("id", 1);
                m_Local.Add("activity_id", "123456");
                m_Local.Add("activity_type", 700);
                m_Local.Add("rank", i + 1);
                m_Local.Add("auid", 12345678);
                m_Local.Add("role", "110000" + Random.Range(1,7));
                m_Local.Add("name", "TEST" + Random.Range(1, 7));
                m_Local.Add("lv", 79);
                m_Local.Add("itemCount", Random.Range(10, 700));
                m_Local.Add("itemId", "0201001");
                m_Local2 = new Hashtable();
                m_Local2.Add("startRank", 5);
                m_Local2.Add("endRank", 10);
                m_Local.Add("rankRange", m_Local2);
                data1.Add(m_Local);
            }
            data.Add("rs", data1);
        }
        else { data = null; }
        getRankListC2S.Send(_id, _type, _start, _end, data);
    }

    #region Get Event OK
    /// <summary>
    /// 活動讀取結果
    /// </summary>
    /// <param name="error"></param>
    /// <param name="result"></param>
    public void GetRankListOK(int error, CSRespondData.ParseRankReward result)
    {
        CSMessageWaitServer.s_instance.SetVisible(false);
        m_RankInfoArray.Clear();


        // With no events, the none-data panel is shown and the chain stops; no reward or player
        // request is sent.
        if (result.reward.Count <= 0)
        {
            CSMessageWaitServer.s_instance.SetVisible(false);
            m_None_Data.SetActive(true);
            return;
        }
        else
        {
            m_None_Data.SetActive(false);
            // Each event's m_Index is set to its list position, which ClickRankButton and
            // SetEventButtonOver later use as an index into m_RankInfoArray and the button
            // scripts.
            int index = 0;
            foreach (CSRank_RankInfo _temp in result.reward)
            {
                _temp.m_Index = index;
                m_RankInfoArray.Add(_temp);
                index++;
            }
            // The first event becomes current, and its reward and count requests are started
            // before the buttons and the info panel are built.
            m_NowRankInfo = m_RankInfoArray[0] as CSRank_RankInfo;
            LoadEventInfo();
            SetEventButton();
            m_RankDataPanel.ResetRankInfo();
        }
    }
    /// <summary>
    /// 活動發獎讀取結果
    /// </summary>
    /// <param name="error"></param>
    /// <param name="result"></param>
    public void GetRankRewardInfoOK(int error, CSRespondData.ParseRankReward result)
    {
        CSMessageWaitServer.s_instance.SetVisible(false);
        // The previous event's tiers are replaced. The top-three request sent next starts the part
        // of the chain that ends with the player's own data.
        m_RankRewardArray.Clear();
        foreach (CSRank_RankInfo _temp in result.reward)
        {
            m_RankRewardArray.Add(_temp);
        }
        
        //切換至fCS讀取
        LoadRankPlayerList(m_NowRankInfo.m_RankUID, m_NowRankInfo.m_RankType, 1, 3);
    }
    /// <summary>
    /// 活動玩家個人讀取結果
    /// </summary>
    /// <param name="error"></param>
    /// <param name="result"></param>
    public void GetUserRankInfoOK(int error, CSRespondData.ParseRankUserData result)
    {
        CSMessageWaitServer.s_instance.SetVisible(false);

        // Error 1001 ends the chain: the flag returns to 0, the panel shows the no-rank state and
        // no list ahead of the player is requested.
        if (error == 1001)
        {
            _switchList = 0;
            m_RankDataPanel.ResetSelfRank(-1);
            return;
        }

        m_SelfRankData = result.reward;
        m_RankDataPanel.ResetSelfRank(0);
        int _myRank = m_SelfRankData.m_RoleRank;

        // Up to rank 30 the list runs from rank 1 to the player's own rank. Above 30 it covers the
        // 30 ranks just ahead. Example: rank 45 gives end 44 and start 15, which is 30 rows; rank
        // 12 gives 1 to 12, which includes the player.
        int _start = 1;
        int _end = _myRank;
        
        if (_myRank > 30)
        {
            _end = _myRank-1;
            _start = _end - 29;
        }
        LoadRankPlayerList(m_NowRankInfo.m_RankUID, m_NowRankInfo.m_RankType, _start, _end);
    }
    /// <summary>
    /// 本期參賽人數
    /// </summary>
    /// <param name="error"></param>
    /// <param name="result"></param>
    public void GetTotalPlayerOK(int error, long result)
    {
        // Only stores the count on the current event; nothing is refreshed here.
        m_NowRankInfo.m_Total = result;
    }
    /// <summary>
    /// 活動玩家名單讀取結果
    /// </summary>
    /// <param name="error"></param>
    /// <param name="result"></param>
    public void GetRankPlayerListOK(int error, System.Collections.Generic.List<CSRank_PlayerData> result)
    {
        CSMessageWaitServer.s_instance.SetVisible(false);

        // A first reply (flag 0, at most 3 rows) fills the top list, refreshes the three slots and
        // requests the player's own data. Any other reply (flag 1, or more than 3 rows) fills
        // m_RankForntArray and resets the flag for the next event. Example: a player ranked 2 asks
        // for ranks 1 to 2; that reply has two rows, but the flag is 1, so they go to
        // m_RankForntArray.
        if (result.Count <= 3 && _switchList == 0)
        {
            m_RankTopArray.Clear();
            m_RankTopArray = new ArrayList();
            for (int i = 0; i < result.Count; i++)
            {
                m_RankTopArray.Add(result[i]);
            }
            m_RankDataPanel.ResetRankItem();
            _switchList = 1;
            //切換至玩家服讀取
            LoadUserData();
        }
        else
        {
            // Only stored here; CSInterfaceRankFrontThirty reads it when its panel is opened.
            m_RankForntArray.Clear();
            m_RankForntArray = new ArrayList();
            foreach (CSRank_PlayerData _temp in result)
            {
                m_RankForntArray.Add(_temp);
            }
            _switchList = 0;
        }


    }
    #endregion

    #region Set Event Button
    /// <summary>
    /// 設定活動按鈕
    /// </summary>
    public void SetEventButton()
    {
        // Both lists are rebuilt in m_RankInfoArray order, so each button's m_Index and its
        // position in m_ScriptItemArray match its event's m_Index.
        m_ItemArray.Clear();
        m_ScriptItemArray.Clear();

        int index = 0;
        foreach (CSRank_RankInfo _temp in m_RankInfoArray)
        {
            GameObject _prefab = Instantiate(m_EventItem, Vector3.zero
                , Quaternion.identity) as GameObject;
            _prefab.transform.parent = m_ItemScrollView.transform;
            _prefab.transform.localScale = Vector3.one;
            // Buttons sit in a row 200 units apart from x = -300 at y = 50. Example: the third
            // button (count 2) is placed at x = 100.
            float xx = m_ItemArray.Count;
            _prefab.transform.localPosition = new Vector3(-300 + (xx * 200), 50, 0f);
            m_ItemArray.Add(_prefab);
            CSInterfaceRankEventItem m_script = _prefab.gameObject.GetComponent<CSInterfaceRankEventItem>();
            m_script.SetData(_temp);
            m_script.m_Index = index;
            m_ScriptItemArray.Add(m_script);
            index++;

        }
        m_ItemScrollView.ResetPosition();
    }
    /// <summary>
    /// 設定活動按鈕結束
    /// </summary>
    public void SetEventButtonOver(int ind)
    {
        // Called by CSInterfaceRankInfo when the current event's countdown reaches zero; ind is
        // that event's m_Index, which is also its button's position.
        if (m_ScriptItemArray == null)
            return;

        if (m_ScriptItemArray.Count <= 0)
            return;

        CSInterfaceRankEventItem m_rs = m_ScriptItemArray[ind] as CSInterfaceRankEventItem;
        m_rs.SetOver();
    }
    /// <summary>
    /// 點擊活動按鈕
    /// </summary>
    public void ClickRankButton(int ind)
    {
        // Clicking the event already shown does nothing. Otherwise the info panel is refreshed and
        // the reward, count and player-list chain restarts for the chosen event.
        if (m_NowRankInfo.m_Index == ind)
            return;
        m_NowRankInfo = (CSRank_RankInfo)m_RankInfoArray[ind];
        m_RankDataPanel.ResetRankInfo();
        LoadEventInfo();
    }
    #endregion
}
