/*
 * Single web news panel: a new instance closes the previous one, and an empty s_WebUrl closes the
 * panel at once. Every Close destroys the panel and then goes on to the game server login.
 */
using UnityEngine;

public class CSLoginPanel_News : MonoBehaviour {

	public static CSLoginPanel_News s_instance;

	public static string s_WebUrl;

	[SerializeField] CSWebView m_WebView;

	// Use this for initialization
	void Awake () {
		if( s_instance != null ) {
			s_instance.Close();
		}
		s_instance = this;
	}
	
	void OnDestroy() {
		s_instance = null;
		m_WebView.Close();
	}

	void Start () {
		if( string.IsNullOrEmpty( s_WebUrl ) ) {	
			Close();
		}
		else {
			gameObject.SetActive( true );
			m_WebView.Show( s_WebUrl );
		}
	}

	public void Close() {
		m_WebView.Close();
		Destroy( gameObject );
		CSUIsManager.s_SetChildList( gameObject, false );

		s_instance = null;
		if( CSInterfaceLogin.s_instance != null ) {
			CSInterfaceLogin.s_instance.LoginGmaeServer();
		}
	}
}
