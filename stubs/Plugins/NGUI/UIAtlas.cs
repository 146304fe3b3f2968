// Stands in for NGUI's UIAtlas and UISpriteData: an atlas is a named list of sprites with their pixel sizes.
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class UISpriteData
{
	public string name;
	public int width;
	public int height;
}

public class UIAtlas : MonoBehaviour
{
	// The atlas's sprites, as the atlas asset holds them.
	[SerializeField] List<UISpriteData> mSprites = new List<UISpriteData>();

	public UISpriteData GetSprite(string name)
	{
		if (string.IsNullOrEmpty(name)) return null;
		for (int i = 0; i < mSprites.Count; ++i)
		{
			if (mSprites[i] != null && mSprites[i].name == name) return mSprites[i];
		}
		return null;
	}
}
