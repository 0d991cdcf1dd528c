/*
 * Holds two kinds of player state. CurrentQuests keeps a status for each quest id, treating
 * unknown ids as active. On each Update it rebuilds the recommended quest, the completed list and
 * the per-category lists of active quests from the game dictionary. CityData keeps one city's
 * keyed collections and loads its skin as a chain of steps. First the main skin config bundle is
 * loaded and a CitySkin is built from it in a worker job. Then the config for the castle's current
 * level is loaded, and only after that does the caller's callback run.
 */
using System.Collections;
using System.Collections.Generic;
using Data;
using DictionaryInfo;
using UnityEngine;
using Object = UnityEngine.Object;
using Braredex.Vikings.Server.API.Dictionary;
using Braredex.Vikings.Server.API.Counselor;

public class CurrentQuests
{
	/// <summary>
	/// Caps how many active quests each category list holds.
	/// </summary>
	public const int MAX_COMPLETE_QUESTS_COUNT = 5;

	public const int TUTORIAL_MAIL_QUEST_ID = 975;

	/// <summary>
	/// Holds one list per QuestCategory value and is recreated on every rebuild, so stale entries
	/// never survive.
	/// </summary>
	private Dictionary<QuestCategory, ICollection<QuestBase>> _categoryQuests;

	private readonly Dictionary<int, QuestStatus> _questStatuses = new Dictionary<int, QuestStatus>();

	public CurrentQuests()
	{
		Completed = new System.Collections.ObjectModel.Collection<QuestBase>();
		InitCategoryQuestsDictionary();
	}

	public QuestBase Recommended { get; private set; }
	public ICollection<QuestBase> Completed { get; private set; }
	public bool IsAnyQuestActive { get; private set; }
	public Dictionary<int, QuestStatus> QuestStatuses { get { return _questStatuses; } }
	public ICollection<QuestBase> this[QuestCategory category] { get { return _categoryQuests[category]; } }

	/// <summary>
	/// True only when the completed list is empty and every category list is empty.
	/// </summary>
	public bool IsAllQuestsFinished
	{
		get
		{
			if (Completed.Count > 0)
			{
				return false;
			}

			foreach (QuestCategory category in System.Enum.GetValues(typeof(QuestCategory)))
			{
				ICollection<QuestBase> categoryQuests;
				if (_categoryQuests.TryGetValue(category, out categoryQuests))
				{
					if (categoryQuests.Count > 0)
					{
						return false;
					}
				}
			}

			return true;
		}
	}

	private void InitCategoryQuestsDictionary()
	{
		_categoryQuests = new Dictionary<QuestCategory, ICollection<QuestBase>>(EnumComparer.QuestCategory);
		foreach (QuestCategory category in System.Enum.GetValues(typeof(QuestCategory)))
		{
			_categoryQuests[category] = new List<QuestBase>();
		}
	}

	/// <summary>
	/// Marks each id and then rebuilds the recommended and listed quests; a duplicate id just sets
	/// the same status again.
	/// </summary>
	public void CompleteQuests(IEnumerable<int> questIds)
	{
		foreach (int questId in questIds)
		{
			QuestStatuses[questId] = QuestStatus.Completed;
		}

		Update();
	}

	public void CloseQuests(IEnumerable<int> questIds)
	{
		foreach (int questId in questIds)
		{
			QuestStatuses[questId] = QuestStatus.Closed;
		}

		Update();
	}

	/// <summary>
	/// Ids with no recorded status are treated as active.
	/// </summary>
	public QuestStatus GetQuestStatus(int id)
	{
		QuestStatus questStatus;
		return QuestStatuses.TryGetValue(id, out questStatus) ? questStatus : QuestStatus.Active;
	}

	public void Update()
	{
		// Without the quest dictionary there is nothing to rebuild from, so the previous lists are
		// kept.
		if (CoreBase.Game.Dictionary == null || CoreBase.Game.Dictionary.Quests == null)
		{
			return;
		}

		// This must run first, because the collection rebuild compares each quest against
		// Recommended to leave it out of the category lists.
		UpdateRecommendedQuest();
		UpdateQuestCollections();
	}

	/// <summary>
	/// Picks the enabled, active quest with the smallest positive RecommendedSortId. Quests whose
	/// sort id is zero or negative are never recommended, and Recommended stays null when no quest
	/// qualifies.
	/// </summary>
	private void UpdateRecommendedQuest()
	{
		List<QuestBase> recommendedQuests = new List<QuestBase>();
		foreach (var quest in CoreBase.Game.Dictionary.Quests.Values)
		{
			if (quest.RecommendedSortId > 0)
			{
				recommendedQuests.Add(quest);
			}
		}

		recommendedQuests.Sort((i1, i2) => i1.RecommendedSortId.CompareTo(i2.RecommendedSortId));

		Recommended = null;
		for (int i = 0; i < recommendedQuests.Count; i++)
		{
			QuestBase quest = recommendedQuests[i];
			bool isEnabled = quest.Enabled;
			bool isActive = GetQuestStatus(quest.Id) == QuestStatus.Active;
			if (isEnabled && isActive)
			{
				Recommended = quest;
				break;
			}
		}
	}

