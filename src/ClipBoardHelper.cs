/*
 * Copies text to the Android clipboard by calling a static Java helper with the current Unity
 * activity; on any other platform it returns without doing anything.
 */
using UnityEngine;


public class ClipBoardHelper
{

    public static void SetText(string text)
    {
        if (Application.platform != RuntimePlatform.Android)
            return;

        using (var toastClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (var javaClass = new AndroidJavaClass("com.childhood.ClipBoardHelper"))
            {
                using (var currentActivityObject = toastClass.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    javaClass.CallStatic("setText", currentActivityObject,text);
                }
            }
        }

    }
}
