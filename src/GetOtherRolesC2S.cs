/*
 * Requests other roles with an empty payload under this class's name. A non-null pseudo is parsed
 * locally by GetOtherRolesS2C instead.
 */
using System.Collections;
using static CSCommunication;

public class GetOtherRolesC2S : Sender
{
    public static void Send(Hashtable pseudo = null)
    {
        if (pseudo == null)
        {
            Hashtable ht = new Hashtable();
            SendPacket(typeof(GetOtherRolesC2S).Name, ht);
        }
        else
        {
            new GetOtherRolesS2C().Parse(pseudo);
        }
    }
}
