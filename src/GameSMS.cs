using UnityEngine;

public class GameSMS : MonoBehaviour
{
    public UILabel tx;
    public string sms;
    // Use this for initialization
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Text appears only once the gamesms key exists, yet comes from bufferSMS.
        if (PlayerPrefs.HasKey("gamesms") && tx != null)
        {
            tx.text = PlayerPrefs.GetString("bufferSMS");
        }
    }

    public void CLOSE() {

        gameObject.SetActive(false);
    }
}