	private void UpdateQuestCollections()
	{
		// Completed and the category lists are replaced rather than cleared, so a collection a
		// caller obtained earlier keeps its old contents.
		Completed = new List<QuestBase>();
		InitCategoryQuestsDictionary();

		IsAnyQuestActive = false;

		Dictionary dictionary = CoreBase.Game.Dictionary;
		List<QuestBase> questBases = new List<QuestBase>(dictionary.Quests.Values);

		// Sorting by SortId decides which quests fill the capped category lists first.
		questBases.Sort(delegate(QuestBase item1, QuestBase item2)
		{
			return item1.SortId.CompareTo(item2.SortId);
		});

		for (int i = 0; i < questBases.Count; i++)
		{
			QuestBase quest = questBases[i];
			bool isEnabled = quest.Enabled;
			bool isCompleted = GetQuestStatus(quest.Id) == QuestStatus.Completed;
			bool isActive = GetQuestStatus(quest.Id) == QuestStatus.Active;
			bool isNotRecommended = (quest != Recommended);

			// Completion is recorded before the skip checks, so the tutorial mail quest and quests
			// 991 and 989 can still appear in Completed.
			if (isEnabled && isCompleted)
			{
				Completed.Add(quest);
			}

			if (quest.Id == TUTORIAL_MAIL_QUEST_ID)
			{
				continue;
			}

			// Quests 991 and 989 stay unlisted, and do not count toward IsAnyQuestActive, while
			// their required quest is active.
			if (quest.Id == 991 && GetQuestStatus(quest.RequiredQuestId) == QuestStatus.Active)
			{
				continue;
			}

			if (quest.Id == 989 && GetQuestStatus(quest.RequiredQuestId) == QuestStatus.Active)
			{
				continue;
			}

			if (isEnabled && isActive)
			{
				// This is set even for the recommended quest and for quest 986, neither of which
				// is listed.
				IsAnyQuestActive = true;
				if (isNotRecommended)
				{
					if (quest.Id == 986)
					{
						continue;
					}

					ICollection<QuestBase> collection = _categoryQuests[quest.Category];
					// Given six enabled, active quests in one category with SortIds 1 to 6, the
					// first five are listed and the one with SortId 6 is dropped.
					if (collection.Count < MAX_COMPLETE_QUESTS_COUNT)
					{
						collection.Add(quest);
					}
				}
			}
		}
	}

	/// <summary>
	/// Counts both closed and completed statuses.
	/// </summary>
	public int GetCompletedQuestCount()
	{
		int count = 0;
		foreach (var state in _questStatuses.Values)
		{
			if (state == QuestStatus.Closed || state == QuestStatus.Completed)
			{
				count++;
			}
		}

		return count;
	}
}

public class CityData
{
	public readonly Dictionary<string, BuildingData> Buildings = new Dictionary<string, BuildingData>(20);
	public readonly Dictionary<string, BuildingData> BuildingsQueue = new Dictionary<string, BuildingData>(2);
	public readonly Dictionary<string, BuildingData> DestroyQueue = new Dictionary<string, BuildingData>(2);
	public readonly Dictionary<UnitId, UnitData> Units = new Dictionary<UnitId, UnitData>(20, EnumComparer.UnitId);
	public readonly Dictionary<string, UnitData> UnitsQueue = new Dictionary<string, UnitData>(2);
	public readonly Dictionary<UnitId, UnitData> HidedUnits = new Dictionary<UnitId, UnitData>(20, EnumComparer.UnitId);
	public readonly Dictionary<int, CounselorData> Counselors = new Dictionary<int, CounselorData>();
	public readonly Dictionary<string, LocationData> Locations = new Dictionary<string, LocationData>();
	public readonly Dictionary<ResourceType, CityResourceData> Resources = new Dictionary<ResourceType, CityResourceData>(EnumComparer.ResourceType);
	public readonly Dictionary<string, AssaultData> Assault = new Dictionary<string, AssaultData>();
	public readonly Dictionary<string, MarchData> March = new Dictionary<string, MarchData>();
	public readonly Dictionary<string, ReinforceData> ReinforceMarch = new Dictionary<string, ReinforceData>();
	public readonly Dictionary<string, ReinforceData> DefenceMarch = new Dictionary<string, ReinforceData>();
	public readonly Dictionary<string, ForeignMarchData> ForeignMarch = new Dictionary<string, ForeignMarchData>();
	public readonly Dictionary<int, AceData> Aces = new Dictionary<int, AceData>();
	public readonly Dictionary<string, AceData> AcesUpgradeQueue = new Dictionary<string, AceData>();

