using UnityEngine;

/// <summary>
/// Attaching this script to a camera makes it orthographic and keeps its size matched to the screen height every Update.
/// </summary>

[ExecuteInEditMode]
[RequireComponent(typeof(Camera))]
[AddComponentMenu("NGUI/UI/Orthographic Camera")]
public class UIOrthoCamera : MonoBehaviour
{
	Camera mCam;
	Transform mTrans;

	void Start ()
	{
		mCam = GetComponent<Camera>();
		mTrans = transform;
		mCam.orthographic = true;
	}

	void Update ()
	{
        float height = (mCam.rect.yMin * Screen.height);
        float top = (mCam.rect.yMax * Screen.height);
		// Half the viewport's pixel height times world scale, e.g. a full-screen rect at 1080
		// pixels and scale 1 gives 540.
		float newOrtho = (top - height) * 0.5f * mTrans.lossyScale.y;
        // Assigns only on a real change, avoiding per-frame rewrites.
        if (!Mathf.Approximately(mCam.orthographicSize, newOrtho))
			mCam.orthographicSize = newOrtho;
	}
}
