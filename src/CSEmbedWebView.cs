using System;
using UnityEngine;

/// <summary>
/// A web page view laid over the screen, inset by the given pixel margins from each edge. Open
/// creates it on its own object and Close removes it. Without a native web view on the device the
/// page itself is not drawn; the view still keeps its address and area while open.
/// </summary>
public class CSEmbedWebView : MonoBehaviour
{
	public string m_URL;
	public int m_Left;
	public int m_Top;
	public int m_Right;
	public int m_Bottom;

	private Action<CSEmbedWebView> m_OnClosed;

	public static CSEmbedWebView Open(string URL, int Left, int Top, int Right, int Bottom, Action<CSEmbedWebView> OnOpened, Action<CSEmbedWebView> OnClosed)
	{
		GameObject go = new GameObject("CSEmbedWebView");
		CSEmbedWebView view = go.AddComponent<CSEmbedWebView>();
		view.m_URL = URL;
		view.m_Left = Left;
		view.m_Top = Top;
		view.m_Right = Right;
		view.m_Bottom = Bottom;
		view.m_OnClosed = OnClosed;

		if (OnOpened != null)
		{
			OnOpened(view);
		}
		return view;
	}

	public void Close()
	{
		Action<CSEmbedWebView> onClosed = m_OnClosed;
		m_OnClosed = null;
		Destroy(gameObject);

		if (onClosed != null)
		{
			onClosed(this);
		}
	}
}
