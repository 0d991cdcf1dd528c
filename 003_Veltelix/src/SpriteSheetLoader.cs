/*
 * An AssetsLoader specialised to arrays of Unity Sprites, adding no members.
 */
using UnityEngine;

public class SpriteSheetLoader : AssetsLoader<Sprite[]>
{
}
