/*
 * Binds one research node to either a player research or an alliance research, chosen by the
 * AllianceResearch flag, and sends level lookup, dictionary entry, click command, upgrade
 * conditions, queue entry and caption to the matching source. The Update overrides switch the
 * learned, in-progress and researchable markers and the timer, write the level text, and swap
 * texture shaders and label materials between colour and black-and-white. Alliance nodes also
 * redraw on alliance research and exploration change events, which are subscribed in InitInternal
 * and removed in OnDestroy. UpdateProperties can replace the inspector-assigned markers with those
 * of a container.
 */
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;

namespace Veltelix
{
    public class ResearchContextBinding : global::ResearchContextBinding
    {
        public UILabel Level;
        public GameObject IsLearnedSmall;
        public GameObject IsLearnedBig;
        public GameObject NotLearned;
        public GameObject CanBeResearched;
        /// <summary>
        /// Chooses the alliance source for every override below. It must keep its value between
        /// InitInternal and OnDestroy, or the handlers removed will not match those added.
        /// </summary>
        public bool AllianceResearch;
        [EnumSelector]
        public AllianceResearchType AllianceResearchType;

        private UILabel[] _labels;
        /// <summary>
        /// Static, so all instances share the two label materials; the first Awake creates both
        /// together.
        /// </summary>
        private static Material BWMat;
        private static Material NormMat;

        public override int ResearchLevel
        {
            // Read fresh on each access, so it reflects the current stored level rather than a
            // cached one.
            get { return AllianceResearch ? DataHelper.GetAllianceCityResearchLevel(AllianceResearchType) : DataHelper.GetUserResearchLevel(ResearchType); }
        }

        protected override bool StartCheck()
        {
            // A zero type value counts as unset, so the check fails and the node is not started.
            if (AllianceResearch)
                return AllianceResearchType != 0;
            return ResearchType != 0;
        }

        protected override DictionaryInfo.Research GetDictionaryResearch()
        {
            return AllianceResearch ? CoreBase.Game.Dictionary.AllianceResearches[AllianceResearchType] : CoreBase.Game.Dictionary.Research[ResearchType];
        }

        protected override void OnClick()
        {
            if (_command == null)
                return;

            // The delegate receives the enum as its only argument, so its parameter type must
            // accept the value passed for the active mode.
            if (AllianceResearch)
                _command.DynamicInvoke(AllianceResearchType);
            else
                _command.DynamicInvoke(ResearchType);
        }

        protected override DictionaryInfo.Condition GetUpgradeProblems(DictionaryInfo.Research research)
        {
            // The target level is one above the current level, capped at MaxLevel: with level 3 of
            // 5 it asks about level 4, and at level 5 it asks about level 5.
            return AllianceResearch
                ? DataHelper.GetUpgradeProblems(AllianceResearchType, ResearchLevel >= research.MaxLevel ? research.MaxLevel : (ResearchLevel + 1))
                : base.GetUpgradeProblems(research);
        }

        protected override Data.ResearchData GetResearchQueueData()
        {
            return AllianceResearch
                ? AllianceResearchManager.FindExplorationQueueByType(AllianceResearchType)
                : base.GetResearchQueueData();
        }

        protected override string GetCaption()
        {
            return AllianceResearch
                ? Language.ClanCity.Research_Name[(int) AllianceResearchType].Value
                : base.GetCaption();
        }

        protected override string ResearchBlockName
        {
            get { return "Skin"; }
        }

        protected override void InitScrollableParametersInternal()
        {
        }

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

            // Only alliance nodes subscribe; OnDestroy checks the same flag before unsubscribing.
            if (AllianceResearch)
            {
                CoreBase.Game.AllianceResearchManager.ResearchChanged += AllianceResearchChanged;
                CoreBase.Game.AllianceResearchManager.ExplorationChanged += AllianceExplorationChanged;
            }
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            if (AllianceResearch)
            {
                CoreBase.Game.AllianceResearchManager.ResearchChanged -= AllianceResearchChanged;
                CoreBase.Game.AllianceResearchManager.ExplorationChanged -= AllianceExplorationChanged;
            }
        }

        private void AllianceResearchChanged(AllianceResearchType v1, UpdateTypes v2)
        {
            UpdateView();
        }

        private void AllianceExplorationChanged(Data.AllianceResearchData v1, UpdateTypes v2)
        {
            UpdateView();
        }

