/*
 * Draws one equipment or accessory slot: the item icon, the quality frame, the empty text and, for
 * accessory slots, whether the required item is owned or its fragments are enough to combine.
 * InitAcc fills the slot from the equipped item id and the slot's required item id. RefreshInfo
 * redraws from the cached m_itemInfo and m_AccessoryRequire after the data changes.
 * InitForTempInsert previews an item at half alpha. A failed lookup falls back to UpdateNull,
 * which reruns Init with the quality list stored by SetQualityRequire. PlayInsertAnimation chains
 * into FadeOutFrame to play a frame zoom, an icon fade-in and an effect prefab.
 */
using UnityEngine;
using Holoville.HOTween;

public class CSUIComponentSlot : MonoBehaviour
{
    #region protected property
    /// <summary>
    /// Quality level used for the frame of an empty plain slot. It stays 1 until Init reads it from
    /// the quality list at m_index.
    /// </summary>
    public int m_QualityRequire = 1;
    /// <summary>
    /// Empty marks a plain slot, for which RefreshInfo takes the quality-frame path instead of the
    /// accessory path.
    /// </summary>
    protected string m_AccessoryRequire = string.Empty;
    #endregion
    #region inspector fields
    [SerializeField]
    private UISprite m_frame;

    [SerializeField]
    private UISprite m_border;

    [SerializeField]
    private UISprite m_icon;

    [SerializeField]
    private UISprite m_BG;

    [SerializeField]
    private UISprite m_InsertAnimationFrame;

    [SerializeField]
    private GameObject m_EmptySlotText;

    public GameObject m_Selected;

    public UISprite m_Sprite;
    public GameObject m_CanAddIcon;
    public UILabel m_OwnText;    
    #endregion

    #region public property
    public string AccessoryRequire
    {
        get { return m_AccessoryRequire; }
    }

    /// <summary>
    /// Null whenever no item is equipped here, including when the required accessory is drawn in
    /// black.
    /// </summary>
    public CSDatabase.ItemInfo itemInfo
    {
        get { return m_itemInfo; }
    }
    #endregion

    public int m_index;

    /// <summary>
    /// Stored by SetQualityRequire and used only when UpdateNull reruns Init. When it is null,
    /// m_QualityRequire keeps its value.
    /// </summary>
    private int[] m_QualityRequiesData;

    #region private fields
    string m_itemid = string.Empty;
    #endregion

    /// <summary>
    /// Insert effect instance. It is destroyed when the fade-out ends or when the slot is
    /// destroyed.
    /// </summary>
    private GameObject m_Effect;

    private CSDatabase.ItemInfo m_itemInfo;

    #region MonoBehaviour methods
    /// <summary>
    /// m_Selected and m_CanAddIcon must be assigned in the inspector; m_InsertAnimationFrame may be
    /// left empty here.
    /// </summary>
    void Awake()
    {
        if (m_InsertAnimationFrame != null)
        {
            m_InsertAnimationFrame.gameObject.SetActive(false);
        }
        m_Selected.SetActive(false);
        m_CanAddIcon.SetActive(false);
    }

    void OnDestroy()
    {
        m_itemInfo = null;
        if(m_Effect != null)
        {
            Destroy(m_Effect);
            m_Effect = null;
        }
    }
    #endregion
    #region private methods
    /// <summary>
    /// When qualityrequires is non-null, index must lie within it. The text and the can-add icon
    /// are cleared first so that nothing left over from an accessory view remains. With an id, the
    /// item is drawn white with its own quality frame; without one, the frame comes from
    /// m_QualityRequire and the empty text shows.
    /// </summary>
    private void Init(int index,string itemId, int[] qualityrequires)
    {
        m_itemid = itemId;
        m_OwnText.text = string.Empty;
        m_CanAddIcon.SetActive(false);
        m_index = index;

        if (qualityrequires != null)
        {
            m_QualityRequire = qualityrequires[m_index];
        }

        if (!string.IsNullOrEmpty(itemId))
        {
            m_itemInfo = CSDatabase.instance.GetItemInfoById(itemId);
            CSCommonFunctionScript.SetSpriteIconAuto(m_icon, m_itemInfo.m_icon);
            m_icon.color = Color.white;
            m_icon.gameObject.SetActive(true);
            m_border.spriteName = CSDatabase.instance.GetFrameName(m_itemInfo.Quality);
            m_EmptySlotText.SetActive(false);
        }
        else
        {
            m_border.spriteName = CSDatabase.instance.GetFrameName(m_QualityRequire);
            m_icon.spriteName = string.Empty;
            m_icon.gameObject.SetActive(false);
            m_itemInfo = null;
            m_EmptySlotText.SetActive(true);
        }
        m_Selected.SetActive(false);
    }
    #endregion

