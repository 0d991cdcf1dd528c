/*
 * Plays a frame sequence on an NGUI sprite by formatting frame numbers into sprite names. Play
 * restarts a coroutine that waits delayBeforePlay and steps from firstFrame to numFrames at fps,
 * or once per frame when fps is 0. It then waits delayAfterPlay and either loops or returns to
 * defaultFrame through Stop. Disabling the component stops playback, and playAtEnable starts it on
 * enable.
 */
using System.Collections;
using UnityEngine;

public class UIAdvancedSpriteAnimation : MonoBehaviour
{
	public UISprite sprite;
    public string frameNameFormat = "Prefix_{0}";
	public int defaultFrame;
	public int numFrames = 30;
	public int firstFrame = 1;
	public int fps;
    public float delayBeforePlay;
    public float delayAfterPlay;
	public bool loop;
    public bool playAtEnable;

    private float framedelay;

	/// <summary>
	/// Starts at 1, so a first SetFrame(1) changes nothing unless the sprite already shows another
	/// frame.
	/// </summary>
	private int currentFrame = 1;

	private Coroutine coroutine;

	private void OnEnable()
	{
		if (sprite == null)
        {
            sprite = GetComponentInChildren<UISprite>();
        }

		if (playAtEnable)
		{
			Play();
		}
	}

    private void OnDisable()
    {
        Stop();
    }

	public void Play()
	{
		if (coroutine != null)
		{
			StopCoroutine(coroutine);
		}

		if (sprite == null)
		{
			return;
		}

        if (fps != 0)
        {
            // For example, fps 20 gives 0.05 seconds per frame. When fps is 0, framedelay is not
            // used.
            framedelay = 1.0f / fps;
        }

		coroutine = StartCoroutine(playCoroutine());
	}

	private IEnumerator playCoroutine()
	{
        yield return new WaitForSeconds(delayBeforePlay);
		for (var i = firstFrame; i <= numFrames; i++)
		{
			SetFrame(i);

            if (fps != 0)
            {
                yield return new WaitForSeconds(framedelay);
            }
            else
            {
                yield return new WaitForEndOfFrame();
            }
		}

		yield return new WaitForSeconds(delayAfterPlay);

		if (loop)
		{
			Play();
		}
		else
		{
			Stop();
		}
	}

	public void Stop()
	{
		if (coroutine != null)
		{
			StopCoroutine(coroutine);
		}

		if (sprite == null)
		{
			return;
		}

		SetFrame(defaultFrame);
	}

	private void SetFrame(int frame)
	{
		if (currentFrame == frame)
		{
			return;
		}

		if (sprite == null)
		{
			return;
		}

		if (!sprite.enabled)
		{
			// While the sprite is disabled no name is set, and resetting to defaultFrame makes the
			// next real frame apply once the sprite is enabled again.
			currentFrame = defaultFrame;
			return;
		}

		// With "Prefix_{0}", frame 7 gives the sprite name "Prefix_7".
		sprite.spriteName = string.Format(frameNameFormat, frame);
		currentFrame = frame;
	}
}
