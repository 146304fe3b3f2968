// Stands in for NGUI's inventory example InvDatabase: the loaded item databases and lookup of a template by id (database id << 16 | item id16).
using System.Collections.Generic;
using UnityEngine;

public class InvDatabase : MonoBehaviour
{
	static readonly List<InvDatabase> sDatabases = new List<InvDatabase>();

	[SerializeField] int databaseID = 0;

	public List<InvBaseItem> items = new List<InvBaseItem>();

	// All enabled databases.
	public static InvDatabase[] list
	{
		get { return sDatabases.ToArray(); }
	}

	protected void OnEnable()
	{
		if (!sDatabases.Contains(this)) sDatabases.Add(this);
	}

	protected void OnDisable()
	{
		sDatabases.Remove(this);
	}

	public static InvBaseItem FindByID(int id32)
	{
		int dbID = (id32 >> 16);
		int itemID = (id32 & 0xFFFF);
		for (int i = 0; i < sDatabases.Count; ++i)
		{
			InvDatabase db = sDatabases[i];
			if (db == null || db.databaseID != dbID) continue;
			for (int b = 0; b < db.items.Count; ++b)
			{
				InvBaseItem item = db.items[b];
				if (item != null && item.id16 == itemID) return item;
			}
		}
		return null;
	}
}
