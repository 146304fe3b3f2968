/*
 * Tab bar of the training screen that switches between the attribute list (CSUITrainingContents)
 * and the skill list (CSUITrainingSuperSkillContents). BringPanel slides the bar in from 160 units
 * below and opens the list picked by the static m_DefaultOpenType. The click handlers bring one
 * list in and drop the other. The selected tab's button is disabled so it can't be clicked again,
 * and the tutorial resumes once the slide ends.
 */
using UnityEngine;

public class CSUITrainingMenu : MonoBehaviour {
    
    [SerializeField]
    UnityEngine.Transform m_contents;

    [SerializeField]
    UIButton m_skillButton;
    [SerializeField]
    UIButton m_abilityButton;
    UIButton m_currentButton;

    public enum TrainingType
    {
        Ability,
        Skill,
    }

    /// <summary>
    /// Only read in this class, so a value set elsewhere before opening decides which list every
    /// later BringPanel shows.
    /// </summary>
    public static TrainingType m_DefaultOpenType = TrainingType.Ability;

    /// <summary>
    /// Set in Awake and cleared in OnDestroy only while it still points at this object, so a newer
    /// instance is not wiped.
    /// </summary>
    public static CSUITrainingMenu instance
    {
        get;
        private set;
    } 

    void Awake()
    {
        instance = this;
    }

	void OnDestroy ()
	{
		if (instance == this)
		{
			instance = null;
		}
	}

    /// <summary>
    /// Re-enables the previously selected button and disables the new one. Passing null only
    /// re-enables the old one.
    /// </summary>
    void ChangeButtonStatus(UIButton button)
    {
        if (m_currentButton != null)
            m_currentButton.isEnabled = true;
        if (button != null)
            button.isEnabled = false;
        m_currentButton = button;
    }

    public void BringPanel()
    {
        // The current position is the target: the bar is first moved 160 below it and then tweened
        // back over 0.5 s, calling ShowWaitTutorial at the end.
        Vector3 destination = m_contents.localPosition;

        //Before HOTween
        m_contents.localPosition = new Vector3(destination.x, destination.y - 160, destination.z);

        Holoville.HOTween.HOTween.To(m_contents, 0.5f, new Holoville.HOTween.TweenParms().Prop("localPosition", destination).Ease(Holoville.HOTween.EaseType.Linear).OnComplete(ShowWaitTutorial).AutoKill(true));

        if (CSUITrainingMenu.m_DefaultOpenType == CSUITrainingMenu.TrainingType.Ability)
        {
            ChangeButtonStatus(m_abilityButton);
            CSUITrainingContents.instance.BringPanel(m_DefaultOpenType);
        }
        else
        {   
            ChangeButtonStatus(m_skillButton);
            CSUITrainingSuperSkillContents.instance.BringPanel(m_DefaultOpenType);
		}
    }

    public void DropPanel()
    {
        Vector3 destination = m_contents.localPosition;
        // Moves 160 down from wherever the bar is now, so two calls in a row move it 320.
        Holoville.HOTween.HOTween.To(m_contents, 0.5f, new Holoville.HOTween.TweenParms().Prop("localPosition", new Vector3(destination.x, destination.y - 160, destination.z)).Ease(Holoville.HOTween.EaseType.Linear).AutoKill(true));
    }

    public void OnSkillClick()
    {
        ChangeButtonStatus(m_skillButton);
        CSUITrainingSuperSkillContents.instance.BringPanel(TrainingType.Skill);
        CSUITrainingContents.instance.DropPanel();
    }

    public void OnAbilityClick()
    {
        ChangeButtonStatus(m_abilityButton);
        CSUITrainingContents.instance.BringPanel(TrainingType.Ability);
        CSUITrainingSuperSkillContents.instance.DropPanel();
    }

    void ShowWaitTutorial()
    {
        CSTutorialManager.Instance.DoTutorial();
    }
}
