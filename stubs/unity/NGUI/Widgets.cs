// Stand-in for NGUI's widgets (the NGUI plug-in is not part of this project): UIRect, UIWidget, UISprite,
// UILabel, UITexture, UIAtlas, UIFont, UIButton. Nothing is drawn; widgets hold what the game sets.
// A label whose overflow is ResizeFreely/ResizeHeight sizes itself from its text, counting an ASCII
// character as half the font size wide, any other as the font size, and a line as the font size high.
// An atlas answers GetSprite for any name with a blank 0x0 placeholder (the art is not part of the project).
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class UIRect : MonoBehaviour {
	public abstract float alpha { get; set; }
}

public class UIWidget : UIRect {
	public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

	public Color color = Color.white;
	public Pivot pivot = Pivot.Center;
	public int depth;
	public int width = 100;
	public int height = 100;

	public override float alpha {
		get { return color.a; }
		set { color.a = value; }
	}

	public void SetDimensions(int w, int h) {
		width = w;
		height = h;
	}

	/// <summary>Places the widget's rectangle at (x, y) (its bottom-left) with the given size.</summary>
	public void SetRect(float x, float y, float w, float h) {
		Vector2 po = PivotOffset(pivot);
		Vector3 pos = transform.localPosition;
		pos.x = (float)Math.Floor(x + w * po.x + 0.5f);
		pos.y = (float)Math.Floor(y + h * po.y + 0.5f);
		transform.localPosition = pos;
		width = (int)Math.Floor(w + 0.5f);
		height = (int)Math.Floor(h + 0.5f);
	}

	/// <summary>Where the pivot sits in the rectangle: (0,0) bottom-left, (1,1) top-right.</summary>
	public static Vector2 PivotOffset(Pivot p) {
		int i = (int)p;
		return new Vector2(i % 3 * 0.5f, 1f - i / 3 * 0.5f);
	}
}

public class UIBasicSprite : UIWidget {
	public enum Type { Simple, Sliced, Tiled, Filled, Advanced }
	public enum FillDirection { Horizontal, Vertical, Radial90, Radial180, Radial360 }
	public enum Flip { Nothing, Horizontally, Vertically, Both }

	public Type type = Type.Simple;
	public FillDirection fillDirection = FillDirection.Radial360;
	public Flip flip = Flip.Nothing;
	public bool invert;
	[SerializeField] float mFillAmount = 1f;

	public float fillAmount {
		get { return mFillAmount; }
		set { mFillAmount = value < 0f ? 0f : value > 1f ? 1f : value; }
	}
}

public class UISprite : UIBasicSprite {
	public UIAtlas atlas;
	public string spriteName;

	/// <summary>As NGUI sizes the widget to its sprite; every sprite is a blank 0x0 placeholder, which NGUI leaves as it is.</summary>
	public void MakePixelPerfect() {
	}
}

public class UISpriteData {
	public string name;
	public int width;
	public int height;
}

public class UIAtlas : MonoBehaviour {
	public UISpriteData GetSprite(string name) {
		return new UISpriteData { name = name };
	}
}

public class UITexture : UIBasicSprite {
	public Texture mainTexture;
}

public class UIFont : MonoBehaviour {
}

public class UILabel : UIWidget {
	public enum Effect { None, Shadow, Outline, Outline8 }
	public enum Overflow { ShrinkContent, ClampContent, ResizeFreely, ResizeHeight }

	public UIFont bitmapFont;
	public Effect effectStyle = Effect.None;
	public Color effectColor = Color.black;
	public int fontSize = 16;
	[SerializeField] Overflow mOverflow = Overflow.ShrinkContent;
	[SerializeField] string mText = "";

	public string text {
		get { return mText; }
		set { mText = value ?? ""; Fit(); }
	}

	public Overflow overflowMethod {
		get { return mOverflow; }
		set { mOverflow = value; Fit(); }
	}

	void Fit() {
		if (mOverflow != Overflow.ResizeFreely && mOverflow != Overflow.ResizeHeight) {
			return;
		}
		int lines = 0;
		float widest = 0f;
		foreach (string line in mText.Split('\n')) {
			float w = 0f;
			foreach (char c in line) {
				w += c < 0x80 ? fontSize * 0.5f : fontSize;
			}
			lines += mOverflow == Overflow.ResizeHeight && width > 0 ? Math.Max(1, (int)Math.Ceiling(w / width)) : 1;
			widest = Math.Max(widest, w);
		}
		if (mOverflow == Overflow.ResizeFreely) {
			width = Math.Max(2, (int)Math.Ceiling(widest));
		}
		height = Math.Max(2, lines * fontSize);
	}
}

public class UIButton : MonoBehaviour {
	/// <summary>As NGUI: switches the button's collider (the component itself when it has none).</summary>
	public bool isEnabled {
		get {
			Collider col = GetComponent<Collider>();
			return enabled && (col == null || col.enabled);
		}
		set {
			Collider col = GetComponent<Collider>();
			if (col != null) {
				col.enabled = value;
			} else {
				enabled = value;
			}
		}
	}
}
