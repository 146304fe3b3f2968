// Stands in for NGUI's UILabel: a text widget; printedSize measures the text as wrapped to the widget's width.
using System.Text.RegularExpressions;
using UnityEngine;

public class UILabel : UIWidget
{
	[SerializeField] string mText = "";
	[SerializeField] int mFontSize = 16;
	[SerializeField] Color mGradientBottom = new Color(0.7f, 0.7f, 0.7f, 1f);
	[SerializeField] Color mEffectColor = Color.black;

	// NGUI's inline markup ([rrggbb] colours, [-], [b], [url=...] ...) takes no room when printed.
	static readonly Regex sMarkup = new Regex(@"\[(?:[0-9a-fA-F]{6}|[0-9a-fA-F]{8}|-|/?[bisuc]|/?sub|/?sup|url=[^\]]*|/url)\]");

	public string text
	{
		get { return mText; }
		set { mText = value ?? ""; }
	}

	public Color gradientBottom
	{
		get { return mGradientBottom; }
		set { mGradientBottom = value; }
	}

	public Color effectColor
	{
		get { return mEffectColor; }
		set { mEffectColor = value; }
	}

	// Size of the printed text in pixels. Glyphs are measured as half the font size wide (full
	// width for CJK and other wide characters) and one font size high; lines wrap at the width.
	public Vector2 printedSize
	{
		get
		{
			string s = sMarkup.Replace(mText ?? "", "");
			if (s.Length == 0) return new Vector2(0f, 0f);
			float maxWidth = mWidth;
			float widest = 0f;
			int lines = 1;
			float lineWidth = 0f;
			for (int i = 0; i < s.Length; ++i)
			{
				char ch = s[i];
				if (ch == '\r') continue;
				if (ch == '\n')
				{
					if (lineWidth > widest) widest = lineWidth;
					lineWidth = 0f;
					++lines;
					continue;
				}
				float w = GlyphWidth(ch);
				if (lineWidth > 0f && lineWidth + w > maxWidth)
				{
					if (lineWidth > widest) widest = lineWidth;
					lineWidth = 0f;
					++lines;
				}
				lineWidth += w;
			}
			if (lineWidth > widest) widest = lineWidth;
			return new Vector2(widest, lines * mFontSize);
		}
	}

	float GlyphWidth(char ch)
	{
		bool wide = ch >= 0x1100 && (ch <= 0x115F || (ch >= 0x2E80 && ch <= 0xA4CF) || (ch >= 0xAC00 && ch <= 0xD7A3) || (ch >= 0xF900 && ch <= 0xFAFF) || (ch >= 0xFE30 && ch <= 0xFE4F) || (ch >= 0xFF00 && ch <= 0xFF60) || (ch >= 0xFFE0 && ch <= 0xFFE6));
		return wide ? mFontSize : mFontSize * 0.5f;
	}
}
