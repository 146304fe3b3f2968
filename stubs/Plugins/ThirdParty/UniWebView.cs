// Stands in for the UniWebView plug-in (a web view component): keeps what it is given, loads nothing remote, shows nothing.
using UnityEngine;

/// <summary>
/// A web view. An HTML string "loads" as the page itself, without running its scripts or forms,
/// so nothing is fetched or submitted; OnLoadComplete reports the load on the next frame with the
/// page's address (the base URL, or about:blank without one).
/// </summary>
public class UniWebView : MonoBehaviour
{
	public delegate void LoadCompleteDelegate(UniWebView webView, bool success, string errorMessage);

	public event LoadCompleteDelegate OnLoadComplete;

	/// <summary>Whether the web view's tool bar is shown.</summary>
	public bool toolBarShow = true;

	private string m_html;
	private string m_currentUrl = string.Empty;
	private bool m_loadPending;

	/// <summary>The address of the page loaded.</summary>
	public string currentUrl
	{
		get { return m_currentUrl; }
	}

	public void LoadHTMLString(string htmlString, string baseUrl)
	{
		m_html = htmlString;
		m_currentUrl = string.IsNullOrEmpty(baseUrl) ? "about:blank" : baseUrl;
		m_loadPending = true;
	}

	/// <summary>There is no screen to draw the view on.</summary>
	public void Show()
	{
	}

	/// <summary>Called by the game when it is done with the page: drops the page.</summary>
	public void WebViewDone(string message)
	{
		m_loadPending = false;
		m_html = null;
	}

	private void Update()
	{
		if (!m_loadPending)
		{
			return;
		}
		m_loadPending = false;
		if (OnLoadComplete != null)
		{
			OnLoadComplete(this, m_html != null, m_html != null ? null : "No content.");
		}
	}
}
