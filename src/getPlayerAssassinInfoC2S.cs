using System.Collections;

public class getPlayerAssassinInfoC2S : CSCommunication.Sender
{
    /// <summary>
    /// Asks for the player's assassin chapter and progress. With pseudo set, it is parsed locally
    /// instead of being sent.
    /// </summary>
    public static void Send(Hashtable pseudo = null)
    {
        if (pseudo == null)
        {
            Hashtable param = new Hashtable();
            SendPacket(typeof(getPlayerAssassinInfoC2S).Name, param);
        }
        else
        {
            new getPlayerAssassinInfoS2C().Parse(pseudo);
        }
    }
}
