using UnityEngine;

/// <summary>
/// A component an animation drives through its public fields; each frame it applies them to the
/// object, scaled by the factor of the content it animates.
/// </summary>
public abstract class BaseAnimationProxy : MonoBehaviour
{
	protected Vector3 _scaleFactor = Vector3.one;

	public void SetupScaleFactor(Vector3 scaleFactor)
	{
		_scaleFactor = scaleFactor;
		ApplyValue();
	}

	protected virtual void LateUpdate()
	{
		ApplyValue();
	}

	protected abstract void ApplyValue();
}
