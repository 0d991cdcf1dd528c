/*
 * Moves a shadow object under a skinned mesh renderer's bounds centre, flattened onto its parent's
 * local plane. Updates are throttled with a jittered interval, and the scale is reset after Init
 * or after the object is disabled.
 */
using UnityEngine;

public class ShadowHelper : MonoBehaviour
{
  public SkinnedMeshRenderer _targetRenderer;

  private Matrix4x4 _transformMatrix = Matrix4x4.identity;
  private float _updateTime;
  private bool _updateScale;

  public void Init( SkinnedMeshRenderer target )
  {
    _targetRenderer = target;
    // The parent's world-to-local matrix is captured only here. If the parent moves later, the
    // matrix is not refreshed.
    _transformMatrix = transform.parent.worldToLocalMatrix;
    _updateScale = true;
  }

  void OnDisable()
  {
    _updateScale = true;
  }

  private void Update()
  {
    // Skips the update when there is no target, when it is too early, or when the target is not
    // visible on screen.
    if( null == _targetRenderer || _updateTime > Time.time || !_targetRenderer.isVisible )
      return;

    var bounds = _targetRenderer.bounds;
    var center = _transformMatrix.MultiplyPoint3x4( bounds.center );
    // The z value is dropped so the shadow stays on the parent's local plane.
    center.z   = 0;

    transform.localPosition = center;
    if( _updateScale )
    {
      // The scale is three times the bounds extents, and it is applied once after each Init or
      // OnDisable.
      transform.localScale = bounds.extents * 3f;
      _updateScale       = false;
    }
    // The next update happens 35 to 55 ms later. The random part keeps many shadows from all
    // updating on the same frame.
    _updateTime = Time.time + 0.035f + Random.value * 0.02f;
  }
}
