/*
 * Shows the KO countdown overlay. Show activates it, records the current game speed and decides
 * whether the climb counter and the touch and hand hints appear, and FixedUpdate then polls the
 * game manager each physics step. It redraws only when the integer touch value or the integer KO
 * timer changes, so Show sets both cached values to int.MaxValue to force the first redraw.
 * SpeedUp switches to triple speed, and SpeedNormal restores the speed captured in Show, which
 * Hide applies before deactivating.
 */
using Holoville.HOTween;
using System;
using UnityEngine;

public class CSInterfaceGameKO : MonoBehaviour
{
    public UILabel m_Climbs;
    public UISprite[] Tex_Reciprocal;
    public UITexture[] Tex_Touch;
    public UISprite[] Tex_Hand;
    public UISprite m_Reciprocaltimer;
    public GameObject m_SpeedBox;
    private int m_temp;
    private int m_param;
    private float m_GameSpeed;

    #region Unity methods

    private void Start()
    {
        base.gameObject.SetActive(false);
    }

    #endregion Unity methods

    public void Show(bool isKOLose)
    {
        base.gameObject.SetActive(true);
        m_GameSpeed = CSGameManager.s_TimeSpeed;
        this.m_Climbs.gameObject.SetActive(isKOLose == true);
        SetClimbsText(0);
        if (CSGameManager.s_InAutoFight)
        {
            m_SpeedBox.SetActive(false);
        }
        else
        {
            m_SpeedBox.SetActive(true);
        }
        foreach (UITexture tex in Tex_Touch)
        {
            tex.gameObject.SetActive(isKOLose == true);
        }
        foreach (UISprite sprite in Tex_Hand)
        {
            sprite.gameObject.SetActive(isKOLose == true);
        }
        m_temp = int.MaxValue;
        m_param = int.MaxValue;
        Tex_Reciprocal[0].spriteName = "Null";
        Tex_Reciprocal[1].spriteName = "Null";
    }

    private void SetClimbsText(int Value)
    {
        string str = Localization.Get("Battle_Climbs");
        // The localized text holds ## as a placeholder, which is replaced by the value in red, so
        // 5 becomes [FF0000]5[-].
        str = str.Replace("##", "[FF0000]" + Value.ToString() + "[-]");
        m_Climbs.text = str;
    }

    public void Hide()
    {
        // Checking activeSelf keeps a second Hide from reapplying the saved speed.
        if (base.gameObject.activeSelf)
        {
            SpeedNormal();
            base.gameObject.SetActive(false);
        }
    }

    private void FixedUpdate()
    {
        if (CSGameManager.s_instance == null)
        {
            return;
        }
        int kOTouchValue = (int)CSGameManager.s_instance.KOTouchValue;
        if (m_temp != kOTouchValue)
        {
            m_temp = kOTouchValue;
            SetClimbsText(m_temp);
        }
        int y = (int)CSGameManager.s_instance.m_KOTimer;
        if (m_param != y)
        {
            m_param = y;
            // Each new second pulses the timer sprite: it flashes in, grows to 1.5 and then
            // shrinks to zero.
            CSCommonFunctionScript.AlphaBlending(m_Reciprocaltimer, 0.2f, 1f, null, 0f, EaseType.EaseOutSine);
            CSCommonFunctionScript.AlphaBlending(m_Reciprocaltimer, 0.4f, 0f, null, 0.45f, EaseType.EaseOutSine);
            CSCommonFunctionScript.LocalScaleTo(this.m_Reciprocaltimer.transform, new Vector3(1.5f, 1.5f, 1.5f), 0.1f, EaseType.EaseInSine);
            CSCommonFunctionScript.LocalScaleTo(this.m_Reciprocaltimer.transform, new Vector3(0f, 0f, 0f), 0.55f, EaseType.EaseInSine, null, 0.45f);
            if (y != 0)
            {
                // The sound id is 10 plus the seconds left, so 3 seconds plays sound 13. Zero
                // plays no sound and blanks both digits.
                CSAudioManager.m_AudioManager.PlaySound(true, 10 + y, false);
                // Below 10 the tens digit is blanked and moved out of view while the units digit
                // is centered. A value of 12 instead shows sprite 1 at -45 and sprite 2 at +45.
                if ((y / 10) == 0)
                {
                    Tex_Reciprocal[1].spriteName = "Null";
                    Tex_Reciprocal[1].transform.localPosition = new Vector3(-1000f, 0f, 0f);
                    Tex_Reciprocal[0].transform.localPosition = new Vector3(0f, 0f, 0f);
                }
                else
                {
                    Tex_Reciprocal[1].spriteName = "UI00_NumT3_" + ((y / 10) % 10);
                    Tex_Reciprocal[1].transform.localPosition = new Vector3(-45f, 0f, 0f);
                    Tex_Reciprocal[0].transform.localPosition = new Vector3(45f, 0f, 0f);
                }
                Tex_Reciprocal[0].spriteName = "UI00_NumT3_" + (y % 10);
            }
            else
            {
                Tex_Reciprocal[0].spriteName = "Null";
                Tex_Reciprocal[1].spriteName = "Null";
            }
        }
    }

    public void SpeedUp()
    {
        CSGameManager.s_TimeSpeed = 3f;
        CSGameManager.s_ChangeTimeSpeed = CSGameManager.s_TimeSpeed;
        CSSceneManager.s_instance.TimeScaleController(CSSceneManager.s_instance.m_LastTimeScale);
    }

    public void SpeedNormal()
    {
        CSGameManager.s_TimeSpeed = m_GameSpeed;
        CSGameManager.s_ChangeTimeSpeed = CSGameManager.s_TimeSpeed;
        CSSceneManager.s_instance.TimeScaleController(CSSceneManager.s_instance.m_LastTimeScale);
    }
}
