/*
 * Loads the shared UI prefabs in a chain. InitPanel stores a callback and starts an asynchronous
 * load whose completion starts the next, so the six prefabs always load in a fixed order. The last
 * step runs the callback once. The first four prefabs go under this object and the last two under
 * its parent. s_Color is the colour tag that localization substitutes for [c].
 */
using System;
using UnityEngine;

public class CSMessage : MonoBehaviour
{
	public static CSMessage s_instance;

	private Action m_Callback;

	public static string s_Color = "[FFC800]";

	private void Awake()
	{
		// Singleton set on Awake; a later instance replaces the earlier one.
		CSMessage.s_instance = this;
	}

	public void InitPanel(Action Callback)
	{
		this.m_Callback = Callback;
		CSLoadingGameObject.LoadPrefabAndInstanceByAsync("BattlePanel", "NotAsserBoundlePanels", false, new Action<GameObject>(this.Load_UIsManager_Mask), base.gameObject);
	}

	private void Load_UIsManager_Mask(GameObject GO)
	{
		CSLoadingGameObject.LoadPrefabAndInstanceByAsync("UIsManager_Mask", "NotAsserBoundlePanels", false, new Action<GameObject>(this.Load_InterfaceLoading), base.gameObject);
	}

	private void Load_InterfaceLoading(GameObject GO)
	{
		CSLoadingGameObject.LoadPrefabAndInstanceByAsync("InterfaceLoading", "NotAsserBoundlePanels", false, new Action<GameObject>(this.Load_MessagePanel), base.gameObject);
	}

	private void Load_MessagePanel(GameObject GO)
	{
		CSLoadingGameObject.LoadPrefabAndInstanceByAsync("MessagePanel", "NotAsserBoundlePanels", false, new Action<GameObject>(this.Load_FavoriteManager), base.gameObject);
	}

	private void Load_FavoriteManager(GameObject GO)
	{
		// This load and the next attach to the parent object, so the parent must exist.
		CSLoadingGameObject.LoadPrefabAndInstanceByAsync("FavoriteManager", "NotAsserBoundlePanels", false, new Action<GameObject>(this.Load_GestureManager), base.transform.parent.gameObject);
	}

	private void Load_GestureManager(GameObject GO)
	{
		CSLoadingGameObject.LoadPrefabAndInstanceByAsync("GestureManager", "NotAsserBoundlePanels", false, new Action<GameObject>(this.InitPanelFinish), base.transform.parent.gameObject);
	}

	private void InitPanelFinish(GameObject GO)
	{
		if (this.m_Callback != null)
		{
			this.m_Callback();
			// Cleared so a stored callback runs at most once per InitPanel.
			this.m_Callback = null;
		}
	}

	public void InitOtherPanel()
	{
		CSLoadingGameObject.LoadPrefabAndInstanceByAsync("InterfaceMessage", "Prefab/UIs", true, null, base.gameObject);
	}
}
