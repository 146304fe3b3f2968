/*
 * Pairs the platform's pause and focus callbacks so the pause handler and the resume handler each
 * run once per pause. On pause it ends the CSTalkingData session, records the real time and starts
 * notification counting, then raises OnPause. On resume it restarts the session, cancels push
 * notifications, resets the game if more than thirty minutes have passed, then raises OnResume.
 * Escape opens a confirmation dialog whose confirm action quits the application.
 */
using UnityEngine;
using System;

public class CSGameApplication : MonoBehaviour 
{
    /// <summary>
    /// sec
    /// </summary>
    private float pauseTime;

    public static CSGameApplication s_instance;

    /// <summary>
    /// Starts as an empty lambda, so invoking it is valid before anyone subscribes.
    /// </summary>
    public static Action OnPause = () => { };

    public static Action OnResume = () => { };

    /// <summary>
    /// Set on application quit, so other code can check whether shutdown has begun.
    /// </summary>
    public static bool isQuitting = false;

	void Awake (){
		s_instance = this;
    }


    private bool pauseState;

    private bool focusState;

    /// <summary>
    /// Pause and focus events arrive in varying order across devices; pauseState and focusState
    /// pair them so pause runs once and resume runs once when the pause ends.
    /// </summary>
    void OnApplicationPause()
    {
        // Trace from the start, with both flags false. The first pause call runs pauseGame and
        // sets pauseState. If the next pause call comes with no focus event, this branch resets
        // both flags and resumes. If a focus event came first, the code falls through to the
        // paired check below.
        if (pauseState == true)
        {

            if (focusState == false)
            {

                pauseState = false;
                focusState = false;
                resumeGame();
                return;
            }
        }

        else
        {
            if (focusState == false)
            {
                //遊戲暫停:當pause事件觸發  
                pauseGame();
            }
        }

        pauseState = true;
        // Reached when a focus event arrived during the pause: both flags are cleared and the game
        // resumes once.
        if ((pauseState == true) && (focusState == true))
        {
            pauseState = false;
            focusState = false;
            resumeGame();
            //遊戲恢復:當pause事件解除觸發 原本是True、False、True 現在改成False true  
        }

    }
    void OnApplicationFocus()
    {
        // Focus is recorded only while a pause is pending; focus events at other times leave the
        // flags unchanged.
        if (pauseState)//遊戲恢復:因為蘋果7和一堆新出來的手機會觸發它們新的Focuse事件，這樣的結果是因為新的驅動模式
            focusState = true;
    }

    void pauseGame()
    {
        Debug.Log("=========== 暫停遊戲。。");
        if (CSTalkingData.s_instance != null)
        {
            CSTalkingData.s_instance.End();
        }
        // realtimeSinceStartup ignores Time.timeScale, so the measured pause length does not
        // depend on game speed.
        pauseTime = Time.realtimeSinceStartup;

        if (CSClientPushNotificationManagerScript.Instance != null)
        {
            CSClientPushNotificationManagerScript.Instance.CheckAndStartCountNotifications();
        }



        OnPause();
    }

    void resumeGame()
    {
        Debug.Log("=========== 遊戲恢復  " + (Time.realtimeSinceStartup - pauseTime));

        if (CSTalkingData.s_instance != null)
        {
            CSTalkingData.s_instance.Begin();
        }

        if (CSClientPushNotificationManagerScript.Instance != null)
        {
            CSClientPushNotificationManagerScript.Instance.CancelAllPushNotifications();
        }
		if (CSSceneManager.s_instance != null) {
            // 30f * 60f is 1800 seconds; a pause longer than thirty minutes resets the game before
            // OnResume fires.
            if (CSSceneManager.s_instance != null && Time.realtimeSinceStartup - pauseTime > (30f * 60f))
			{
				CSSceneManager.s_instance.ResetGame(true, true, "resume timeout !!!!!!!!!");
			}
		}
        
        OnResume();
    }

    void exitGame() //離開時
    {
        isQuitting = true;
    }

    void OnApplicationQuit()
    {
        exitGame();
    }

    void OnDestroy()
    {
        Debug.Log("GameMain..Ondestroy..");
    }

	// Update is called once per frame
	void Update (){
        // The Escape key check runs every frame; each press opens the exit dialog.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            ShowExitUI();
        }

    }

    /// <summary>
    /// True hands exiting to the SDK with DoExit as its result callback; false shows the game's own
    /// exit dialog.
    /// </summary>
    private void IsUseSdkUI(bool IsUse)
    {
        if (IsUse)
        {
            CSSDK.s_instance.Exit(DoExit);
        }
        else
        {
            ShowExitUI();
        }
    }

    private void ShowExitUI()
    {
        string text = Localization.Get("Message_ExitGame");
        // ExitGame is passed as the confirm action and null as the second action, with the
        // localized quit text as a label.
        CSMessageChoose.s_instance.OnMessageDisplay(text, ExitGame, null, false, 510000, Localization.Get("quit"));
    }

    public void ExitGame()
    {
        DoExit(true);
    }

    public void DoExit(bool IsSuccess)
    {
        // Quits only when the caller reports success; false does nothing.
        if (IsSuccess)
        {
            Application.Quit();
        }
    }
}
