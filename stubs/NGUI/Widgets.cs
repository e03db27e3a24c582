// Stand-in for the NGUI UI library: widgets (labels, sprites, textures) and panels, holding only
// the values that the game's scripts set and read. Nothing is drawn.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color = new Color(1f, 1f, 1f, 1f);

	public float alpha
	{
		get { return color.a; }
		set { color = new Color(color.r, color.g, color.b, value); }
	}
}

public class UILabel : UIWidget
{
	public string text = string.Empty;
}

public class UISprite : UIWidget
{
	public string spriteName;
	public float fillAmount = 1f;

	// Sizes the widget to its sprite's pixels; there are no atlases or sizes here.
	public void MakePixelPerfect()
	{
	}
}

public class UITexture : UIWidget
{
	public Texture mainTexture;
}

public class UIPanel : MonoBehaviour
{
	public int depth;
	// Clip rectangle: x, y centre, z, w size; the content is moved inside it by clipOffset.
	public Vector4 baseClipRegion;
	public Vector2 clipOffset;

	public Vector4 finalClipRegion
	{
		get { return new Vector4(baseClipRegion.x + clipOffset.x, baseClipRegion.y + clipOffset.y, baseClipRegion.z, baseClipRegion.w); }
	}
}
