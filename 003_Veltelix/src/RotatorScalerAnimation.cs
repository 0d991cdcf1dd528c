/*
 * Spins a transform at a constant rate on top of a base rotation, and pulses its scale between
 * MaxScale and MinScale on a cosine cycle lasting ScalePeriod seconds. Each time it is enabled it
 * restarts from MaxScale with zero extra rotation.
 */
using UnityEngine;

public class RotatorScalerAnimation : MonoBehaviour 
{
	public Vector3 DefaultRotation = Vector3.zero;
	public Vector3 RotationSpeed = Vector3.zero;
	public float ScalePeriod;
	public float MaxScale;
	public float MinScale;

	private float _scaleTime;
	private float _scaleDelta;
	private float _defscale;
	
	private Vector3 _currentRotation = Vector3.zero;
	
	void OnEnable ()
	{
		_scaleDelta = (MaxScale - MinScale) * 0.5f;
		_defscale = MinScale + _scaleDelta;
		_scaleTime = 0;
		_currentRotation = Vector3.zero;
		transform.localScale = Vector3.one * MaxScale;
		transform.localRotation = Quaternion.Euler (DefaultRotation);
	}

	void Update ()
	{
		_currentRotation += RotationSpeed*Time.deltaTime;
	
		// Each axis is wrapped into -180..180 by one step per frame, which keeps the accumulated
		// angle small.
		if (_currentRotation.x > 180)
		{
			_currentRotation.x -= 360;
		}
		else if (_currentRotation.x < -180)
		{
			_currentRotation.x += 360;
		}
			
		if (_currentRotation.y > 180)
		{
			_currentRotation.y -= 360;
		}
		else if (_currentRotation.y < -180)
		{
			_currentRotation.y += 360;
		}

		if (_currentRotation.z > 180)
		{
			_currentRotation.z -= 360;
		}
		else if (_currentRotation.z < -180)
		{
			_currentRotation.z += 360;
		}	

		_scaleTime += Time.deltaTime;
		if (_scaleTime > ScalePeriod)
		{
			_scaleTime -= ScalePeriod;
		}

		transform.localRotation = Quaternion.Euler (_currentRotation + DefaultRotation);
		// With MinScale 0.8 and MaxScale 1.2, the delta is 0.2 around a centre of 1.0, so scale is
		// 1.2 at time 0 and 0.8 half a period later.
		transform.localScale = Vector3.one * (_defscale + Mathf.Cos (Mathf.PI*2*(_scaleTime/ScalePeriod))*_scaleDelta);
	}
}