	private BuildingData _castle;

	public CityData(int id)
	{
		Id = id;
		Type = CityType.Default;
		Point = new Point();
	}

	public event ParameterHandler<CounselorStateType> CounselorStateChangeEvent;

	public int Id { get; private set; }
	public CityType Type { get; private set; }
	public string Name { get; set; }
	public Point Point { get; set; }
	public CityPhantomData CityPhantom { get; set; }
	/// <summary>
	/// The kingdom is the Z coordinate of the city's point.
	/// </summary>
	public int KingdomId { get { return Point.Z; } }
	public int Population { get; set; }
	public int Idle { get; set; }
	public int Workers { get; set; }
	public int Upkeep { get; set; }
	public int Builders { get; set; }
	public int SkinId { get; set; }
	public CityBoostSkinData BoostSkin { get; set; }
	public CitySkin Skin { get; private set; }
	public HeroData Hero { get; set; }
	public CounselorData ActiveCounselor { get; set; }
	public CounselorStateType ActiveCounselorState { get; set; }
	public int MaxArmors { get; set; }

	/// <summary>
	/// Found by building type within this city's id and cached; a null lookup is retried on the
	/// next access.
	/// </summary>
	public BuildingData Castle
	{
		get
		{
			if (_castle == null)
			{
				_castle = DataHelper.GetBuildingByType(DictionaryInfo.BuildingType.Castle, Id);
			}

			return _castle;
		}
	}

	/// <summary>
	/// Does nothing and never calls back when the city has no castle. When a skin is already built,
	/// the main config load is skipped and only the level check runs.
	/// </summary>
	public void GetSkinAndLevel(System.Action callback)
	{
		var castle = Castle;
		if (castle == null)
		{
			return;
		}

		if (Skin != null)
		{
			CitySkinCreateCallback(callback);
			return;
		}

		Bundles.Configs.Load(new LoadWaiter<TextAsset>
		{
			Preload = false,
			sender = this,
			Callback = delegate(TextAsset config)
			{
				// A missing config is logged and the chain stops there, so the callback is not
				// invoked.
				if (config == null)
				{
					CoreBase.LogError("Failed to load city level");
				}

				if (config != null && CoreBase.Game.Dictionary != null)
				{
					CitySkinLoadCallback(config.text, callback);
					Bundles.Configs.UnloadAsset("city/map/s.unity3d");
				}
			}
		}, "city/map/s.unity3d");
	}

	/// <summary>
	/// Returns null when the id is unknown.
	/// </summary>
	public CounselorData TryGetCounselorData(int counselorId)
	{
		CounselorData counselorData = null;
		Counselors.TryGetValue(counselorId, out counselorData);
		return counselorData;
	}

	private void CitySkinLoadCallback(string config, System.Action callback)
	{
		if (string.IsNullOrEmpty(config))
		{
			CoreBase.LogError("Failed to find city skin main json: id={0}", Id);
			return;
		}

		// The skin is parsed inside a ThreadHelper job, and the next step runs only after that job
		// finishes.
		ThreadHelper.WaitJob(delegate()
		{
			Skin = new CitySkin(Id, config);
		}, delegate()
		{
			CitySkinCreateCallback(callback);
		});
	}

	/// <summary>
	/// Calls back at once when the castle's current level is already loaded. Otherwise it loads
	/// that level's bundle; for example, level 7 gives "city/map/s_07.unity3d".
	/// </summary>
	private void CitySkinCreateCallback(System.Action callback)
	{
		if (Skin.IsLevelLoaded(Castle.Level))
		{
			if (callback != null)
			{
				callback();
			}
			return;
		}

		string cityBundlePath = string.Format("city/map/s_{0:00}.unity3d", Castle.Level);
		Bundles.Configs.Load(new LoadWaiter<TextAsset>
		{
			Preload = false,
			sender = this,
			Callback = delegate(TextAsset config)
			{
				if ((config != null) && (CoreBase.Game.Dictionary != null))
				{
					CitySkinLoadLevelCallback(config.text, callback);
					Bundles.Configs.UnloadAsset(cityBundlePath);
				}
			}
		}, cityBundlePath);
	}

	private void CitySkinLoadLevelCallback(string config, System.Action callback)
	{
		if (string.IsNullOrEmpty(config))
		{
			CoreBase.LogError("Failed to find city skin level json: id={0}, level={1}", Id, Castle.Level);
			return;
		}

		// The level is read before the job starts, so the job works from this value instead of
		// reading Castle itself.
		var castleLevel = Castle.Level;
		ThreadHelper.WaitJob(delegate()
		{
			Skin.LoadLevel(castleLevel, config);
		}, callback);
	}
}
