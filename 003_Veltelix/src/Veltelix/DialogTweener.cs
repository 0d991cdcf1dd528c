/*
 * Shows a dialog with a two-step scale pop. The content scales to 1.05 over half of Duration and
 * then back to 1 over the other half, after which Stop resets the scale and FireDone reports
 * completion. _callback holds the current finish handler so it can be swapped between the steps.
 * Hiding runs the base behavior but reports false.
 */
using UnityEngine;


namespace Veltelix
{
    internal class DialogTweener : global::DialogTweener
    {
        /// <summary>
        /// A total of 0.4 seconds, so each scale step lasts 0.2 seconds.
        /// </summary>
        public const float DURATION = 0.4f;

        private TweenScale _tween;
        private EventDelegate _callback;

        public DialogTweener(DynamicDialog dialog, System.Action<DynamicControl> action) : base(dialog, action)
        {
            Duration = DURATION;
        }

        protected override bool ShowInternal()
        {
            _tween = TweenScale.Begin(Control.ContentTransform.gameObject, Duration / 2, new Vector3(1.05f, 1.05f, 1));
            _tween.AddOnFinished(_callback = new EventDelegate(Increased));
            return true;
        }

        private void Increased()
        {
            // If Stop cleared the tween before this handler ran, the scale snaps to one and
            // completion fires without the shrink step.
            if (_tween == null)
            {
                Control.ContentTransform.localScale = Vector3.one;
                FireDone();
                return;
            }

            _tween = TweenScale.Begin(Control.ContentTransform.gameObject, Duration / 2, Vector3.one);
            // TweenScale.Begin can return the same component on the same GameObject, so the
            // Increased handler is removed before Decreased is attached.
            _tween.RemoveOnFinished(_callback);
            _tween.AddOnFinished(_callback = new EventDelegate(Decreased));
        }

        private void Decreased()
        {
            Stop();
            FireDone();
        }

        protected override bool HideInternal()
        {
            base.HideInternal();
            return false;
        }

        public override void Stop()
        {
            base.Stop();

            if (_tween != null)
            {
                Object.Destroy(_tween);
            }

            _tween = null;

            // The scale is reset only while the control is still created.
            if (Control.IsCreated)
            {
                Control.ContentTransform.localScale = Vector3.one;
            }
        }
    }
}
