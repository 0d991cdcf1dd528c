/*
 * Sizes a UITexture to the fraction given by an AnimatedProgressBar's value and narrows its UV
 * width to match, so the texture is cropped rather than stretched. Outside the editor it skips
 * frames where the value has not changed.
 */
using UnityEngine;

[ExecuteInEditMode]
public class EnergyFillTextureFromSource : MonoBehaviour {

    public UITexture Target;
    public AnimatedProgressBar Progress;
    public int BaseWidth;
    public float BaseU;

    private float _lastValue = -1f;

    void Update () {
        if (Target == null || Progress == null)
            return;

        if (!Application.isEditor && Mathf.Approximately(_lastValue, Progress.value))
            return;

        _lastValue = Progress.value;
        Target.width = Mathf.RoundToInt(_lastValue * BaseWidth);

        Rect uv = Target.uvRect;
        // Example: BaseWidth 200, BaseU 1 and value 0.5 give width 100 and UV width 0.5. The UV
        // width uses the rounded pixel width, which keeps the UVs in step with the pixels.
        uv.width = Target.width * BaseU / BaseWidth;
        Target.uvRect = uv;
    }
}
