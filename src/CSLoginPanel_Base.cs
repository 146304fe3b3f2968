/*
 * Base for login panels, holding the owning login interface, the panel type and an overridable
 * Show.
 */
using UnityEngine;

public class CSLoginPanel_Base : MonoBehaviour {

	public CSInterfaceLogin m_InterfaceLogin;
	public CSLoginPanelType m_Type;
	
	public virtual void Show() {
	}
}
