/*
 * Stretches a UIWidget to span its children, anchoring its top to the first child and its bottom
 * to the last. The anchors are recomputed only when the child count changes.
 */
using UnityEngine;
using UnityEngine.UI;

public class WidgetSizeFitterByChildren : MonoBehaviour
{
  private Transform _transform;
  private UIWidget _widget;
  private int _childCount;

  private void Awake()
  {
    _transform = transform;
    _widget = GetComponent<UIWidget>();
    // The widget is first anchored to its own game object with zero offsets. Later, LateUpdate
    // moves the top and bottom targets to the children.
    _widget.SetAnchor( gameObject, 0, 0, 0, 0 );
  }

  void LateUpdate()
  {
    // Only a change in the child count is detected. Reordering children while the count stays the
    // same does not re-anchor the widget.
    if( _transform.childCount != _childCount )
    {
      _childCount = _transform.childCount;
      // With no children, the new count is stored and the previous anchor targets are left in
      // place.
      if( _childCount == 0) return;

      var start = _transform.GetChild( 0 );
      var end   = _transform.GetChild( _childCount - 1 );

      _widget.topAnchor.target    = start;
      _widget.bottomAnchor.target = end;
      
      _widget.ResetAnchors();
      _widget.UpdateAnchors();
    }
  }
}
