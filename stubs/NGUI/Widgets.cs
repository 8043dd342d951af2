// Stand-in for NGUI (the UI toolkit): widgets. UIRect, UIWidget, UILabel, UISprite (with UIAtlas sprite sizes),
// UITexture, UIProgressBar/UISlider and UIButton hold their values; nothing is drawn. A click or press makes
// UIButtonMessage send its message; a click makes UIButtonActivate set its target's active state.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>Base of widgets and panels: an alpha and the nearest UIRect above it.</summary>
public abstract class UIRect : MonoBehaviour
{
	public abstract float alpha { get; set; }

	/// <summary>The NGUI parent: the nearest UIRect on an ancestor (not Transform.parent).</summary>
	public UIRect parent
	{
		get
		{
			for (Transform t = transform.parent; t != null; t = t.parent)
			{
				UIRect r = t.GetComponent<UIRect>();
				if (r != null) return r;
			}
			return null;
		}
	}
}

public class UIWidget : UIRect
{
	[SerializeField] protected Color mColor = Color.white;
	[SerializeField] protected int mWidth = 100;
	[SerializeField] protected int mHeight = 100;
	[SerializeField] protected int mDepth = 0;

	public Color color { get { return mColor; } set { mColor = value; } }
	public override float alpha { get { return mColor.a; } set { mColor.a = value; } }
	public int depth { get { return mDepth; } set { mDepth = value; } }
	// NGUI keeps widgets at least 2 pixels wide and high.
	public int width { get { return mWidth; } set { mWidth = Math.Max(2, value); } }
	public int height { get { return mHeight; } set { mHeight = Math.Max(2, value); } }

	public void SetDimensions(int w, int h) { width = w; height = h; }

	/// <summary>Sizes the widget to its source's pixel size; a plain widget has none.</summary>
	public virtual void MakePixelPerfect() { }
}

public class UILabel : UIWidget
{
	[SerializeField] protected string mText = "";
	public string text { get { return mText; } set { mText = value ?? ""; } }
}

/// <summary>One sprite of an atlas: its name and pixel size.</summary>
[Serializable]
public class UISpriteData
{
	public string name = "Sprite";
	public int width, height;
}

/// <summary>A sprite sheet: only the list of sprite names and sizes.</summary>
public class UIAtlas : MonoBehaviour
{
	public List<UISpriteData> spriteList = new List<UISpriteData>();

	public UISpriteData GetSprite(string name)
	{
		if (string.IsNullOrEmpty(name)) return null;
		foreach (UISpriteData s in spriteList)
			if (s != null && s.name == name) return s;
		return null;
	}
}

public class UISprite : UIWidget
{
	[SerializeField] protected UIAtlas mAtlas;
	[SerializeField] protected string mSpriteName;
	[SerializeField] protected float mFillAmount = 1f;

	public UIAtlas atlas { get { return mAtlas; } set { mAtlas = value; } }
	public string spriteName { get { return mSpriteName; } set { mSpriteName = value; } }
	public float fillAmount { get { return mFillAmount; } set { mFillAmount = Mathf.Clamp01(value); } }

	/// <summary>Takes the sprite's size from the atlas; keeps the size when the atlas does not list it.</summary>
	public override void MakePixelPerfect()
	{
		UISpriteData sd = mAtlas != null ? mAtlas.GetSprite(mSpriteName) : null;
		if (sd != null && sd.width > 0 && sd.height > 0) SetDimensions(sd.width, sd.height);
	}
}

public class UITexture : UIWidget
{
	[SerializeField] protected Texture mTexture;
	public Texture mainTexture { get { return mTexture; } set { mTexture = value; } }
}

public class UIProgressBar : MonoBehaviour
{
	[SerializeField] protected float mValue = 1f;
	public float value { get { return mValue; } set { mValue = Mathf.Clamp01(value); } }
}

public class UISlider : UIProgressBar { }

/// <summary>A clickable button.</summary>
public class UIButton : MonoBehaviour { }

/// <summary>Sends functionName to target (its own object when unset) when it is clicked, or pressed (trigger OnPress).</summary>
public class UIButtonMessage : MonoBehaviour
{
	public enum Trigger { OnClick, OnPress }

	public GameObject target;
	public string functionName;
	public Trigger trigger = Trigger.OnClick;

	void OnPress(bool isPressed) { if (isPressed && trigger == Trigger.OnPress) Send(); }
	void OnClick() { if (trigger == Trigger.OnClick) Send(); }
	void Send() { (target != null ? target : gameObject).SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver); }
}

/// <summary>A click sets target's active state to state.</summary>
public class UIButtonActivate : MonoBehaviour
{
	public GameObject target;
	public bool state = true;

	void OnClick() { if (target != null) target.SetActive(state); }
}
