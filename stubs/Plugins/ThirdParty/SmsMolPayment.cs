// Stands in for the SMS/MOL payment kit (SendSMS, checkProfile): it answers unpaid and sends nothing.
using UnityEngine;

/// <summary>
/// Sends a premium SMS on a phone. There is no phone here: nothing is sent, so no payment is ever
/// made; the caller's later payment check finds none.
/// </summary>
public class SendSMS
{
	private string m_message;
	private string m_serviceNumber;

	public void Send(string message, string serviceNumber)
	{
		m_message = message;
		m_serviceNumber = serviceNumber;
		Debug.Log("SendSMS: no phone on this machine, the SMS to " + m_serviceNumber + " is not sent: " + m_message);
	}
}

/// <summary>
/// Refreshes the signed-in member's profile from the payment kit's server. That server is not
/// reachable from here: nothing is asked and no profile data changes.
/// </summary>
public class checkProfile : MonoBehaviour
{
	private int m_requestCount;

	public void clickMemberProfile()
	{
		m_requestCount++;
		Debug.Log("checkProfile: the member profile service is not reachable from this machine (request " + m_requestCount + ").");
	}
}
