/*
 * Destroys its own GameObject as soon as Start runs.
 */
using UnityEngine;

public class FpsCounter : MonoBehaviour
{
    private void Start()
    {
        DestroyImmediate(gameObject);
    }
}
