/*
 * Shows a short-lived floating number, such as a coin gain or loss, that drifts upward and fades
 * before destroying itself. The static Show methods either load the prefab asynchronously, attach
 * it under a parent and place it, or reuse the live instance. Both paths end in BringPanel, which
 * sets the text and color and starts the tweens. The static instance property is the only shared
 * state: Awake sets it and OnDestroy clears it, so once a popup finishes, the next call loads the
 * prefab again. The general and virtual coin variants differ only in which coin label they anchor
 * to.
 */
using UnityEngine;
using Holoville.HOTween;

public class CSUIJumpOutNumberPanel : MonoBehaviour
{
    public static CSUIJumpOutNumberPanel instance { get; private set; }
    /// <summary>
    /// True only from Awake until the popup is destroyed; after the fade-out destroys it, this
    /// stays false until the next load.
    /// </summary>
    public static bool isShow { get { return instance != null; } }


    [SerializeField]
    private UIPanel m_panel;
    [SerializeField]
    private UILabel m_NumberText;

    /// <summary>
    /// Upward offset reached by the rise tween; a start of (70,50,0) ends at (70,70,0).
    /// </summary>
    private Vector3 m_JumpDelta = new Vector3(0, 20, 0);

    void Awake()
    {
        instance = this;
        // Starts hidden, and BringPanel activates it, so the prefab does not appear before its
        // text and position are set.
        gameObject.SetActive(false);
    }

    void OnDestroy()
    {
        if (instance == this) instance = null;
    }

    public static void ShowGeneralCoin(int number)
    {
        // Without the basic info interface there is no coin label to anchor to, so the call is
        // dropped and no number shows.
        if (CSInterfaceBasicInfo.s_instance == null) return;

        if (instance == null)
        {
            // The prefab arrives later through the callback, so number is captured and shown only
            // once loading completes.
            CSLoadingGameObject.LoadPrefabAndInstanceByAsync("InterfaceJumpOutNumber", "Prefab/UIs", true, (go) =>
            {
                go.transform.parent = CSInterfaceBasicInfo.s_instance.m_BasicAll.transform;
                go.transform.localScale = Vector3.one;
                // Anchors 30 units left of the coin label's parent: a parent at (100,50,0) gives
                // (70,50,0).
                go.transform.localPosition = CSInterfaceBasicInfo.s_instance.Lab_CoinGeneral.transform.parent.localPosition+Vector3.left*30;
                instance = go.GetComponent<CSUIJumpOutNumberPanel>();
                instance.BringPanel(number, CSInterfaceBasicInfo.s_instance.Lab_CoinGeneral.transform.parent.localPosition + Vector3.left * 30);
            });
        }
        else
        {
            // A live instance keeps its current parent; only its local position and tweens are
            // reset.
            instance.BringPanel(number, CSInterfaceBasicInfo.s_instance.Lab_CoinGeneral.transform.parent.localPosition + Vector3.left * 30);
        }
    }

    /// <summary>
    /// Same as the int overload; only the float formatting in BringPanel differs.
    /// </summary>
    public static void ShowGeneralCoin(float number)
    {
        if (CSInterfaceBasicInfo.s_instance == null) return;

        if (instance == null)
        {
            CSLoadingGameObject.LoadPrefabAndInstanceByAsync("InterfaceJumpOutNumber", "Prefab/UIs", true, (go) =>
            {
                go.transform.parent = CSInterfaceBasicInfo.s_instance.m_BasicAll.transform;
                go.transform.localScale = Vector3.one;
                go.transform.localPosition = CSInterfaceBasicInfo.s_instance.Lab_CoinGeneral.transform.parent.localPosition + Vector3.left * 30;
                instance = go.GetComponent<CSUIJumpOutNumberPanel>();
                instance.BringPanel(number, CSInterfaceBasicInfo.s_instance.Lab_CoinGeneral.transform.parent.localPosition + Vector3.left * 30);
            });
        }
        else
        {
            instance.BringPanel(number, CSInterfaceBasicInfo.s_instance.Lab_CoinGeneral.transform.parent.localPosition + Vector3.left * 30);
        }
    }

    /// <summary>
    /// Mirrors ShowGeneralCoin but anchors to the parent of the virtual coin label.
    /// </summary>
    public static void ShowVirtualCoin(int number)
    {
        if (CSInterfaceBasicInfo.s_instance == null) return;

        if (instance == null)
        {
            CSLoadingGameObject.LoadPrefabAndInstanceByAsync("InterfaceJumpOutNumber", "Prefab/UIs", true, (go) =>
            {
                go.transform.parent = CSInterfaceBasicInfo.s_instance.m_BasicAll.transform;
                go.transform.localScale = Vector3.one;
                go.transform.localPosition = CSInterfaceBasicInfo.s_instance.Lab_CoinVirtual.transform.parent.localPosition + Vector3.left * 30;
                instance = go.GetComponent<CSUIJumpOutNumberPanel>();
                instance.BringPanel(number, CSInterfaceBasicInfo.s_instance.Lab_CoinVirtual.transform.parent.localPosition + Vector3.left * 30);
            });
        }
        else
        {
            instance.BringPanel(number, CSInterfaceBasicInfo.s_instance.Lab_CoinVirtual.transform.parent.localPosition + Vector3.left * 30);
        }
    }

