/*
 * Plays every clip of the Target Animation in turn, ordered by clip name, by sampling each state
 * by hand each frame instead of letting the component play it. OnEnable gathers and disables the
 * states and starts at the first clip; SetNextClip moves the index and resets the clock; Update
 * advances the clock and samples. Once past the last clip, play turns off.
 */
using System.Collections.Generic;
using UnityEngine;

public class IntroAnimationHelper : MonoBehaviour
{
    private List<AnimationClip> _clips = new List<AnimationClip>();

    private int _clipIndex;

    private AnimationState _currentState;

    private float _currentTime;

    public Animation Target;

    private bool play = true;

    private void OnEnable()
    {
        if (Target == null)
        {
            return;
        }

        _clips.Clear();

        foreach (AnimationState animationState in Target)
        {
            _clips.Add(animationState.clip);
            // Disabled so that only the state switched on briefly in Update affects the sampled
            // pose.
            animationState.enabled = false;
        }

        // Order comes from clip names alone, so renaming a clip changes when it plays.
        _clips.Sort((AnimationClip st1, AnimationClip st2) => string.Compare(st1.name, st2.name));
        Target.playAutomatically = false;
        Target.enabled = true;

        // Starting at -1 lets the following SetNextClip land on index 0.
        _clipIndex = -1;
        play = true;
        SetNextClip();
    }

    private void SetNextClip()
    {
        if (Target == null)
        {
            return;
        }

        _clipIndex++;
        if (_clipIndex >= _clips.Count)
        {
            this.play = false;
            return;
        }

        _currentTime = 0;
        _currentState = Target[_clips[_clipIndex].name];
    }

    private void Update()
    {
        if (Target == null || _currentState == null)
        {
            return;
        }

        if (!this.play)
        {
            return;
        }

        _currentTime += Time.deltaTime;
        // On overrun the next clip starts at time 0 in this same frame.
        if (_currentTime > _currentState.length)
        {
            SetNextClip();
        }

        // Enable, weight 1, set time, Sample, then disable: the pose is applied once without the
        // component advancing the state on its own.
        _currentState.enabled = true;
        _currentState.weight = 1;
        _currentState.time = _currentTime;
        Target.Sample();
        _currentState.enabled = false;
    }
}