    #region public method
    /// <summary>
    /// accessoryrequires is indexed by index. When it is null the slot has no requirement, and
    /// RefreshInfo later treats it as plain.
    /// </summary>
    public void InitAcc(int index, string itemId, string[] accessoryrequires)
    {
        m_itemid = itemId;
        m_index = index;

        if (accessoryrequires != null)
        {
            m_AccessoryRequire = accessoryrequires[m_index];
        }
        else
        {
            m_AccessoryRequire = string.Empty;
        }

        //如果角色裝備欄不為空
        if (!string.IsNullOrEmpty(itemId))
        {
            m_itemInfo = CSDatabase.instance.GetItemInfoById(itemId);
            //防呆
            if (m_itemInfo == null)
            {
                m_itemid = string.Empty;
                UpdateNull();
                m_EmptySlotText.SetActive(true);
                return;
            }
            CSCommonFunctionScript.SetSpriteIconAuto(m_icon, m_itemInfo.m_icon);
            m_icon.color = Color.white;
            m_icon.gameObject.SetActive(true);
            m_border.spriteName = CSDatabase.instance.GetFrameName(m_itemInfo.Quality);
            m_EmptySlotText.SetActive(false);

            m_OwnText.text = string.Empty;
            m_CanAddIcon.SetActive(false);
        } //如果角色裝備欄位為空
        else
        {
            //必備物品
            CSDatabase.ItemInfo _AccessoryRequire = CSDatabase.instance.GetItemInfoById(m_AccessoryRequire);
            //防呆
            if (_AccessoryRequire == null)
            {
                UpdateNull();
                m_EmptySlotText.SetActive(true);
                return;
            }
            //如果有必備物品則顯示，等待裝備。
            if (_AccessoryRequire.Amount >= 1)
            {
                m_border.spriteName = CSDatabase.instance.GetFrameName(_AccessoryRequire.Quality);
                CSCommonFunctionScript.SetSpriteIconAuto(m_icon, _AccessoryRequire.m_icon);
                // A black tint marks a required item that is not equipped; m_itemInfo stays null,
                // so itemInfo reports the slot as empty.
                m_icon.color = Color.black;
                m_icon.gameObject.SetActive(true);
                m_itemInfo = null;
                m_CanAddIcon.SetActive(false);
                m_OwnText.color = Color.green;
                m_OwnText.text = Localization.Get("AlreadyOwn");
                m_EmptySlotText.SetActive(false);
                // This return comes before the m_Selected reset at the end, so the selection mark
                // stays as it was.
                return;
            }
            else  //如果沒有，則顯示碎片組合
            {
                //防呆處理
                CSDatabase.FragmentInfo _CombineFrom = CSDatabase.instance.GetFragmentInfoById(_AccessoryRequire.m_CombineFrom);
                if (_CombineFrom == null)
                {
                    UpdateNull();
                    return;
                }
                //如果碎片足夠，則提示可合成單
                if (_CombineFrom.Amount >= _CombineFrom.m_condition[0])
                {
                    m_CanAddIcon.SetActive(true);
                    m_OwnText.color = Color.green;
                    m_OwnText.text = Localization.Get("CanCombine");
                }
                //如果碎片不足，顯示目前的碎片數量 "3/12"
                else
                {
                    m_CanAddIcon.SetActive(false);
                    m_OwnText.color = Color.yellow;
                    m_OwnText.text = _CombineFrom.Amount + "/" + _CombineFrom.m_condition[0];
                }

                m_border.spriteName = CSDatabase.instance.GetFrameName(_AccessoryRequire.Quality);
                CSCommonFunctionScript.SetSpriteIconAuto(m_icon, _AccessoryRequire.m_icon);
                m_icon.color = Color.black;
                m_icon.gameObject.SetActive(true);
                m_itemInfo = null;
                m_EmptySlotText.SetActive(false);
            }
        }
        m_Selected.SetActive(false);
    }

