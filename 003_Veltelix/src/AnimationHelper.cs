/*
 * Plays the clips of an Animation component by hand, sampling them at a fixed frame rate and only
 * while at least one of the given renderers is visible. Init collects the component's clips,
 * removes them from it and lets NextClip put back one random clip as the only clip. Update
 * advances a private time, on passing either end of the clip either reflects the time for
 * ping-pong clips or moves to another random clip, and samples only when the frame index changes.
 */
using System.Collections.Generic;
using UnityEngine;

public class AnimationHelper : MonoBehaviour
{
    /// <summary>
    /// Static, so setting it false pauses sampling for every instance at once.
    /// </summary>
    public static bool AllowSampling = true;
    private int _sampleRate = 15;
    private float _length;
    private Animation _animation;
    private readonly List<AnimationClip> _clips = new List<AnimationClip>();
    private float _time;
    private bool _inverseTime;
    private int _currentFrame;
    private float _frameDelay;

    private AnimationState _animationState;
    private Renderer[] _renderers;

    public void Init(Animation anim, Renderer[] renderers, int sampleRate, bool randomize = true)
    {
        foreach (AnimationState state in anim)
        {
            _clips.Add(state.clip);
        }

        // With no clips the component removes itself and Init stops before any state is set.
        if (_clips.Count == 0)
        {
            Destroy(this);
            return;
        }

        _sampleRate = sampleRate;
        // A rate of 15 gives a frame delay of about 0.0667 seconds.
        _frameDelay = 1f / _sampleRate;
        _renderers = renderers;
        _animation = anim;
        _animation.Stop();

        // достаем все клипы из компонента анимации
        foreach (var clip in _clips)
        {
            var clipInAnim = anim.GetClip(clip.name);
            if (clipInAnim)
            {
                anim.RemoveClip(clip);
            }
        }

        _animation.clip = null;

        _animationState = NextClip(randomize);

        SampleCurrentState(_time);
    }

    /// <summary>
    /// Removes the current clip and adds one picked at random, which may be the same clip again;
    /// with randomize the start time lands anywhere inside the new clip.
    /// </summary>
    AnimationState NextClip(bool randomize)
    {
        if (_animation.clip != null)
        {
            _animation.RemoveClip(_animation.clip);
        }

        AnimationClip clip = _clips[Random.Range(0, _clips.Count)];

        _animation.AddClip(clip, clip.name);
        _animation.clip = clip;
        _animation.playAutomatically = false;

        var animState = _animation[clip.name];
        animState.weight = 1f;
        animState.enabled = true;

        _length = animState.length;

        if (randomize)
        {
            _time = Random.value * _length;
        }

        return animState;
    }

    void Update()
    {
        if (!AllowSampling) return;

        if (_animation == null || _renderers.Length == 0)
            return;

        bool visible = false;

        for (int i = 0; i < _renderers.Length; i++)
        {
            // One visible renderer is enough for the whole object to count as visible.
            visible |= _renderers[i].isVisible;
        }

        _time += Time.deltaTime * (_inverseTime ? -1 : 1);

        // Leaving the range either way ends the current pass through the clip.
        if (_time > _length || _time < 0)
        {
            
            if (_animationState.wrapMode == WrapMode.PingPong)
            {
                if (_time < 0)
                {
                    _time = -_time;
                }
                else
                {
                    // Reflects the overshoot back into the clip: length 2 and time 2.3 give 1.7,
                    // and the direction flips.
                    _time = 2 * _length - _time;
                }

                SampleCurrentState(_time);
                // The boundary sample above already ran, so the regular sample below is skipped
                // for this frame.
                visible = false;
                _inverseTime = !_inverseTime;
            }
            else
            {
                SampleCurrentState(_length);
                _time = 0;
                _animationState = NextClip(false);
                visible = false;
            }
        }

        // Time 0.5 with delay 1/15 gives floor(7.5) = 7; the state is sampled only when this index
        // differs from the last sampled one.
        int frameToSkip = Mathf.FloorToInt(_time / _frameDelay);

        if (frameToSkip == _currentFrame || !visible) return;
        _currentFrame = frameToSkip;

        SampleCurrentState(_time);
    }

    /// <summary>
    /// The state is enabled only around Sample and disabled again afterwards, so between calls the
    /// Animation does not play it on its own.
    /// </summary>
    private void SampleCurrentState(float time)
    {
        if (_animationState == null) return;
        _animationState.enabled = true;
        _animationState.time = time;
        _animation.Sample();
        _animationState.enabled = false;
    }
}
