/*
 * Coordinates the UI through static members backed by one instance that Awake sets. Main screens
 * load as prefabs under a UIAttach object: the current main panel is destroyed after a 0.2-second
 * delay, the new prefab then loads and becomes m_MainPanel, and m_FrontList holds earlier screen
 * names as a back stack. Child UIs and popups are tracked in m_ChildList, and CSPromptManager
 * prompts hide while it has entries and show again once it empties. Scene loads go through
 * CSLoadingScene and can chain a main or previous UI.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

using Holoville.HOTween.Core;


/// <summary>
/// 負責UI的一切事務，幾乎所有UI都與此有關，除了戰鬥場景的UI。
/// </summary>
public class CSUIsManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, and every static member dereferences it, so none of them may run before this
    /// object wakes.
    /// </summary>
    static CSUIsManager s_instance;
    /// <summary>
    /// Parent of every loaded UI; s_CreatUIAttach replaces it.
    /// </summary>
    [SerializeField]
    private GameObject m_UIAttach;
    /// <summary>
    /// Scene的名稱
    /// </summary>
    [SerializeField]
    private string m_CurrentScene;
    /// <summary>
    /// 主頁切換時用來依序對應其前一頁。
    /// </summary>
    [SerializeField]
    private List<string> m_FrontList = new List<string>();
    /// <summary>
    /// 主要顯示面板，固定的UI位置於此下
    /// </summary>
    [SerializeField]
    private GameObject m_MainPanel;
    /// <summary>
    /// 載入與銷毀時的特效時間
    /// </summary>
    [SerializeField]
    private float m_PanelEffectTime = 0.5f;
    /// <summary>
    /// 目前開啟的子UI清單
    /// </summary>
    [SerializeField]
    private List<GameObject> m_ChildList = new List<GameObject>();
    /// <summary>
    /// 目前的UI停止執行的事件
    /// </summary>
    private System.Action m_delCallback;

    //===========================屬性===============================================================================
    public static GameObject s_UIAttach
    {
        get{ return s_instance.m_UIAttach;}
    }

    public static string s_CurrentScene
    {
        get{ return s_instance.m_CurrentScene;}
    }

    public static GameObject s_MainPanel
    {
        get{ return s_instance.m_MainPanel;}
    }

    public static List<GameObject> s_ChildList
    {
        get 
        {
            // Destroyed children compare equal to null in Unity, so they are pruned here; the loop
            // goes back to front so each removal leaves the unvisited indices valid.
            for (int i = s_instance.m_ChildList.Count-1; i >= 0; i--) 
            {
                if (s_instance.m_ChildList[i] == null)
                {
                    s_instance.m_ChildList.RemoveAt(i);
                }
            }

            return s_instance.m_ChildList;
        }
    }

    public static List<string> s_FrontList
    {
        get 
        {
            return s_instance.m_FrontList;
        }
    }

    //===========================函數===============================================================================

    void Awake()
    {
        s_instance = this;
        s_CreatUIAttach();
        // Records the starting scene; each scene load updates the name afterwards.
        m_CurrentScene = Application.loadedLevelName;
    }

    /// <summary>
    /// 新UI面板的創造，用來當該面板的父層。
    /// </summary>
    public static void s_CreatUIAttach()
    {
        // Any earlier attach object is destroyed along with the UIs under it, and a new empty one
        // is parented here with zero position and unit scale.
        if (s_instance.m_UIAttach != null)
        {
            Destroy(s_instance.m_UIAttach);
            s_instance.m_UIAttach = null;
        }

        s_instance.m_UIAttach = new GameObject();
        s_instance.m_UIAttach.name = "UIAttach";
        s_instance.m_UIAttach.transform.parent = s_instance.transform;
        s_instance.m_UIAttach.transform.localPosition = Vector3.zero;
        s_instance.m_UIAttach.transform.localScale = Vector3.one;
    }

    /// <summary>
    /// 開關Loading元件的方式
    /// </summary>
    /// <param name="Visible">If set to <c>true</c> 顯示Loading.</param>
    public static void s_ShowLoading(bool Visible)
    {
        if(CSInterfaceLoading.s_instance == null)
            return;
        
        // Visibility changes only when it differs, and nothing happens when no loading instance
        // exists.
        if (CSInterfaceLoading.s_instance.GetVisible() != Visible)
        {
            CSInterfaceLoading.s_instance.SetVisible(Visible);
        }
    }

    /// <summary>
    /// 開關Mask元件
    /// </summary>
    /// <param name="visible">If set to <c>true</c> visible.</param>
    private static void s_SetMaskVisible(bool visible)
    {
        if(CSInterfaceMask.s_instance == null)
            return;

        if (CSInterfaceMask.s_instance.GetVisible() != visible)
        {
            CSInterfaceMask.s_instance.SetVisible(visible);
        }
    }

    /// <summary>
    /// 面板執行的特效事件
    /// </summary>
    /// <param name="panel">UI響應的Panel</param>
    /// <param name="fadeIn">顯示或消顯</param>
    /// <param name="callback">顯示或消顯完成後的callback</param>
    public static void s_PanelEffect(UIPanel panel, bool fadeIn = true, TweenDelegate.TweenCallback callback = null, bool playSound = true)
    {
        // A null panel does nothing, and its callback is never called.
        if (panel != null)
        {
            if (fadeIn)
            {
                if(playSound)
                    CSAudioManager.m_AudioManager.PlaySound(true, 28);
                
                // Fade-in starts almost transparent and blends to full alpha over
                // m_PanelEffectTime; a sound plays first unless playSound is false.
                panel.alpha = 0.05f;
                CSCommonFunctionScript.AlphaBlending(panel, s_instance.m_PanelEffectTime, 1.0f, callback);
            }
            else
            {
                // The click blocker stays up for the whole fade-out and drops only after the
                // callback runs, so the closing panel cannot be clicked mid-fade.
                CSNotClickPanel.s_instance.SetVisible(true);

                CSCommonFunctionScript.AlphaBlending(panel, s_instance.m_PanelEffectTime, 0.0f,
                    delegate()
                    {
                        if (callback != null)
                            callback();

                        CSNotClickPanel.s_instance.SetVisible(false);
                    });
            }
        }
    }

    /// <summary>
    /// 載入Scene
    /// </summary>
    /// <param name="name">場景名稱</param>
    /// <param name="callback">此Scene執行的callback</param>
    public static void s_LoadScene(string name, System.Action callback = null)
    {
        // The scene name is updated only once loading completes, just before the caller's
        // callback.
        s_instance.CreateScene(name, delegate{
            s_instance.m_CurrentScene = name;

            if (callback != null)
            	callback();
            
        });
    }

    /// <summary>
    /// 載入前一Prefab或檢視清單並執行一callback
    /// </summary>
    /// <param name="callback">callback的方法</param>
    public static void s_LoadFrontUI(System.Action callback = null)
    {
        // Pops the last remembered screen; when the stack is empty, it goes to the lobby without
        // recording a previous screen.
        if (s_instance.m_FrontList.Count > 0)
        {
            int Index = s_instance.m_FrontList.Count - 1;
            string uiName = s_instance.m_FrontList[Index];

            s_instance.m_FrontList.RemoveAt(Index);

            // The equipment screen opens through its own panel call instead of being loaded, and
            // this branch leaves m_MainPanel unchanged.
            if (uiName == "InterfaceEquipment")
            {
                CSUIEquipmentPanel.OpenPanel(CSUICategory.CategoryType.None);

                if (callback != null)
                    callback();
            }
            else
            {
                // The mask blocks input while the old panel is removed and the new prefab loads.
                s_SetMaskVisible(true);

                s_instance.CreateUI(uiName, delegate(GameObject go)
                {
                    s_SetMaskVisible(false);

                    if (go != null)
                    {
                        s_instance.m_MainPanel = go;
                    }

                    if (callback != null)
                        callback();
                });
            }
        }
        else
        {
            s_LoadMainUI("InterfaceLobby", string.Empty, callback);
        }
        
    }

    /// <summary>
    /// 載入以下三個方法都是一樣的功用，只是需求上不一樣。
    /// </summary>
    /// <param name="nextName">此Prefab或檢視的名稱.</param>
    /// <param name="currentName">取代當前Prefab或檢視的名稱.</param>
    /// <param name="callback">callback的方法.</param>
    public static void s_LoadMainUI(string nextName, string currentName = "" , System.Action callback = null)
    {
        s_SetMaskVisible(true);

        s_instance.CreateUI(nextName, delegate(GameObject go)
        {
            s_SetMaskVisible(false);

            // Going from the lobby to Shop clears the stack and gives [Lobby], and Shop to Bag
            // gives [Lobby, Shop]. Going back from Bag to Shop removes Shop and adds Bag, giving
            // [Lobby, Bag].
            if (!string.IsNullOrEmpty(currentName))
            {
                if(currentName == "InterfaceLobby")
                    s_instance.m_FrontList.Clear();
                
                if(s_instance.m_FrontList.Contains(nextName))
                    s_instance.m_FrontList.Remove(nextName);

                if(!s_instance.m_FrontList.Contains(currentName))
                    s_instance.m_FrontList.Add(currentName);
            }

            // A failed load leaves m_MainPanel null, because DoDeleteUI has already cleared it.
            if(go != null)
            {                       
                s_instance.m_MainPanel = go;               
            }

            if (callback != null)
                callback();
        });
    }

    public static void s_LoadScene_FrontUI(string sceneName, System.Action callback = null)
    {
        // Loads the scene, then restores the previous screen inside it.
        s_instance.CreateScene(sceneName, delegate
        {
            s_instance.m_CurrentScene = sceneName;

            s_LoadFrontUI(callback);
        });
       
    }

    public static void s_LoadScene_NextUI(string sceneName, string naxtName, string currentName, System.Action callback = null)
    {
        s_instance.CreateScene(sceneName, delegate
        {
            s_instance.m_CurrentScene = sceneName;

            s_LoadMainUI(naxtName, currentName, callback);
        });

    }

    public static void s_LoadChildUI(string name, System.Action<GameObject> callback = null)
    {
        s_SetMaskVisible(true);

        // Child UIs load under UIAttach without deleting the main panel, and a loaded child joins
        // m_ChildList and hides prompts.
        s_instance.LoadUI(name, delegate(GameObject go)
        {
            s_SetMaskVisible(false);

            if(go != null)
            {
                s_instance.m_ChildList.Add(go);
                CSPromptManager.s_DirectHide();
            }

            if(callback != null)
                callback(go);
        });
    }

    public static void s_Load_BasicInfo(System.Action<GameObject> callback = null)
    {
        // Loads without the mask and without joining the child list.
        s_instance.LoadUI("InterfaceBasicInfo", callback);
    }

    public static void s_Load_Ask_IAP(System.Action callback = null)
    {
        // With in-app purchases enabled, the callback is kept for a successful purchase and a
        // choice popup offers the store; otherwise only a message is shown.
        if(CSIAPManager.instance.m_IsUseIAP)
        {
            CSInterfaceIAP.s_PurchaseSucceededCB = callback;

            CSMessageChoose.s_instance.OnMessageDisplay(Localization.Get("GoIAP"), s_Load_IAP, null, false, 140);

        }else
        {
            CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("GoIAP"), 3f);
        }
    }

    public static void s_Load_IAP()
    {
        if(CSIAPManager.instance.m_IsUseIAP)
        {
            s_LoadChildUI("InterfaceIAP");
        }
    }

    public static GameObject s_FindChildUI(string name)
    {
        // Returns the first child with that name, or null; each step re-reads s_ChildList, which
        // prunes destroyed entries.
        for (int i = 0; i < s_ChildList.Count; i++)
        {
            if (s_ChildList[i].name == name)
            {
                return s_ChildList[i];
            }
        }

        return null;
    }

    /// <summary>
    /// 可直接關閉UI清單物件與提示訊息
    /// </summary>
    /// <param name="child">物件</param>
    /// <param name="add">If set to <c>true</c> add or remove.</param>
    public static void s_SetChildList(GameObject child, bool add)
    {
        // Adding does not check for duplicates, and each removal takes out a single entry.
        if (s_instance.m_ChildList != null)
        {
            if (add)
            {
                s_instance.m_ChildList.Add(child);
                CSPromptManager.s_DirectHide();
            }
            else
            {
                if(s_instance.m_ChildList.Contains(child))
                    s_instance.m_ChildList.Remove(child);

                // Reads the pruning property, so destroyed children do not keep the prompts
                // hidden.
                if (s_ChildList.Count == 0)
                {
                    CSPromptManager.s_DirectShow();
                }
            }
        }
    }

    private void CreateScene(string name, System.Action callback = null)
    {
        CSLoadingScene.Load(name, false,callback);
    }

    private void CreateUI(string name, System.Action<GameObject> callback = null)
    {
        // The new prefab starts loading only from DeleteUI's delayed callback, so the old main
        // panel has been destroyed before the load begins.
        DeleteUI(delegate
        {
            LoadUI(name, callback);
        });
    }

    private void LoadUI(string name, System.Action<GameObject> callback = null)
    {
        CSLoadingGameObject.LoadPrefabAndInstanceByAsync(name, "Prefab/UIs", false,
            delegate(GameObject Go)
            {
                if (callback != null)
                    callback(Go);

            }, m_UIAttach);
    }

    private void DeleteUI(System.Action callback = null)
    {
        // Only one pending callback is held, so a second DeleteUI within 0.2 seconds replaces the
        // first callback, and the first one never runs.
        m_delCallback = callback;
        Invoke("DoDeleteUI", 0.2f);
    }

    // 延遲deleteUI
    void DoDeleteUI()
    {
        if (m_MainPanel != null)
        {
            GameObject GoMainPanel = m_MainPanel;
            m_MainPanel = null;
            // Deactivated first because Destroy takes effect only at frame end; unloading assets
            // and garbage collection run only when a panel was actually removed.
            GoMainPanel.SetActive(false);
            Destroy(GoMainPanel.gameObject);

            Resources.UnloadUnusedAssets();
            System.GC.Collect();
        }

        if (m_delCallback != null)
        {
            m_delCallback();
            m_delCallback = null;
        }
    }

    /// <summary>
    /// 關閉連線並顯示無法點擊的訊息
    /// </summary>
    /// <param name="Text">Text.</param>
    public static void BalckAndCanNotClick(string Text)
    {
        // Nothing in this class hides the blocker or the message again after this.
        CSCommunication.Shutdown();
        CSNotClickPanel.s_instance.SetVisible(true);
        CSMessageDisplay.s_instance.ShowBG();
        CSMessageDisplay.s_instance.OnMessageDisplay(Text, -1f);
    }
}
