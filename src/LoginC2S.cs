using System.Collections;

public class LoginC2S : CSCommunication.Sender
{
    /// <summary>
    /// Logs in to the game server with the token the login server gave for this account. With
    /// pseudo set, the reply is parsed locally and nothing is sent.
    /// </summary>
    public static void Send(string token, string account, Hashtable pseudo = null)
    {
        if (pseudo == null)
        {
            Hashtable param = new Hashtable();
            param.Add("token", token);
            param.Add("account", account);
            SendPacket(typeof(LoginC2S).Name, param);
        }
        else
        {
            new LoginS2C().Parse(pseudo);
        }
    }
}
