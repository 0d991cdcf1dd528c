/*
 * Fades an NGUI widget into a black-and-white material while it waits, adds a spinner once the
 * fade is complete, and fades back afterwards. AnimationData swaps in the supplied material on
 * construction, remembers the previous material or shader, and Clean restores it. StartWaiting and
 * EndWaiting each replace the running coroutine on Ngui.Instance, and both continue from the
 * current BwFactor, so reversing mid-fade does not jump. The fade-out and StopAnimation both
 * finish with Clean.
 */
using System.Collections;
using UnityEngine;

public class ImageWaitAnimationWithBwHelper
{
    public class AnimationData
    {
        public IEnumerator Coroutine;
        public GameObject Waiter;

        public UIWidget Widget;
        public UIWidget Overlay;

        /// <summary>
        /// Only one of these is filled: the material if the widget had one, otherwise its shader.
        /// </summary>
        private readonly Shader _shaderWas;
        private readonly Material _materialWas;

        private readonly string _propertyName;

        public AnimationData(UIWidget widget, UIWidget overlay, Material bwMaterial, string propertyName, bool isWaiting)
        {
            Widget = widget;
            Overlay = overlay;
            if (widget.material != null)
            {
                _materialWas = widget.material;
            }
            else
            {
                _shaderWas = widget.shader;
            }
            _propertyName = propertyName;
            widget.material = bwMaterial;
            // Passing true starts at 0, so StartWaiting fades in from full colour. Passing false
            // starts at full effect, ready for EndWaiting to fade out.
            BwFactor = isWaiting ? 0 : 1;
        }

        /// <summary>
        /// Stored as the material float named by _propertyName. The setter also writes the draw
        /// call's dynamic material when one exists, marks the widget changed, and sets the overlay
        /// alpha to a quarter of the value (1 gives 0.25).
        /// </summary>
        public float BwFactor
        {
            get { return Widget.material.GetFloat(_propertyName); }
            set
            {
				Widget.material.SetFloat(_propertyName, value);
				if (Widget.drawCall != null && Widget.drawCall.dynamicMaterial != null)
				{
					Widget.drawCall.dynamicMaterial.SetFloat(_propertyName, value);
				}
                Widget.MarkAsChanged();

                if (Overlay != null)
                    Overlay.alpha = value * 0.25f;
            }
        }

        public void Clean()
        {
            // The material is cleared first, then the stored material or shader is put back.
            // OnClean fires after the restore.
            Widget.material = null;
            if (_materialWas != null)
            {
                Widget.material = _materialWas;
            }
            else
            {
                Widget.shader = _shaderWas;
            }
            if (OnClean != null)
                OnClean();
        }

        public event EmptyHandler OnClean;
    }

    /// <summary>
    /// data must not be null here; unlike EndWaiting there is no check.
    /// </summary>
    public static void StartWaiting(AnimationData data, float time, Vector2 animationPosition = default(Vector2))
    {
        RestartCoroutine(data, StartWaitingCoroutine(data, time, animationPosition));
    }

    public static void EndWaiting(AnimationData data, float time)
    {
        if (data == null)
        {
            return;
        }
        // The spinner is removed at once, before the fade back starts.
        DestroyWaiter(data);
        RestartCoroutine(data, EndWaitingCoroutine(data, time));
    }

    private static void DestroyWaiter(AnimationData data)
    {
        if (data.Waiter != null)
        {
            Object.Destroy(data.Waiter);
        }
        data.Waiter = null;
    }

    /// <summary>
    /// Keeps one fade per AnimationData: the previous coroutine is stopped before the new one is
    /// stored and started.
    /// </summary>
    private static void RestartCoroutine(AnimationData data, IEnumerator coroutine)
    {
        if (data.Coroutine != null)
        {
            Ngui.Instance.StopCoroutine(data.Coroutine);
        }
        data.Coroutine = coroutine;
        Ngui.Instance.StartCoroutine(data.Coroutine);
    }

    public static void StopAnimation(AnimationData data)
    {
        if (data == null)
        {
            return;
        }
        DestroyWaiter(data);
        if (data.Coroutine != null)
        {
            Ngui.Instance.StopCoroutine(data.Coroutine);
        }
        data.Coroutine = null;
        data.Clean();
    }

    private static IEnumerator StartWaitingCoroutine(AnimationData data, float fullTime, Vector2 animationPosition)
    {
        // Remaining time scales with the fade still to go. With fullTime 1 and BwFactor 0.4, 0.6
        // seconds remain, and the factor rises from 0.4 without a jump. A fullTime of 0 skips the
        // loop and sets the factor to 1 directly.
        float time = fullTime * (1 - data.BwFactor);
        while (time > 0)
        {
            time -= Time.deltaTime;
            if (time < 0)
            {
                time = 0;
            }
            data.BwFactor = (fullTime - time) / fullTime;
            yield return null;
        }
        data.BwFactor = 1;
        // The spinner is created only once the fade is complete, one depth above the overlay, or
        // above the widget if there is no overlay.
        if (data.Waiter == null)
        {
            data.Waiter = ImageWaitAnimationHelper
                .CreateWaitAnimation(data.Widget, animationPosition,
                    (data.Overlay != null ? data.Overlay.depth : data.Widget.depth) + 1);
        }
        data.Coroutine = null;
    }

    private static IEnumerator EndWaitingCoroutine(AnimationData data, float fullTime)
    {
        // Mirror of the fade in: with fullTime 0.5 and BwFactor 1, the factor falls to 0 over 0.5
        // seconds.
        float time = fullTime * data.BwFactor;
        while (time > 0)
        {
            time -= Time.deltaTime;
            if (time < 0)
            {
                time = 0;
            }
            data.BwFactor = time / fullTime;
            yield return null;
        }
        data.BwFactor = 0;
        // The material is restored one end-of-frame later, after the factor reaches 0.
        yield return new WaitForEndOfFrame();
        data.Coroutine = null;
        data.Clean();
    }
}