        protected override void UpdateIsLearned(bool userHasResearch)
        {
            // If any of the three markers is missing, the method returns here and the timer is not
            // updated either.
            if (NotLearned == null || IsLearnedSmall == null || IsLearnedBig == null)
                return;

            if (userHasResearch)
            {
                NotLearned.SetActive(false);
                IsLearnedSmall.SetActive(RQData == null);
                IsLearnedBig.SetActive(RQData != null);
            }
            else
            {
                NotLearned.SetActive(true);
                IsLearnedSmall.SetActive(false);
                IsLearnedBig.SetActive(false);
            }

            // A queued entry overrides the branch above: even an unlearned node then shows the big
            // marker and the running timer.
            if (RQData != null)
            {
                IsLearnedSmall.SetActive(false);
                IsLearnedBig.SetActive(true);

                if (CanBeResearched != null)
                    CanBeResearched.SetActive(false);
                TimerContainer.SetActive(true);
                // Example: the remaining time is formatted from seconds by Helper.SecondsToString.
                TimerValue.text = Helper.SecondsToString(RQData.RemainingTime);
            }
            else
            {
                TimerContainer.SetActive(false);
            }
        }
        protected override void UpdateSkinAndArrows(bool userHasResearch, DictionaryInfo.Research research)
        {
            // Looks up the child named by ResearchBlockName, which is "Skin" here.
            var block = transform.Find(ResearchBlockName);
            if (block != null)
            {
                var modules = block.GetComponentsInChildren<UITexture>(true);
                var shader = userHasResearch ? Shader.Find("Unlit/Transparent Colored") : Shader.Find("Unlit/BW");
                for (var i = 0; i < modules.Length; i++)
                {
                    var module = modules[i];
                    // The scan stops at the first texture whose shader name already matches the
                    // target, and only the textures before it are reassigned.
                    if (module.shader && module.shader.name == shader.name)
                        break;
                    modules[i].shader = shader;
                }
            }
            var arrow = transform.Find("Arrows");
            if (arrow != null)
            {
                // Checks only the research requirements for the next level, capped at MaxLevel in
                // the same way as GetUpgradeProblems.
                var hasAnyProblems = AllianceResearch
                    ? DataHelper.GetUpgradeResearchesRequirementProblems(
                        AllianceResearchType,
                        ResearchLevel >= research.MaxLevel ? research.MaxLevel : (ResearchLevel + 1))
                    : DataHelper.GetUpgradeResearchesRequirementProblems(
                        ResearchType,
                        ResearchLevel >= research.MaxLevel ? research.MaxLevel : (ResearchLevel + 1));
                // Arrows turn black-and-white only when requirements are unmet and the research is
                // not yet learned.
                var shader = hasAnyProblems && !userHasResearch ? Shader.Find("Unlit/BW") : Shader.Find("Unlit/Transparent Colored");
                var modules = arrow.GetComponentsInChildren<UITexture>(true);
                for (var i = 0; i < modules.Length; i++)
                {
                    var module = modules[i];
                    if (module.shader && module.shader.name == shader.name)
                        break;
                    modules[i].shader = shader;
                }
            }
        }

        protected override void UpdateLabels(bool learned)
        {
            // Cached on first use, inactive children included; labels added later are not picked
            // up.
            if (_labels == null)
                _labels = GetComponentsInChildren<UILabel>(true);
            // Relies on Awake having created the static materials.
            var material = learned ? NormMat : BWMat;
            for (var i = 0; i < _labels.Length; i++)
            {
                var label = _labels[i];
                label.material = material;
            }
        }

        protected override void UpdateLevel()
        {
            if (Level == null)
                return;

            // Example: level 3 of a research with MaxLevel 5 shows "3/5".
            Level.text = string.Format("{0}/{1}", ResearchLevel, DictionaryResearch.MaxLevel);
        }

        protected override void UpdateCanBeResearched(int maxLevel, DictionaryInfo.Condition problems)
        {
            if (CanBeResearched == null)
                return;
            // Shown only below the cap and with no unmet requirements. Example: at level 2 of 5
            // with a null condition it is shown, but at 5 of 5 it is hidden.
            CanBeResearched.SetActive(ResearchLevel < maxLevel && (problems == null || problems.Requirements.Count == 0));
        }

        protected override void UpdateProperties(global::ResearchContentContainer container)
        {
            base.UpdateProperties(container);

            // If the container is not this namespace's subtype, only the base properties apply and
            // the inspector references stay.
            var c = container as ResearchContentContainer;
            if (!c)
                return;

            Level = c.Level;
            IsLearnedSmall = c.IsLearnedSmall;
            IsLearnedBig = c.IsLearnedBig;
            NotLearned = c.NotLearned;
            CanBeResearched = c.CanBeResearched;
        }
    }
}
