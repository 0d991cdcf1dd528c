/*
 * Remembers the shared mesh from a MeshFilter, or failing that a SkinnedMeshRenderer, and unloads
 * that mesh asset through Resources.UnloadAsset whenever the component is disabled.
 */
using UnityEngine;
public class MeshUnloader : MonoBehaviour
{
    private Mesh _mesh;

    private void Awake()
    {
        MeshFilter mf = GetComponent<MeshFilter>();
        if (mf)
        {
            _mesh = mf.sharedMesh;
        }
        else
        {
            SkinnedMeshRenderer smr = GetComponent<SkinnedMeshRenderer>();
            if (smr)
            {
                _mesh = smr.sharedMesh;
            }
        }
    }

    private void OnDisable()
    {
        if (!_mesh)
            return;

        Resources.UnloadAsset(_mesh);
    }
}
