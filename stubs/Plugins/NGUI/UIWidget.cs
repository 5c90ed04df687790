// Stand-in of the NGUI UI toolkit: the widget base and the widgets that hold what they show (label text, sprite name, texture).
using UnityEngine;

/// <summary>Base of the drawn widgets: holds the colour; alpha is the colour's alpha.</summary>
public class UIWidget : MonoBehaviour
{
	[SerializeField] Color mColor = Color.white;

	public Color color
	{
		get { return mColor; }
		set { mColor = value; }
	}

	public float alpha
	{
		get { return mColor.a; }
		set { Color c = mColor; c.a = value; mColor = c; }
	}
}

/// <summary>A text widget.</summary>
public class UILabel : UIWidget
{
	[SerializeField] string mText = "";

	public string text
	{
		get { return mText; }
		set { mText = value ?? ""; }
	}
}

/// <summary>A sprite widget: shows the atlas sprite of that name.</summary>
public class UISprite : UIWidget
{
	[SerializeField] string mSpriteName = "";

	public string spriteName
	{
		get { return mSpriteName; }
		set { mSpriteName = value; }
	}
}

/// <summary>A widget that shows a whole texture.</summary>
public class UITexture : UIWidget
{
	[SerializeField] Texture mTexture;

	public Texture mainTexture
	{
		get { return mTexture; }
		set { mTexture = value; }
	}

	/// <summary>As NGUI: the local scale becomes the texture's size in pixels (z 1).</summary>
	public void MakePixelPerfect()
	{
		if (mTexture != null)
		{
			transform.localScale = new Vector3(mTexture.width, mTexture.height, 1f);
		}
	}
}