    public static void ShowVirtualCoin(float number)
    {
        if (CSInterfaceBasicInfo.s_instance == null) return;

        if (instance == null)
        {
            CSLoadingGameObject.LoadPrefabAndInstanceByAsync("InterfaceJumpOutNumber", "Prefab/UIs", true, (go) =>
            {
                go.transform.parent = CSInterfaceBasicInfo.s_instance.m_BasicAll.transform;
                go.transform.localScale = Vector3.one;
                go.transform.localPosition = CSInterfaceBasicInfo.s_instance.Lab_CoinVirtual.transform.parent.localPosition + Vector3.left * 30;
                instance = go.GetComponent<CSUIJumpOutNumberPanel>();
                instance.BringPanel(number, CSInterfaceBasicInfo.s_instance.Lab_CoinVirtual.transform.parent.localPosition + Vector3.left * 30);
            });
        }
        else
        {
            instance.BringPanel(number, CSInterfaceBasicInfo.s_instance.Lab_CoinVirtual.transform.parent.localPosition + Vector3.left * 30);
        }
    }

    /// <summary>
    /// Unlike the coin variants, this needs no basic info interface. On a fresh load, position is
    /// local to parentobject; when an instance is reused, it is local to that instance's existing
    /// parent.
    /// </summary>
    public static void Show(float number, Transform parentobject, Vector3 position)
    {
        if (instance == null)
        {
            CSLoadingGameObject.LoadPrefabAndInstanceByAsync("InterfaceJumpOutNumber", "Prefab/UIs", true, (go) =>
            {
                go.transform.parent = parentobject;
                go.transform.localScale = Vector3.one;
                go.transform.localPosition = position;
                instance = go.GetComponent<CSUIJumpOutNumberPanel>();
                instance.BringPanel(number, position);
            });
        }
        else
        {
            instance.BringPanel(number, position);
        }
    }

    private void BringPanel(float number, Vector3 position)
    {
        gameObject.SetActive(true);
        // Zero counts as a gain, so 0 shows as "+0" in green. Negatives keep the minus sign from
        // ToString, so -7 shows as "-7" in red.
        if (number >= 0)
        {
            m_NumberText.gradientBottom = new Color(0, 1, 0.0078f);
            m_NumberText.text = "+" + number;

        }
        else
        {
            m_NumberText.gradientBottom = Color.red;
            m_NumberText.text = number.ToString();
        }
        m_panel.alpha = 1;
        // Killing the earlier tweens first lets a repeated call restart the full 1.5 s cycle, so
        // an older fade cannot destroy the new number.
        HOTween.Kill(m_panel);
        // Holds full opacity for 1 s, then fades over 0.5 s; on completion the object is
        // destroyed, which clears instance through OnDestroy.
        HOTween.To(m_panel, 0.5f, new TweenParms().Prop("alpha", 0f).Ease(EaseType.Linear).Delay(1f).OnComplete(() =>
        {
            Destroy(gameObject);
        }).AutoKill(true));


        transform.localPosition =position;
        HOTween.Kill(transform);
        // The rise lasts 1.5 s, matching the 1 s delay plus the 0.5 s fade, so the number stops
        // moving as it disappears.
        HOTween.To(transform, 1.5f, new TweenParms().Prop("localPosition", position+m_JumpDelta).Ease(EaseType.Linear).AutoKill(true));
    }
    /// <summary>
    /// Integer twin of the float BringPanel, with identical tweens.
    /// </summary>
    private void BringPanel(int number, Vector3 position)
    {
        gameObject.SetActive(true);
        if (number >= 0)
        {
            m_NumberText.gradientBottom = new Color(0, 1, 0.0078f);
            m_NumberText.text = "+" + number;

        }
        else
        {
            m_NumberText.gradientBottom = Color.red;
            m_NumberText.text = number.ToString();
        }

        m_panel.alpha = 1;
        HOTween.Kill(m_panel);
        HOTween.To(m_panel, 0.5f, new TweenParms().Prop("alpha", 0f).Ease(EaseType.Linear).Delay(1f).OnComplete(() =>
        {
            Destroy(gameObject);
        }).AutoKill(true));


        transform.localPosition = position;
        HOTween.Kill(transform);
        HOTween.To(transform, 1.5f, new TweenParms().Prop("localPosition", position + m_JumpDelta).Ease(EaseType.Linear).AutoKill(true));
    }
}
