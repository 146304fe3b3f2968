// Stands in for NGUI's UISprite: a widget showing one named sprite of an atlas.
using UnityEngine;

public class UISprite : UIBasicSprite
{
	[SerializeField] UIAtlas mAtlas;
	[SerializeField] string mSpriteName;

	public UIAtlas atlas
	{
		get { return mAtlas; }
		set { mAtlas = value; }
	}

	public string spriteName
	{
		get { return mSpriteName; }
		set { mSpriteName = value; }
	}

	// The atlas entry of the current sprite name, or null when the atlas lacks it.
	public UISpriteData GetAtlasSprite()
	{
		return (mAtlas != null) ? mAtlas.GetSprite(mSpriteName) : null;
	}

	// Takes the sprite's native size from the atlas.
	public override void MakePixelPerfect()
	{
		base.MakePixelPerfect();
		UISpriteData sp = GetAtlasSprite();
		if (sp == null) return;
		width = sp.width;
		height = sp.height;
	}
}
