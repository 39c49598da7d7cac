// Stand-in for 2D Toolkit (tk2d): text meshes and sprites without rendering.
using UnityEngine;

public class tk2dTextMesh : Component
{
	public string text;
}

public class tk2dSprite : Component
{
	public string spriteName { get; private set; }

	public void SetSprite(string name)
	{
		spriteName = name;
	}
}

/// <summary>
/// A blank bar of a fixed default size.
/// </summary>
public class tk2dSlicedSprite : Component
{
	public Vector2 dimensions = new Vector2(100, 20);
}
