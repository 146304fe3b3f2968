/*
 * Builds an account name and a password from the saved "username" preference, stores them under
 * "USERNAME" and "PASSWORD", and writes them into NGUI labels and inputs every frame. Start
 * derives both values once. While a "FaceBookLogin" key exists, Update derives them again and
 * tells the LogIn object to run ClickEnter; that key is never removed here, so this repeats each
 * frame.
 */
using UnityEngine;

public class AutoLoadField : MonoBehaviour {

    public GameObject Reg;
    public GameObject LogIn;
    public UILabel[] Password;
    public UILabel[] tx;
    public UIInput[] Account_;
    public UIInput[] Password_;
    public string[] GetName;
    public static string bufferUsername;
    public static string bufferPassword;
    public float LogInTmr;
    public float RegTmr;

	// Use this for initialization
	void Start () 
    {
        bufferUsername = string.Empty;

        // Keeps at most the first 11 characters: a 14-character name gives its first 11, and an
        // empty name leaves the buffer empty.
        for (int i = 0; i < 11 && i < PlayerPrefs.GetString("username").Length; i++)
        {
            bufferUsername += PlayerPrefs.GetString("username").Substring(i, 1);
        }

        bufferPassword = string.Empty;

        // The password is the first 5 characters of the same username plus the suffix added below,
        // so "abcdefgh" gives "abcdePASS".
        for (int i = 0; i < 5 && i < PlayerPrefs.GetString("username").Length; i++)
        {
            bufferPassword += PlayerPrefs.GetString("username").Substring(i, 1);
        }

        bufferPassword += "PASS";

        PlayerPrefs.SetString("USERNAME", bufferUsername);
        PlayerPrefs.SetString("PASSWORD", bufferPassword);
	}

	// Update is called once per frame
	void Update () 
    {
        for (int i = 0; i < tx.Length; i++)
        {
            // tx and GetName are paired by index, so GetName must be at least as long as tx.
            tx[i].text = PlayerPrefs.GetString(GetName[i]); 
        }

        for (int i = 0; i < Password.Length; i++)
        {
            Password[i].text = bufferPassword;
        }

        for (int i = 0; i < Password_.Length; i++)
        {
            Password_[i].value = bufferPassword;
        }

        for (int i = 0; i < Account_.Length; i++)
        {
            Account_[i].value = bufferUsername;
        }


        if(PlayerPrefs.HasKey("FaceBookLogin"))
        {
            print("XXXXXXTEST");

             bufferUsername = string.Empty;

            for (int i = 0; i < 11 && i < PlayerPrefs.GetString("username").Length; i++)
            {
                bufferUsername += PlayerPrefs.GetString("username").Substring(i, 1);
            }
            
            bufferPassword = string.Empty;

            for (int i = 0; i < 5 && i < PlayerPrefs.GetString("username").Length; i++)
            {
                bufferPassword += PlayerPrefs.GetString("username").Substring(i, 1);
            }

            bufferPassword += "PASS";

            PlayerPrefs.SetString("USERNAME", bufferUsername);
            PlayerPrefs.SetString("PASSWORD", bufferPassword);

            LogIn.SendMessage("ClickEnter");
        }

        // Deleting the key after sending makes ClickEnter fire once each time the key is set.
        if(PlayerPrefs.HasKey("bypass"))
        {
            LogIn.SendMessage("ClickEnter");
            PlayerPrefs.DeleteKey("bypass");
        }
	}
}
