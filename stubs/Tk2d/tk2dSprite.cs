// Stand-in for 2D Toolkit's tk2dSprite: a sprite that keeps the name it was set to, its colour and its renderer.
using UnityEngine;

public class tk2dSpriteDefinition
{
	public string name;
}

[RequireComponent(typeof(MeshRenderer))]
public class tk2dSprite : MonoBehaviour
{
	public string spriteName = "";
	public Color color = Color.white;

	public void SetSprite(string name) { spriteName = name; }
	/// <summary>
	/// A new definition holding only the name, unlike 2D Toolkit, which returns the sprite's
	/// definition from its collection.
	/// </summary>
	public tk2dSpriteDefinition GetCurrentSpriteDef() { return new tk2dSpriteDefinition { name = spriteName }; }
}
