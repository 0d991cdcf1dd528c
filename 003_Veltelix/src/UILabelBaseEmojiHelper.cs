/*
 * Widget that renders with the emoji set's material and copies the vertices, UVs and colors held
 * in Geometry into the fill buffers, clearing them on disable.
 */
using global::System;
using global::UnityEngine;

public class UILabelBaseEmojiHelper : UIWidget
{
	public EmojiConfig EmojiSet;

	public UIGeometry Geometry = new UIGeometry();

	public override Material material
	{
		get
		{
			// With no emoji set there is no material to draw with.
			if (EmojiSet != null)
				return EmojiSet.material;
			return null;
		}
	}

	protected override void OnDisable()
	{
		base.OnDisable();
		Geometry.Clear();
	}

	public override void OnFill(BetterList<Vector3> verts, BetterList<Vector2> uvs, BetterList<Color32> cols)
	{
		// Empty geometry, for example after OnDisable cleared it, adds nothing.
		if (Geometry.verts.size == 0)
			return;

		verts.AddRange(Geometry.verts);
		uvs.AddRange(Geometry.uvs);
		cols.AddRange(Geometry.cols);
	}
}
