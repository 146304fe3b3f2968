/*
 * Bottom menu of the boxing hall. It opens one function panel at a time and marks the open one by
 * disabling its button. The click handlers and SetOn methods go through SetCurrentFunction, which
 * tracks m_currentIndex and re-enables the previous button; a click on the function that is
 * already current opens nothing. Show runs the tutorial check and attaches prompt checks to the
 * Equipment and Training buttons. BringPanel and DropPanel slide the contents 160 units up into
 * place or down out of view, and BringPanel then starts the tutorial manager. Awake exposes the
 * newest instance, and OnDestroy clears it only if it is still this one.
 */
using UnityEngine;
using Holoville.HOTween;

public class CSUIBoxingHallMenu : MonoBehaviour
{
    #region Define Enum
    /// <summary>
    /// The non-negative values are indexes into m_functionButtons, so the array must be ordered
    /// Character, Equipment, Training, Logistics, Item, Debris.
    /// </summary>
    public enum FunctionIndex
    {
        None = -1,
        Character = 0,
        Equipment = 1,
        Training = 2,
        Logistics = 3,
        Item = 4,
        Debris = 5,
    }
    #endregion

    #region static access
    public static CSUIBoxingHallMenu instance { get; private set; }
    #endregion

    #region inspector fields
    public Transform m_contents;
    public UIButton[] m_functionButtons;
    #endregion

    #region private fields
    /// <summary>
    /// Stays None until a function is chosen, so no button is disabled at first.
    /// </summary>
    private FunctionIndex m_currentIndex = FunctionIndex.None;
    #endregion

    #region MonoBehaviour methods
    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// showTutorial only gates the checks inside ShowWaitTutorial. The prompt checks below run
    /// either way.
    /// </summary>
    public void Show(bool showTutorial)
    {
        //特殊教學檢查，可向上一個步驟對位教學(如人物)
        ShowWaitTutorial(showTutorial);

        //幫EquipAttribute 按鈕推入提示訊息

        CSPromptManager.s_CheckTargetType(m_functionButtons[(int)FunctionIndex.Equipment].transform, CSPromptManager.TargetType.Hallroad_Equip_Hair);
        // All six equipment prompt types are checked against the same Equipment button transform.
        CSPromptManager.s_CheckTargetType(m_functionButtons[(int)FunctionIndex.Equipment].transform, CSPromptManager.TargetType.Hallroad_Equip_Bikini);
        CSPromptManager.s_CheckTargetType(m_functionButtons[(int)FunctionIndex.Equipment].transform, CSPromptManager.TargetType.Hallroad_Equip_Glove);
        CSPromptManager.s_CheckTargetType(m_functionButtons[(int)FunctionIndex.Equipment].transform, CSPromptManager.TargetType.Hallroad_Equip_Shoes);
        CSPromptManager.s_CheckTargetType(m_functionButtons[(int)FunctionIndex.Equipment].transform, CSPromptManager.TargetType.Hallroad_Equip_Decorative);
        CSPromptManager.s_CheckTargetType(m_functionButtons[(int)FunctionIndex.Equipment].transform, CSPromptManager.TargetType.Hallroad_Equip_Waist);

        //幫Training 按鈕推入提示訊息
        CSPromptManager.s_CheckTargetType(m_functionButtons[(int)FunctionIndex.Training].transform, CSPromptManager.TargetType.Hallroad_Training);        
    }

    void OnDestroy()
    {
        if(instance == this)
        {
            instance = null;
        }
    }
    #endregion

    #region private methods
    /// <summary>
    /// Returns false, changing nothing, when index is already current; the click handlers use this
    /// to avoid reopening the same panel. Otherwise it re-enables the old button and disables the
    /// new one. The SetOn methods ignore the result, so they only sync the buttons and open no
    /// panel.
    /// </summary>
    private bool SetCurrentFunction(FunctionIndex index)
    {
        if(m_currentIndex == index)
        {
            return false;
        }
        if(m_currentIndex != FunctionIndex.None)
        {
            m_functionButtons[(int)m_currentIndex].isEnabled = true;
        }
        
        m_currentIndex = index;
        m_functionButtons[(int)index].isEnabled = false;

        return true;
    }
    #endregion

    #region public methods
    public void BringPanel()
    {
        // The current position is taken as the resting spot. The contents are moved 160 units down
        // and tweened back over 0.3 s; for example, a resting y of 0 starts at -160. The contents
        // must therefore be at rest when this is called.
        Vector3 targetLocalPosition = m_contents.localPosition;
        m_contents.localPosition = new Vector3(
            targetLocalPosition.x,
            targetLocalPosition.y - 160f,
            targetLocalPosition.z);

        HOTween.To(
            m_contents,
            0.3f,
            new TweenParms()
                .Prop("localPosition", targetLocalPosition)
                .Ease(EaseType.Linear)
                .AutoKill()
                .OnComplete(()=>
                {
                    // The tutorial step starts only after the menu has reached its place.
                    CSTutorialManager.Instance.DoTutorial();
                }));
    }

