// Stands in for NGUI's UITexture: a widget drawing a whole texture (or a UV part of it) with an optional material.
using UnityEngine;

public class UITexture : UIBasicSprite
{
	[SerializeField] Texture mTexture;
	[SerializeField] Material mMat;
	[SerializeField] Rect mRect = new Rect(0f, 0f, 1f, 1f);
	[SerializeField] Vector4 mBorder = new Vector4(0f, 0f, 0f, 0f);

	public Texture mainTexture
	{
		get { return mTexture; }
		set { mTexture = value; }
	}

	public Material material
	{
		get { return mMat; }
		set { mMat = value; }
	}

	public Rect uvRect
	{
		get { return mRect; }
		set { mRect = value; }
	}

	public Vector4 border
	{
		get { return mBorder; }
		set { mBorder = value; }
	}

	// Takes the texture's pixel size times the UV part shown.
	public override void MakePixelPerfect()
	{
		base.MakePixelPerfect();
		if (mTexture == null) return;
		width = (int)System.Math.Round(mTexture.width * mRect.width);
		height = (int)System.Math.Round(mTexture.height * mRect.height);
	}
}
