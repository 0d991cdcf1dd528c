/*
 * Fills a quest description block from the quest dictionary entry keyed by Data.QuestKey: it sets
 * unit or research flags by quest type, shows the quest icon, unlocks the block and sets localized
 * name and description text.
 */
using System;
using UnityEngine;
using Braredex.Vikings.Server.API.Dictionary;

public class QuestDescriptionBlock : DescriptionBlock {
    private DictionaryInfo.QuestBase _quest;

    public QuestDescriptionBlock() : base("Quest/DescriptionBlock", false) { }

    protected override void QuestUpdated() {
        base.QuestUpdated();
        // If the key has no entry, the method stops here, so icon, lock and texts stay as they
        // were.
        if (!CoreBase.Game.Dictionary.Quests.TryGetValue(Data.QuestKey, out _quest)) return;
        if (_quest.Type == QuestType.Train) {
            IsUnit = true;
            IsBuilding = false;
        } else if (_quest.Type == QuestType.ResearchLevel) {
            IsResearch = true;
        }
        SetImage(BuildingImageProperty, _quest.Icon);
        IsLock = false;
        AdditionalInfo = Helper.LocalizedToNGUIString(Language.Quests.QuestsName[Data.QuestKey]);
        Description = Helper.LocalizedToNGUIString(Language.Quests.Quests_Description[Data.QuestKey]);
    }
    protected override void CreateControls() {
        base.CreateControls();
        // Only a resolved quest re-applies the Train flags after base control creation; otherwise
        // the base defaults remain.
        if (_quest == null) return;
        if (_quest.Type == QuestType.Train) {
            IsUnit = true;
            IsBuilding = false;
        }
    }
}