    public void DropPanel()
    {
        // Slides 160 units down from wherever the contents are now. The menu stays there and is
        // not deactivated.
        Vector3 originalLocalPosition = m_contents.localPosition;
        HOTween.To(
            m_contents,
            0.3f,
            new TweenParms()
                .Prop("localPosition", new Vector3(
                    originalLocalPosition.x,
                    originalLocalPosition.y - 160f,
                    originalLocalPosition.z))
                .Ease(EaseType.Linear)
                .AutoKill());
    }

    public void SetOnCharacter()
    {
        SetCurrentFunction(FunctionIndex.Character);
    }

    public void SetOnTraining()
    {
        SetCurrentFunction(FunctionIndex.Training);
    }
    
    public void SetOnItem()
    {
        SetCurrentFunction(FunctionIndex.Item);
    }

    public void SetOnDebris()
    {
        SetCurrentFunction(FunctionIndex.Debris);
    }
    #endregion

    #region UI events
    public void OnCharacterClick()
    {
        if(!SetCurrentFunction(FunctionIndex.Character))
        {
            return;
        }

        CSUICharacterPanel.OpenPanel();
    }

    public void OnEquipmentClick()
    {
        if(!SetCurrentFunction(FunctionIndex.Equipment))
        {
            return;
        }

        CSUIEquipmentPanel.OpenPanel(CSUICategory.CategoryType.None);
    }

    public void OnTrainingClick()
    {
        if(!SetCurrentFunction(FunctionIndex.Training))
        {
            return;
        }

        CSUITrainingPanel.OpenPanel();
    }

    public void OnLogisticsClick()
    {
        if(!SetCurrentFunction(FunctionIndex.Logistics))
        {
            return;
        }

        CSUILogisticsPanel.OpenPanel();
    }

    public void OnItemClick()
    {
        if(!SetCurrentFunction(FunctionIndex.Item))
        {
            return;
        }

        CSUIItemPanel.OpenPanel();
    }

    public void OnDebrisCombineClick()
    {
        if(!SetCurrentFunction(FunctionIndex.Debris))
        {
            return;
        }

        CSUIDebrisPanel.OpenPanel();
    }
    #endregion

    #region Tutorial
    /// <summary>
    /// Does nothing if a tutorial is already running or showTutorial is false. If tutorial 3 is
    /// unfinished while GetLockResult for TrainBaseAttribute is false, it stops there.
    /// </summary>
    private void ShowWaitTutorial(bool showTutorial)
    {
        //如果已經在教學中，則不檢查
        if (CSTutorialManager.Instance.IsInTutorial() == true)
            return;

        //檢查是否要進行教學
        if(showTutorial == true)
        {
            //右方按鈕教學
            if (CSTutorialManager.Instance.CheckIsFinish(3) == false && CSDatabase.instance.GetLockResult(CSDatabase.LockType.TrainBaseAttribute) == false)
                return;
            // Like the check above, this returns before the star-up check, so these earlier steps
            // come first. The star-up check runs only if tutorial 7 is unfinished, GetLockResult
            // for EquipStarUp is false and tutorial 10 is finished.
            if (CSTutorialManager.Instance.CheckIsFinish(4) == false && CSDatabase.instance.GetLockResult(CSDatabase.LockType.TrainSkill) == false)
                return;

            //升階教學
            if (CSTutorialManager.Instance.CheckIsFinish(7)==false && CSDatabase.instance.GetLockResult(CSDatabase.LockType.EquipStarUp) == false && CSTutorialManager.Instance.CheckIsFinish(10))
            {
                //取得手的背包
                bool ReplaceIcon = false;
                // Scans the glove inventory for an owned item whose fragments meet the combine
                // condition at its level. The first match ends the loop.
                CSDatabase.InventoryTable _InventoryTable = CSDatabase.instance.GetInventoryTableByType(CSDatabase.InventoryType.Gloves);
                foreach (var item in _InventoryTable)
                {
                    //已有
                    if (item.Value.m_currentOwn == true)
                    {
                        //判斷碎片是否可以組裝
                        CSDatabase.FragmentInfo _FragmentInfo = CSDatabase.instance.GetFragmentInfoById(item.Value.m_CombineFrom);
                        // m_lv indexes m_condition. A level outside the array is skipped; for
                        // example, m_lv 3 with three entries. An entry of 0 means that level
                        // cannot combine.
                        if (_FragmentInfo == null)
                            continue;

                        //超出範圍
                        if (item.Value.m_lv < 0 || item.Value.m_lv >= _FragmentInfo.m_condition.Length)
                            continue;

                        //此階不可組裝
                        if (_FragmentInfo.m_condition[item.Value.m_lv] == 0)
                            continue;

                        //足夠組裝
                        if (_FragmentInfo.Amount >= _FragmentInfo.m_condition[item.Value.m_lv])
                        {
                            // For example, 12 fragments against a condition of 10 counts as
                            // enough.
                            ReplaceIcon = true;
                            break;
                        }
                    }
                }

                //出現圖示
                if(ReplaceIcon == true)
                {
                    // Shows the EquipStarUp tutorial marker and ends the check.
                    CSTutorialManager.Instance.ShowTutorial(TutorialType.EquipStarUp);
                    return;
                }
            }
        }
    }

    #endregion
}
