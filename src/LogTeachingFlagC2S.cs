/*
 * Sends the main and deputy teaching flag values, passing false as a third SendPacket argument
 * that the other senders omit. A pseudo table is instead parsed locally through
 * LogTeachingFlagS2C.
 */
using System.Collections;
public class LogTeachingFlagC2S : CSCommunication.Sender
{
    public static void Send(int main, int deputy, Hashtable pseudo = null)
    {
        if (pseudo == null)
        {
            Hashtable param = new Hashtable();
            param.Add("main", main);
            param.Add("deputy", deputy);
            CSCommunication.SendPacket(typeof(LogTeachingFlagC2S).Name, param, false);
        }
        else
        {
            new LogTeachingFlagS2C().Parse(pseudo);
        }
    }
}
