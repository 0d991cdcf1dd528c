/*
 * Animates a SpriteRenderer by stepping through Sprites in Update at Fps frames per second, either
 * looping or playing once, and shows DefaultSprite while idle. Stop(true) halts on the next
 * Update. Stop(false), which Play also uses for one-shot mode, lets playback run until the frame
 * index wraps back to 0.
 */
using System.Collections.Generic;
using UnityEngine;

public class UnitySpriteAnimator : MonoBehaviour
{
	# region Editor
		public Sprite DefaultSprite;
	public List<Sprite> Sprites = new List<Sprite>();
	public float Fps = 30.0f;
	public bool Loop = true;
	public SpriteRenderer Renderer;
	# endregion

	public bool PlayOnAwake;
	public bool PlayOnEnable;

	private bool playing;
	private bool stop;
	private bool forceStop;

	private float time;
	private int currentFrame;
	private float frameDelay;

	private void Awake()
	{
		//Renderer
		if (Renderer == null)
		{
			// Uses the SpriteRenderer on this object, or adds one if none exists, so Renderer is
			// set once Awake has run.
			Renderer = gameObject.GetComponent<SpriteRenderer>();
			if (Renderer == null)
			{
				Renderer = gameObject.AddComponent<SpriteRenderer>();
			}
		}
		Renderer.sprite = DefaultSprite;

		if (PlayOnAwake)
		{
			Play();
		}
	}

	private void OnEnable()
	{
		if (PlayOnEnable)
		{
			Play();
		}
	}

	public void Play()
	{
		//Precondition
		if (playing)
		{
			// Calling Play again while running is ignored, and it does not clear a pending Stop.
			return;
		}
		if (Sprites.Count == 0)
		{
			return;
		}

		//Startup init
		frameDelay = 1/Fps;
		NextFrame();

		//Init state
		playing = true;
		forceStop = false;
		stop = false;
		
		//Checking for onetimee play
		if (!Loop)
		{
			Stop(false);
		}
	}

	public void Stop(bool force = true)
	{
		stop = true;
		forceStop = force;
	}
	
	private void Update()
	{
		if (!playing)
		{
			return;
		}

		if (stop && forceStop)
		{
			currentFrame = 0;
			playing = false;
			Renderer.sprite = DefaultSprite;

			//Reinit current time
			time = 0.0f;

			return;
		}

		time += UnityEngine.Time.deltaTime;

		//Next-frame
		if (time > frameDelay)
		{
			NextFrame();

			//Reinit current time
			time = 0.0f;

			//Mostly when play one time
			if (currentFrame == 0 && stop)
			{
				// With 4 sprites, a one-shot play shows frames 1, 2 and 3, and wrapping to 0 then
				// ends it.
				playing = false;
				Renderer.sprite = DefaultSprite;

				//Reinit current time
				time = 0.0f;

				return;
			}
		}
	}

	private void NextFrame()
	{
		currentFrame = (currentFrame + 1)%Sprites.Count;
		Renderer.sprite = Sprites[currentFrame];
	}
}
