/*
 * Tunes the top panel: its hidden position, the region where the home city counts as visible,
 * fixed show and hide positions for the alliance city button, and a restartable hide-distance
 * animation.
 */
using System.Collections.Generic;
using Data;
using Veltelix;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;

namespace Veltelix
{
    public class UpPanel : global::UpPanel
    {
        public UpPanel() : base()
        {
        }

        protected override Vector3 GetHidePosition()
        {
            // x is -384 in every case; y is 0 when the screen has a safe area and 54 otherwise.
            return new Vector3( -384, Screen.HasSafeArea() ? 0 : 54 );
        }

        protected override bool IsHomeVisible(Vector2 globalCityPoint)
        {
            // Strict bounds, x in (-1, 1) and y in (-2, 1): a point at (0, -1.5) is visible, while
            // (0, 1) is not.
            return globalCityPoint.x < 1f && globalCityPoint.x > -1f &&
                       globalCityPoint.y < 1f && globalCityPoint.y > -2f;
        }

        protected override void RunHideDistanceAnimation()
        {
            // Any running hide-distance coroutine is stopped first so only one runs at a time;
            // both the stop and the start use PanelManager's instance.
            if (_hideDistanceCoroutine != null)
            {
                PanelManager.Instance.StopCoroutine(_hideDistanceCoroutine);
            }

            PanelManager.Instance.StartCoroutine(_hideDistanceCoroutine = HideDistanceCoroutine());
        }

        protected override Vector3 GetAllianceCityButtonHidePosition(Vector3 pos)
        {
            // pos is ignored; both the hide and show positions are constants.
            return new Vector3(42, -41, 0);
        }

        protected override Vector3 GetAllianceCityButtonShowPosition(Vector3 pos)
        {
            return new Vector3(134, -41, 0);
        }
    }
}
