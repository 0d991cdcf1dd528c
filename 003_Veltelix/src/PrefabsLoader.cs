/*
 * An AssetsLoader specialised for GameObject assets, adding no members.
 */
using UnityEngine;

public class PrefabsLoader : AssetsLoader<GameObject>
{
}
