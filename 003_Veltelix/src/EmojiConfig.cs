using UnityEngine;

/// <summary>
/// The emoji set a label draws from: the material its glyphs are cut out of.
/// </summary>
public class EmojiConfig : MonoBehaviour
{
	public Material material;
}
