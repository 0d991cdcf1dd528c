// Stand-in for NGUI (the UI asset): tweens that move their value each frame and raise onFinished at the end.
using System.Collections.Generic;
using UnityEngine;

/// <summary>Drives a value from 0 to 1 over duration, each frame by Time.deltaTime.</summary>
public abstract class UITweener : MonoBehaviour
{
	public enum Method
	{
		Linear,
		EaseIn,
		EaseOut,
		EaseInOut
	}

	public enum Style
	{
		Once,
		Loop,
		PingPong
	}

	public Method method = Method.Linear;
	public Style style = Style.Once;
	public float delay;
	public float duration = 1f;
	public List<EventDelegate> onFinished = new List<EventDelegate>();
	public AnimationCurve animationCurve;

	float _factor;
	float _direction = 1f;
	float _delayLeft;

	public float tweenFactor
	{
		get { return _factor; }
		set { _factor = Mathf.Clamp01(value); }
	}

	public float amountPerDelta
	{
		get { return duration > 0f ? _direction / duration : 1000f * _direction; }
	}

	protected virtual void Update()
	{
		// Advances on scaled Time.deltaTime, so a time scale of zero stops every tween here;
		// NGUI's tweener, with ignoreTimeScale on by default, advances on unscaled real time.
		float delta = Time.deltaTime;
		if (_delayLeft > 0f)
		{
			_delayLeft -= delta;
			return;
		}
		_factor += amountPerDelta * delta;
		bool finished = false;
		if (style == Style.Loop)
		{
			if (_factor > 1f)
			{
				_factor -= Mathf.Floor(_factor);
			}
		}
		else if (style == Style.PingPong)
		{
			if (_factor > 1f)
			{
				_factor = 1f - (_factor - 1f);
				_direction = -_direction;
			}
			else if (_factor < 0f)
			{
				_factor = -_factor;
				_direction = -_direction;
			}
		}
		else if (_factor >= 1f || _factor <= 0f)
		{
			_factor = Mathf.Clamp01(_factor);
			finished = true;
		}
		Sample(_factor, finished);
		if (finished)
		{
			enabled = false;
			EventDelegate.Execute(onFinished);
		}
	}

	public void Sample(float factor, bool isFinished)
	{
		float value = Mathf.Clamp01(factor);
		switch (method)
		{
			case Method.EaseIn:
				value = 1f - Mathf.Sin(0.5f * Mathf.PI * (1f - value));
				break;
			case Method.EaseOut:
				value = Mathf.Sin(0.5f * Mathf.PI * value);
				break;
			case Method.EaseInOut:
				value = value - Mathf.Sin(value * 2f * Mathf.PI) / (2f * Mathf.PI);
				break;
		}
		if (animationCurve != null)
		{
			value = animationCurve.Evaluate(value);
		}
		OnUpdate(value, isFinished);
	}

	protected abstract void OnUpdate(float factor, bool isFinished);

	public void AddOnFinished(EventDelegate.Callback callback)
	{
		EventDelegate.Add(onFinished, callback);
	}

	public void AddOnFinished(EventDelegate item)
	{
		EventDelegate.Add(onFinished, item);
	}

	public void RemoveOnFinished(EventDelegate item)
	{
		onFinished.Remove(item);
	}

	public void PlayForward()
	{
		Play(true);
	}

	public void PlayReverse()
	{
		Play(false);
	}

	public void Play(bool forward)
	{
		_direction = forward ? 1f : -1f;
		_delayLeft = delay;
		enabled = true;
		Update();
	}

	/// <summary>Puts the tween at the factor, playing forward, without sampling it.</summary>
	public void Reset(float factor)
	{
		_factor = Mathf.Clamp01(factor);
		_direction = 1f;
		_delayLeft = delay;
	}

	/// <summary>The tween of type T on go (added if missing), restarted from its current state.</summary>
	public static T Begin<T>(GameObject go, float duration) where T : UITweener
	{
		T tween = go.GetComponent<T>();
		if (tween == null)
		{
			tween = go.AddComponent<T>();
		}
		tween.style = Style.Once;
		tween.duration = duration;
		tween._factor = 0f;
		tween._direction = 1f;
		tween._delayLeft = tween.delay;
		tween.enabled = true;
		return tween;
	}
}

public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;

	public Vector3 value
	{
		get { return transform.localPosition; }
		set { transform.localPosition = value; }
	}

	protected override void OnUpdate(float factor, bool isFinished)
	{
		value = from * (1f - factor) + to * factor;
	}

	public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
	{
		TweenPosition tween = Begin<TweenPosition>(go, duration);
		tween.from = tween.value;
		tween.to = pos;
		if (duration <= 0f)
		{
			tween.Sample(1f, true);
			tween.enabled = false;
		}
		return tween;
	}
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;

	public Vector3 value
	{
		get { return transform.localScale; }
		set { transform.localScale = value; }
	}

	protected override void OnUpdate(float factor, bool isFinished)
	{
		value = from * (1f - factor) + to * factor;
	}

	public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
	{
		TweenScale tween = Begin<TweenScale>(go, duration);
		tween.from = tween.value;
		tween.to = scale;
		if (duration <= 0f)
		{
			tween.Sample(1f, true);
			tween.enabled = false;
		}
		return tween;
	}
}

/// <summary>Fades the widget or panel on the same object.</summary>
public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	public float value
	{
		get
		{
			// Only a UIRect on this same object is read or written, and without one the getter
			// gives 1 and the setter does nothing; NGUI's TweenAlpha also falls back to a
			// SpriteRenderer's colour or the renderer's material colour.
			UIRect rect = GetComponent<UIRect>();
			return rect != null ? rect.alpha : 1f;
		}
		set
		{
			UIRect rect = GetComponent<UIRect>();
			if (rect != null)
			{
				rect.alpha = value;
			}
		}
	}

	protected override void OnUpdate(float factor, bool isFinished)
	{
		value = Mathf.Lerp(from, to, factor);
	}
}
