/*
 * Gathers the role properties that are above zero into a table keyed 1 to 8 and sends it as a JSON
 * string under "configuration". If property is null or no value is positive, the method returns
 * before sending, and any pseudo table is not parsed. Replies go through ConfigurationPtS2C, so
 * listeners on that event receive this result too.
 */
using System.Collections;

public class ConfigurationRolePropC2S : CSCommunication.Sender{
	public static void Send( CSPropertyValue property, Hashtable pseudo=null )
	{
		///10602
		if(property == null)
			return;
		///至少需更改一項屬性才上傳
		bool valid = false;
		// Only positive values are included. For example, Jab 3 and Vigor 2 give {1:3, 5:2}, and
		// zero or negative stats are left out.
		Hashtable toBeSent = new Hashtable();
		if(property.Jab > 0){
			toBeSent.Add(1, (int)property.Jab);
			valid = true;
			}
		if(property.Hook > 0){
			toBeSent.Add(2, (int)property.Hook);
			valid = true;
			}
		if(property.Upper > 0){
			toBeSent.Add(3, (int)property.Upper);
			valid = true;
			}
		if(property.Spirit > 0){
			toBeSent.Add(4, (int)property.Spirit);
			valid = true;
			}
		if(property.Vigor > 0){
			toBeSent.Add(5, (int)property.Vigor);
			valid = true;
			}
		if(property.Defense_Jab > 0){
			toBeSent.Add(6, (int)property.Defense_Jab);
			valid = true;
			}
		if(property.Defense_Hook > 0){
			toBeSent.Add(7, (int)property.Defense_Hook);
			valid = true;
			}
		if(property.Defense_Upper > 0){
			toBeSent.Add(8, (int)property.Defense_Upper);
			valid = true;
			}
		// This check runs before the pseudo branch, so a property with no positive value returns
		// without sending or parsing anything.
		if(valid == false)
			return;

		if(pseudo == null){
			Hashtable ht = new Hashtable();
			ht.Add("configuration", MiniJsonExtensions.toJson(toBeSent));
			SendPacket(typeof(ConfigurationRolePropC2S).Name, ht, true);
			}
		else {
			new ConfigurationPtS2C().Parse(pseudo);
			}
		}
	}
