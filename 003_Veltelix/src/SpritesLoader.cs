/*
 * An AssetsLoader specialised to single Unity Sprite assets, adding no members.
 */
using UnityEngine;

public class SpritesLoader : AssetsLoader<Sprite>
{
}
