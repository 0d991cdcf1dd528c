/*
 * Holds the native size of the effect prefab, which NguiImageEffectBinding divides the image size
 * by.
 */
using UnityEngine;

public class NguiImageEffectSize : MonoBehaviour
{
    public int EffectWidth = 1;
    public int EffectHeight = 1;
}
