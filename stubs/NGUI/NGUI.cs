// Stand-in for NGUI (UIWidget, UISprite, UILabel, UI2DSprite, UICamera): widgets that keep what they are set to.
// No atlas and no drawing: a sprite is its name.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public enum AspectRatioSource { Free, BasedOnWidth, BasedOnHeight }

	public Color color = Color.white;
	public int width = 100;
	public int height = 100;
	public AspectRatioSource keepAspectRatio;
	public Vector2 localSize { get { return new Vector2(width, height); } }
	public virtual void MakePixelPerfect() { }
}

public class UISpriteData
{
	public string name;
}

public class UISprite : UIWidget
{
	public string spriteName = "";
	public UISpriteData GetAtlasSprite() { return new UISpriteData { name = spriteName }; }
}

public class UILabel : UIWidget
{
	public string text = "";
}

public class UI2DSprite : UIWidget { }

public class UICamera : MonoBehaviour { }