    /// <summary>
    /// Only stores the list; it takes effect at the next UpdateNull.
    /// </summary>
    public void SetQualityRequire(int[] qualityrequires)
    {
        m_QualityRequiesData = qualityrequires;
        
    }
    /// <summary>
    /// Preview only: the icon name is set directly at half alpha, and in the item branch m_itemInfo
    /// is left unchanged, so itemInfo still reports the previous content.
    /// </summary>
    public void InitForTempInsert(string itemId)
    {
        if (!string.IsNullOrEmpty(itemId))
        {
            CSDatabase.ItemInfo _ItemInfo = CSDatabase.instance.GetItemInfoById(itemId);
            m_icon.spriteName = _ItemInfo.m_icon;
            m_icon.color = new Color(1f, 1f, 1f, 0.5f);
            m_icon.gameObject.SetActive(true);
            m_border.spriteName = CSDatabase.instance.GetFrameName(_ItemInfo.Quality);
            m_EmptySlotText.SetActive(false);
        }
        else
        {
            m_border.spriteName = CSDatabase.instance.GetFrameName(m_QualityRequire);
            m_icon.spriteName = string.Empty;
            m_icon.gameObject.SetActive(false);
            m_itemInfo = null;
            m_EmptySlotText.SetActive(true);
        }
    }
    /// <summary>
    /// After the quality-1 reset, Init redraws straight away from m_itemid and
    /// m_QualityRequiesData, so the final frame and empty text come from Init.
    /// </summary>
    private void UpdateNull()
    {
        m_border.spriteName = CSDatabase.instance.GetFrameName(1);
        m_icon.spriteName = string.Empty;
        m_icon.gameObject.SetActive(false);
        m_itemInfo = null;
        Init(m_index, m_itemid, m_QualityRequiesData);
    }

    /// <summary>
    /// Redraws without taking new ids. Plain slots reload their item by m_itemInfo.m_id to pick up
    /// current data, while accessory slots reuse the cached m_itemInfo as it is.
    /// </summary>
    public void RefreshInfo()
    {
        //拿其他非物品資訊
        if (string.IsNullOrEmpty(m_AccessoryRequire))
        {
            if (m_itemInfo != null && !string.IsNullOrEmpty(m_itemInfo.m_id))
            {
                m_itemInfo = CSDatabase.instance.GetItemInfoById(m_itemInfo.m_id);
                CSCommonFunctionScript.SetSpriteIconAuto(m_icon, m_itemInfo.m_icon);
                m_icon.color = Color.white;
                m_icon.gameObject.SetActive(true);
                m_border.spriteName = CSDatabase.instance.GetFrameName(m_itemInfo.Quality);
                m_EmptySlotText.SetActive(false);
            }
            else
            {
                m_border.spriteName = CSDatabase.instance.GetFrameName(m_QualityRequire);
                m_icon.spriteName = string.Empty;
                m_icon.gameObject.SetActive(false);
                m_itemInfo = null;
                m_EmptySlotText.SetActive(true);
            }
        }
        else //拿配件資訊
        {
            //如果角色裝備欄位不為空
            if (m_itemInfo != null && !string.IsNullOrEmpty(m_itemInfo.m_id))
            {
                CSCommonFunctionScript.SetSpriteIconAuto(m_icon, m_itemInfo.m_icon);
                m_icon.color = Color.white;
                m_icon.gameObject.SetActive(true);
                m_border.spriteName = CSDatabase.instance.GetFrameName(m_itemInfo.Quality);
                m_EmptySlotText.SetActive(false);

                m_OwnText.text = string.Empty;
                m_CanAddIcon.SetActive(false);
            } //如果角色裝備欄位為空
            else
            {
                //防呆處理，如果當前物件被清空
                CSDatabase.ItemInfo _AccessoryRequire = CSDatabase.instance.GetItemInfoById(m_AccessoryRequire);
                if (_AccessoryRequire == null)
                {
                    UpdateNull();
                    m_EmptySlotText.SetActive(true);
                    return;
                }
                //如果有必備物品則顯示，等待裝備。
                if (_AccessoryRequire.Amount >= 1)
                {
                    m_border.spriteName = CSDatabase.instance.GetFrameName(_AccessoryRequire.Quality);
                    CSCommonFunctionScript.SetSpriteIconAuto(m_icon, _AccessoryRequire.m_icon);
                    m_icon.color = Color.black;
                    m_icon.gameObject.SetActive(true);
                    m_itemInfo = null;
                    m_CanAddIcon.SetActive(false);
                    m_OwnText.color = Color.green;
                    m_OwnText.text = Localization.Get("AlreadyOwn");
                    m_EmptySlotText.SetActive(false);
                }
                else  //如果沒有，則顯示碎片組合
                {
                    //防呆處理
                    CSDatabase.FragmentInfo _CombineFrom = CSDatabase.instance.GetFragmentInfoById(_AccessoryRequire.m_CombineFrom);
                    if (_CombineFrom == null)
                    {
                        UpdateNull();
                        return;
                    }
                    //如果碎片足夠，則提示可合成單
                    if (_CombineFrom.Amount >= _CombineFrom.m_condition[0])
                    {
                        m_OwnText.color = Color.green;
                        m_OwnText.text = Localization.Get("CanCombine");
                    }
                    //如果碎片不足，顯示目前的碎片數量 "3/12"
                    else
                    {
                        m_OwnText.color = Color.yellow;
                        m_OwnText.text = _CombineFrom.Amount + "/" + _CombineFrom.m_condition[0];
                    }

                    m_border.spriteName = CSDatabase.instance.GetFrameName(_AccessoryRequire.Quality);
                    CSCommonFunctionScript.SetSpriteIconAuto(m_icon, _AccessoryRequire.m_icon);
                    m_icon.color = Color.black;
                    m_icon.gameObject.SetActive(true);
                    m_itemInfo = null;
                    m_EmptySlotText.SetActive(false);
                    m_OwnText.text = string.Empty;
                }
            }
        }
    }

