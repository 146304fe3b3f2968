/*
 * Opens an embedded web view sized to the m_BG sprite less a margin and centred on screen, closing
 * any earlier view first so only one is held at a time.
 */
using UnityEngine;

public class CSWebView : MonoBehaviour {

	private CSEmbedWebView m_embedWebView;

	[SerializeField]
	private UISprite m_BG;

	private bool m_IsShow = false;
	private string m_URL;

	#region MonoBehaviour

	#endregion

	#region Main

	public void Show( string URL )
	{
		m_IsShow = true;
		m_URL = URL;
		Debug.Log( "Open URL " + m_URL );

		UIRoot uiRoot = CSSceneManager.s_instance.m_UIRoot;
		// UI sizes are divided by pixelSizeAdjustment to get screen pixels; with a 1000-wide
		// sprite, adjustment 1 and a 1200 screen width, the view is 950 wide with 125 margin on
		// each side.
		int ScreenMarginLeft = (int)((Screen.width - (m_BG.width - 50) / uiRoot.pixelSizeAdjustment) / 2);
		int ScreenMarginTop = (int)((Screen.height - (m_BG.height - 70) / uiRoot.pixelSizeAdjustment) / 2);
		int Width = (int)((m_BG.width  - 50) / uiRoot.pixelSizeAdjustment);
		int Height = (int)((m_BG.height - 70) / uiRoot.pixelSizeAdjustment);

		int Left = ScreenMarginLeft;
		int Top = ScreenMarginTop;
		int Right = Screen.width - (ScreenMarginLeft + Width);
		int Bottom = Screen.height - (ScreenMarginTop + Height);

		if (m_embedWebView != null) m_embedWebView.Close();
		m_embedWebView = CSEmbedWebView.Open( m_URL, Left, Top, Right, Bottom, null, null );
	}

	public void Close()
	{
		if( m_IsShow == false )
			return;
		m_IsShow = false;

		if (m_embedWebView != null)
		{
			m_embedWebView.Close();
			m_embedWebView = null;
		}
	}

	#endregion
}
