/*
 * Requests one role's equipment detail for an account, or parses a supplied pseudo table locally
 * with getRoleDetailS2C.
 */
using System.Collections;

public class getRoleDetailC2S :  CSCommunication.Sender{

	public static void Send( string _auid , string _roleId , Hashtable pseudo = null)
	{
		if( pseudo == null)
		{
			Hashtable ht = new Hashtable();
			ht.Add("auid", _auid);
			ht.Add("roleId", _roleId);

			CSCommunication.SendPacket(typeof(getRoleDetailC2S).Name, ht, true);
		}
		else
		{
			getRoleDetailS2C st = new getRoleDetailS2C();
			st.Parse( pseudo );
		}
	}
}
