/*
 * Binds a unit improvement entry to its UI, driving learned and queued badges, a queue timer, a
 * level label and grayscale or colored shaders. Awake creates the shared grayscale and normal text
 * materials once, and UpdateProperties copies widget references from a
 * Veltelix.ResearchContentContainer for the update methods to use, which return early when their
 * references are missing. Labels switch material by learned state, while textures under the Skin
 * and Arrows children switch shader by ownership and by upgrade requirements.
 */
using DictionaryInfo;
using UnityEngine;
using Material = UnityEngine.Material;

namespace Veltelix
{
    public class UnitImproveContextBinding : global::UnitImproveContextBinding
    {
        /// <summary>
        /// These references are replaced by UpdateProperties when the container is the Veltelix
        /// type, and any of them may be null.
        /// </summary>
        public UILabel Level;
        public GameObject IsLearnedSmall;
        public GameObject IsLearnedBig;
        public GameObject NotLearned;
        public GameObject CanBeResearched;

        /// <summary>
        /// Filled on the first UpdateLabels, including inactive children; labels added afterwards
        /// are not included.
        /// </summary>
        private UILabel[] _labels;

        /// <summary>
        /// Static, so every binding shares one pair of materials; both are created together the
        /// first time BWMat is null.
        /// </summary>
        private static Material BWMat;
        private static Material NormMat;

        protected override string ImproveBlockName
        {
            get { return "Skin"; }
        }

        protected override void InitScrollableParametersInternal() { }

        public override void Awake()
        {
            if (BWMat == null)
            {
                BWMat = new Material(Shader.Find("Unlit/BW Text"));
                NormMat = new Material(Shader.Find("Unlit/Text"));
            }

            base.Awake();
        }

        protected override void InitInternal()
        {
            base.InitInternal();

            LevelCaption.text = Language.Researches_Dialog.Level;
        }

        protected override void UpdateIsLearned(bool userHasImprove)
        {
            // Without all three badge objects nothing changes, including the timer.
            if (NotLearned == null || IsLearnedSmall == null || IsLearnedBig == null) return;


            if (userHasImprove)
            {
                NotLearned.SetActive(false);
                // A learned improvement shows the big badge while queued and the small one
                // otherwise.
                IsLearnedSmall.SetActive(UnitImproveQueueData == null);
                IsLearnedBig.SetActive(UnitImproveQueueData != null);
            }
            else
            {
                NotLearned.SetActive(true);
                IsLearnedSmall.SetActive(false);
                IsLearnedBig.SetActive(false);
            }

            // A queued entry overrides the badges above: even an unlearned one shows the big
            // badge, hides CanBeResearched and shows the remaining time.
            if (UnitImproveQueueData != null)
            {
                IsLearnedSmall.SetActive(false);
                IsLearnedBig.SetActive(true);
                if (CanBeResearched != null) CanBeResearched.SetActive(false);
                TimerContainer.SetActive(true);
                TimerValue.text = Helper.SecondsToString(UnitImproveQueueData.RemainingTime, " ");
            }
            else
            {
                TimerContainer.SetActive(false);
            }
        }

        protected override void UpdateLabels(bool learned)
        {
            if (_labels == null)
            {
                _labels = GetComponentsInChildren<UILabel>(true);
            }

            // Learned labels get the normal text material and the rest the grayscale one; both
            // come from Awake, so it must run first.
            Material mat = learned ? NormMat : BWMat;

            for (int i = 0; i < _labels.Length; i++)
            {
                UILabel l = _labels[i];
                l.material = mat;
            }
        }

        protected override void UpdateLevel()
        {
            if (Level == null) return;

            // Shows progress as current/max, e.g. 3/10.
            Level.text = string.Format("{0}/{1}", ImproveLevel, DictionaryImprove.MaxLevel);
        }

        protected override void UpdateCanBeResearched(int maxLevel, Condition problems)
        {
            if (CanBeResearched == null) return;

            // Shown only while below the given maxLevel and when there is no condition or it lists
            // no requirements.
            CanBeResearched.SetActive(ImproveLevel < maxLevel && (problems == null || problems.Requirements.Count == 0));
        }

        protected override void UpdateProperties(global::ResearchContentContainer container)
        {
            base.UpdateProperties(container);

            // A container of another type leaves the existing references in place; the base update
            // has already run.
            var c = container as Veltelix.ResearchContentContainer;
            
            if(!c)
                return;

            Level = c.Level;
            IsLearnedSmall = c.IsLearnedSmall;
            IsLearnedBig = c.IsLearnedBig;
            NotLearned = c.NotLearned;
            CanBeResearched = c.CanBeResearched;
        }

        protected override void UpdateSkinAndArrows(bool userHasImprove, UnitImprove improve)
        {
            Transform t = transform.Find(ImproveBlockName);

            if (t != null)
            {
                UITexture[] textures = t.GetComponentsInChildren<UITexture>(true);

                // Owned improvements get the colored shader and others the grayscale one.
                Shader sh = userHasImprove ? Shader.Find("Unlit/Transparent Colored") : Shader.Find("Unlit/BW");

                for (int i = 0; i < textures.Length; i++)
                {
                    UITexture tt = textures[i];
                    // The loop stops at the first texture already using the target shader, and
                    // textures after it keep their current shader.
                    if (tt.shader && tt.shader.name == sh.name) break;
                    textures[i].shader = sh;
                }
            }

            
            Transform arrows = transform.Find("Arrows");

            if(arrows != null)
            {
                // Checks requirements for the next level, or for the max level once reached; level
                // 2 of 5 checks 3, level 5 of 5 checks 5.
                bool problems = DataHelper.GetUpgradeUnitImproveRequirementProblems(ImproveId, ImproveLevel >= improve.MaxLevel ? improve.MaxLevel : ImproveLevel + 1);

                // Arrows turn grayscale only when that level has requirement problems and the
                // improvement is not owned.
                Shader sh = problems && !userHasImprove ? Shader.Find("Unlit/BW") : Shader.Find("Unlit/Transparent Colored");

                UITexture[] textures = arrows.GetComponentsInChildren<UITexture>(true);

                for (int i = 0; i < textures.Length; i++)
                {
                    UITexture tt = textures[i];
                    if (tt.shader && tt.shader.name == sh.name) break;
                    textures[i].shader = sh;
                }
            }
        }
    }
}
