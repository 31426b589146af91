// Stand-in for NGUI's widgets (UIWidget, UILabel, UISprite, UITexture): plain, only what the project calls.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;
}

public class UILabel : UIWidget
{
	public string text = "";
}

public class UISprite : UIWidget
{
	// NGUI asks the sprite for its geometry; the plain sprite adds none.
	public virtual void OnFill(BetterList<Vector3> verts, BetterList<Vector2> uvs, BetterList<Color32> cols)
	{
	}
}

public class UITexture : UIWidget
{
	public Texture mainTexture;
}
