// Stand-in for NGUI (the UI asset): sprite, texture and label widgets hold what they would show; nothing is drawn.
using UnityEngine;

/// <summary>A widget showing a named sprite of an atlas.</summary>
public class UISprite : UIWidget
{
	public enum Type
	{
		Simple,
		Sliced,
		Tiled,
		Filled,
		Advanced
	}

	public enum FillDirection
	{
		Horizontal,
		Vertical,
		Radial90,
		Radial180,
		Radial360
	}

	public enum Flip
	{
		Nothing,
		Horizontally,
		Vertically,
		Both
	}

	[SerializeField]
	string mSpriteName;

	public Type type = Type.Simple;
	public FillDirection fillDirection = FillDirection.Radial360;
	public bool invert;
	public Flip flip = Flip.Nothing;

	float mFillAmount = 1f;

	public float fillAmount
	{
		get { return mFillAmount; }
		set { mFillAmount = Mathf.Clamp01(value); }
	}

	public string spriteName
	{
		get { return mSpriteName; }
		set { mSpriteName = value; }
	}
}

/// <summary>A widget showing a texture.</summary>
public class UITexture : UIWidget
{
	[SerializeField]
	Texture mTexture;

	public Rect uvRect = new Rect(0f, 0f, 1f, 1f);

	public override Texture mainTexture
	{
		get { return mTexture; }
		set { mTexture = value; }
	}
}

/// <summary>A widget showing a Unity sprite.</summary>
public class UI2DSprite : UIWidget
{
	[SerializeField]
	Sprite mSprite;

	/// <summary>The sprite shown from the next frame on.</summary>
	public Sprite nextSprite
	{
		get { return mSprite; }
		set { mSprite = value; }
	}
}

/// <summary>NGUI's label (renamed UILabelBase in this project): holds its text.</summary>
public class UILabelBase : UIWidget
{
	public enum Effect
	{
		None,
		Shadow,
		Outline,
		Outline8
	}

	[SerializeField]
	string mText = "";

	public Effect effectStyle = Effect.None;
	public FontStyle fontStyle = FontStyle.Normal;
	public int fontSize = 16;
	public int spacingY;
	/// <summary>0 means no limit.</summary>
	public int maxWidth;

	public float lineHeight
	{
		get { return fontSize + spacingY; }
	}

	/// <summary>The size the text would take: an even advance per character, a line per line break.</summary>
	public Vector2 printedSize
	{
		get
		{
			if (string.IsNullOrEmpty(mText))
			{
				return Vector2.zero;
			}
			string[] lines = mText.Split('\n');
			int longest = 0;
			foreach (string line in lines)
			{
				longest = Mathf.Max(longest, line.Length);
			}
			float w = longest * fontSize * 0.5f;
			if (maxWidth > 0)
			{
				w = Mathf.Min(w, maxWidth);
			}
			return new Vector2(w, lines.Length * lineHeight);
		}
	}

	public string text
	{
		get { return mText; }
		set { mText = value ?? ""; }
	}
}
