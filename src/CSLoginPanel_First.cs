/*
 * First login panel: fast login makes a random 12-character account and password from digits and
 * lowercase letters, then logs in with type 0. The other buttons switch to the login or register
 * panel.
 */
using UnityEngine;

public class CSLoginPanel_First : CSLoginPanel_Base {
	
	public override void Show() {
	}
	
	public void Click_FastLogin(){
		string[] num = new string[] { "0", "1", "2", "3", "4", "5", "6", "7", "8", "9", "a", "b", "c", "d", "e", "f", "g", "h", "i", "j", "k", "l", "m", "n", "o", "p", "q", "r", "s", "t", "u", "v", "w", "x", "y", "z" };
		string account = "";
		string password = "";
		System.Security.Cryptography.RNGCryptoServiceProvider rng = new System.Security.Cryptography.RNGCryptoServiceProvider();
		
		for( int i = 0; i < 12; i++ ) {
			account += num[SecureIndex(rng, num.Length)];
			password += num[SecureIndex(rng, num.Length)];
		}
		m_InterfaceLogin.Login(account, password, 0, password );
		
	}
	
	/// <summary>
	/// Uses rejection sampling. For 36 symbols the limit is 256 - 4 = 252, so bytes 252 to 255 are
	/// drawn again and each index gets exactly 7 byte values, with no modulo bias.
	/// </summary>
	int SecureIndex( System.Security.Cryptography.RNGCryptoServiceProvider rng, int count ) {
		byte[] buffer = new byte[1];
		int limit = 256 - (256 % count);
		do {
			rng.GetBytes( buffer );
		} while( buffer[0] >= limit );
		return buffer[0] % count;
	}
	
	public void ClickLogin() {
		m_InterfaceLogin.ChangeLoginPanel( CSLoginPanelType.Login );
	}
	
	public void ClickRegister() {
		m_InterfaceLogin.ChangeLoginPanel( CSLoginPanelType.Register );
	}
}
