/*
 * Texture2D assets through the shared AssetsLoader; it adds no members.
 */
using UnityEngine;

public class TexturesLoader : AssetsLoader<Texture2D>
{
}
