/*
 * Holds a name, a parameterless action and a boolean m_use flag.
 */
using UnityEngine;

public class ItemButtonPage {
    public string m_name;
    public System.Action m_event;
    public bool m_use;
}
