/*
 * Pages through tutorial stages one at a time. ShowStage hides every stage, hides Previous on the
 * first page and Next on the last, then shows the current one. The click handlers move m_NowIndex
 * before calling it again. Skip runs the optional close callback and then destroys the whole
 * object.
 */
using System;
using UnityEngine;

public class CSInterfaceGameHelp : MonoBehaviour
{
    public GameObject[] m_Stage;
    public GameObject m_Button_Previous;
    public GameObject m_Button_Next;
    private int m_NowIndex;
    private Action m_CloseCallback;

    private void Awake()
    {
        ShowStage();
    }

    private void ShowStage()
    {
        // With a single stage both buttons end up hidden, since index 0 is also the last.
        foreach (GameObject stage in m_Stage)
        {
            stage.gameObject.SetActive(false);
        }
        if (m_NowIndex == 0)
        {
            m_Button_Previous.gameObject.SetActive(false);
        }
        else
        {
            m_Button_Previous.gameObject.SetActive(true);
        }
        if (m_NowIndex == (m_Stage.Length - 1))
        {
            m_Button_Next.gameObject.SetActive(false);
        }
        else
        {
            m_Button_Next.gameObject.SetActive(true);
        }
        m_Stage[m_NowIndex].gameObject.SetActive(true);
    }

    public void SetCloseCallback(Action CloseCallback)
    {
        m_CloseCallback = CloseCallback;
    }

    public void ClickSkip()
    {
        if (m_CloseCallback != null)
        {
            m_CloseCallback();
        }
        Destroy(gameObject);
    }

    public void ClickNext()
    {
        m_Stage[m_NowIndex].gameObject.SetActive(true);
        m_NowIndex++;
        ShowStage();
    }

    public void ClickPrevious()
    {
        m_Stage[m_NowIndex].gameObject.SetActive(true);
        m_NowIndex--;
        ShowStage();
    }
}