    /// <summary>
    /// m_Sprite depth goes up by 5 so the slot draws above its neighbours, and only the final
    /// fade-out tween lowers it again, so the chain must finish to keep depth balanced. The frame
    /// shrinks from scale 2 to 1 in 0.15 s while the icon fades from 0.2 alpha to 1; completion
    /// calls FadeOutFrame.
    /// </summary>
    public void PlayInsertAnimation()
    {
        m_Sprite.depth += 5;

        float duration = 0.15f;
        m_InsertAnimationFrame.gameObject.SetActive(true);
        m_InsertAnimationFrame.alpha = 1f;
        m_InsertAnimationFrame.transform.localScale = Vector3.one * 2f;
        HOTween.To(m_InsertAnimationFrame.transform, duration, new TweenParms()
            .Prop("localScale", Vector3.one)
            .Ease(EaseType.EaseInBack)
            .AutoKill());

        m_icon.alpha = 0.2f;
        HOTween.To(m_icon, duration, new TweenParms()
            .Prop("alpha", 1)
            .Ease(EaseType.EaseInBack)
            .AutoKill()
            .OnComplete(FadeOutFrame));

        
    }

    void FadeOutFrame()
    {
        // Loads the insert effect asynchronously, parents it at the slot's origin with a fixed
        // turn, and points its RenderQueueModifier at m_border.
        CSLoadingGameObject.LoadPrefabAndInstanceByAsync("FX_Accessory_Insert", "Prefab/Effect", true, 
            (go)=>
            {
                go.transform.parent = transform;
                go.transform.Rotate(-90f, 90f, 0);
                go.transform.localPosition = Vector3.zero;
                RenderQueueModifier modifier = go.GetComponent<RenderQueueModifier>();
                if (modifier != null)
                {
                    modifier.m_target = m_border;
                } 
                m_Effect = go;
            });

        // After a 0.1 s delay the frame grows from 1 to 1.05 and fades to 0 over 0.2 s, so the
        // sequence ends about 0.3 s after this call.
        float duration = 0.2f;
        // zoom out while scale to 1.05
        HOTween.To(m_InsertAnimationFrame.transform, duration, new TweenParms()
            .Prop("localScale", Vector3.one * 1.05f)
            .Ease(EaseType.Linear)
            .AutoKill()
            .Delay(0.1f));

        // fade out
        HOTween.To(m_InsertAnimationFrame, duration, 
            new TweenParms()
                .Prop("alpha", 0)
                .Ease(EaseType.Linear)
                .AutoKill()
                .Delay(0.1f)
                .OnComplete(() =>
                    {
                        m_InsertAnimationFrame.gameObject.SetActive(false);
                        // Once the animation is over, also hides the CSMessageWaitServer
                        // indicator.
                        CSMessageWaitServer.s_instance.SetVisible(false);
                        if(m_Effect != null)
                        {
                            Destroy(m_Effect);
                            m_Effect = null;
                        }
                        m_Sprite.depth -= 5;
                    }));
    }
    #endregion
}
