/*
 * Skin content with a fixed title width of 131 that reapplies the hero image only when the path
 * differs from the last one set.
 */
using UnityEngine;

namespace Veltelix
{
    public class ChangeSkinContent : global::ChangeSkinContent
    {
        private string _lastHeroPath;

        protected override int SkinTitleWidth
        {
            get { return 131; }
        }

        protected override void SetHeroImage(string path)
        {
            // A null or empty path is never treated as a match, so it is applied on every call.
            if (!string.IsNullOrEmpty(_lastHeroPath) && _lastHeroPath == path) return;
            _lastHeroPath = path;
            SetImage(HeroModelProperty, null);
            SetImage(HeroModelProperty, path);
        }
    }
}
