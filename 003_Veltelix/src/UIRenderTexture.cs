using UnityEngine;

/// <summary>
/// Sits on the UI widget that shows a 3D scene's camera picture (the roulette desk); touches on
/// that widget are mapped back into the scene through its transform.
/// </summary>
public class UIRenderTexture : MonoBehaviour
{
}
