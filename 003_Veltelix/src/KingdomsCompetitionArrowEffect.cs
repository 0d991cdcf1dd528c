/*
 * Draws an arrow between two world points by placing head and tail transforms, pointing the object
 * along the direction and stretching a line renderer between two inner anchors. When the line
 * would point backwards or fall below LineLengthThreshold, the object's uniform scale shrinks in
 * steps of 0.05, and if it reaches zero the original scale is restored.
 */
using UnityEngine;

public class KingdomsCompetitionArrowEffect : MonoBehaviour {

    private Vector3 _startPoint;
    private Vector3 _endPoint;
    /// <summary>
    /// The -10 sentinel means the original scale has not been captured yet; the first UpdateState
    /// stores localScale.x here.
    /// </summary>
    private float _scale = -10;

	public Transform begin;
	public Transform lineBegin;
	public Transform end;
	public Transform lineEnd;
	public Renderer lineRenderer;

    public float LineLengthThreshold = -1;

	public bool SetArrow(Vector3 startPoint, Vector3 endPoint){
        _startPoint = startPoint;
        _endPoint = endPoint;
        return UpdateState();
	}

    protected bool UpdateState()
    {
        // Equal points or any unassigned reference leave the arrow unchanged and return false.
        if (_startPoint == _endPoint)
            return false;
        if (begin == null || lineBegin == null || end == null || lineEnd == null || lineRenderer == null)
        {
            return false;
        }

        if (_scale < -5)
            _scale = transform.localScale.x;

        var dir = (_endPoint - _startPoint).normalized;
        transform.up = -dir;

        begin.transform.position = _startPoint;
        end.transform.position = _endPoint;
        var scale = lineRenderer.transform.localScale;
        float length;
        float currentScale;
        while (true)
        {
            var delta = lineEnd.transform.position - lineBegin.transform.position;
            currentScale = transform.localScale.x;
            length = delta.magnitude / 20;
            // Divides by the shrink factor so the length stays in unscaled units: a distance of 10
            // at scale 0.5 with original scale 1 gives 10 / 20 * 2 = 1.
            length *= _scale / currentScale;

            if (Vector3.Dot(dir, delta) < 0 || LineLengthThreshold > 0 && length < LineLengthThreshold)
            {
                currentScale -= 0.05f;
                bool reached = currentScale <= 0;
                if (reached)
                    currentScale = _scale;
                transform.localScale = new Vector3(currentScale, currentScale, currentScale);
                begin.transform.position = _startPoint;
                end.transform.position = _endPoint;
                if (!reached)
                    continue;
            }
            length = delta.magnitude / 20;
            length *= _scale / currentScale;
            break;
        }
		lineRenderer.transform.position = (lineEnd.transform.position + lineBegin.transform.position) / 2;
		lineRenderer.transform.localScale = new Vector3(scale.x, length, scale.z);
        return true;
    }
}
