/*
 * Specializes the generic AssetsLoader base to TextAsset, adding no members of its own.
 */
using UnityEngine;

public class ConfigsLoader : AssetsLoader<TextAsset>
{
}
