/*
 * An AssetsLoader specialised to Unity AudioClip assets, adding no members.
 */
using UnityEngine;

public class SoundsLoader : AssetsLoader<AudioClip>
{
}
