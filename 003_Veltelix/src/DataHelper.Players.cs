using System;
using System.Collections.Generic;
using System.Linq;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;
using Data;
using DictionaryInfo;

/// <summary>
/// Players and their alliance: names, alliance crests, the alliance city, tasks and quests, and the
/// look of heroes, armor and material classes.
/// </summary>
public static partial class DataHelper
{
	#region Names

	/// <summary>
	/// The player's name; "#id" for a player without one.
	/// </summary>
	public static string GetUserName(this IUser user)
	{
		if (user == null)
		{
			return string.Empty;
		}
		return string.IsNullOrEmpty(user.Name) ? "#" + user.Id : user.Name;
	}

	/// <summary>
	/// "[TAG] Name" for a player in an alliance, the name alone otherwise.
	/// </summary>
	public static string GetUserNameWithAllianceTag(IUser user)
	{
		if (user == null)
		{
			return string.Empty;
		}
		string name = GetUserName(user);
		return user.HasAlliance() && !string.IsNullOrEmpty(user.Alliance.Tag) ? "[" + user.Alliance.Tag + "] " + name : name;
	}

	public static string GetQuestName(int questId)
	{
		return GetLanguageArrayItem(Language.Quests.QuestsName, questId);
	}

	#endregion

	#region Alliance

	/// <summary>
	/// The icon and the coloured form of an alliance crest. A crest names its icon, its colour and
	/// the form in that colour by their ids, in that order (any separator). False when the crest
	/// does not name all three or the dictionary lacks one of them.
	/// </summary>
	public static bool GetAllianceCrest(string crest, out string iconUrl, out string formUrl)
	{
		iconUrl = null;
		formUrl = null;
		if (string.IsNullOrEmpty(crest))
		{
			return false;
		}
		var ids = crest.Split(crest.Where(c => !char.IsDigit(c)).Distinct().ToArray(), StringSplitOptions.RemoveEmptyEntries);
		int iconId, colorId, formId;
		if (ids.Length < 3 || !int.TryParse(ids[0], out iconId) || !int.TryParse(ids[1], out colorId) || !int.TryParse(ids[2], out formId))
		{
			return false;
		}
		ICrest icon;
		ICrest color;
		if (!Dictionary.AllianceCrestsIcons.TryGetValue(iconId, out icon) || !Dictionary.AllianceCrestsColors.TryGetValue(colorId, out color))
		{
			return false;
		}
		var crestColor = color as CrestColor;
		if (crestColor == null || crestColor.Forms == null || !crestColor.Forms.ContainsKey(formId))
		{
			return false;
		}
		iconUrl = icon.AssetId;
		formUrl = crestColor.Forms[formId].AssetId;
		return true;
	}

	/// <summary>
	/// Sets the crest's icon and form on the two properties; false (and nothing set) for a crest
	/// that cannot be read.
	/// </summary>
	public static bool InitAllianceCrest(string crest, EZData.Property iconProperty, EZData.Property formProperty, Parameter3Handler<EZData.Property, string, bool> setImage)
	{
		string iconUrl;
		string formUrl;
		if (setImage == null || !GetAllianceCrest(crest, out iconUrl, out formUrl))
		{
			return false;
		}
		setImage(iconProperty, iconUrl, false);
		setImage(formProperty, formUrl, false);
		return true;
	}

	public static bool IsUserAllianceLeader()
	{
		return User.HasAlliance() && User.AllianceRole == AllianceMemberRoleType.Leader;
	}

	/// <summary>
	/// True when the player's alliance has an alliance city (built or being built).
	/// </summary>
	public static bool HasAllianceCity()
	{
		return User.HasAlliance() && User.AllianceCity.Status != AllianceCityStatus.NotBuild;
	}

	/// <summary>
	/// True when the player meets the requirements of founding an alliance city.
	/// </summary>
	public static bool CanBuildAllianceCity()
	{
		var allianceCity = Dictionary.AllianceCity;
		if (allianceCity == null)
		{
			return false;
		}
		var problems = GetRequirementProblems(0, allianceCity.Obtains);
		return problems == null || problems.Count == 0;
	}

	/// <summary>
	/// True when the alliance city has learned the recipe.
	/// </summary>
	public static bool HasAllianceCityRecipe(int recipeId)
	{
		return User.AllianceCity.Recipes.Contains(recipeId);
	}

	#endregion

	#region Tasks

	public static TaskData GetTaskData(string key)
	{
		if (key == null)
		{
			return null;
		}
		TaskData task;
		return User.Tasks.TryGetValue(key, out task) ? task : User.Tasks.Values.FirstOrDefault(t => t.Id == key);
	}

	/// <summary>
	/// VIP tasks count only while the player's VIP status lasts.
	/// </summary>
	private static int CountTasks(TaskStatus status)
	{
		// The HUD starts before the login brings a player.
		if (User == null)
		{
			return 0;
		}
		bool isVip = User.VipStatusData != null && User.VipStatusData.RemainingTime > 0;
		return User.Tasks.Values.Count(task => task.Status == status && (isVip || task.Class != TaskClass.Vip));
	}

	/// <summary>
	/// Tasks done whose reward waits to be taken.
	/// </summary>
	public static int GetCompletedTasksCount()
	{
		return CountTasks(TaskStatus.Completed);
	}

	/// <summary>
	/// Tasks that may be started.
	/// </summary>
	public static int GetAvailableTasksCount()
	{
		return CountTasks(TaskStatus.Inactive);
	}

	#endregion

	#region Looks

	/// <summary>
	/// The skin of the hero for the fraction (0: the hero's own).
	/// </summary>
	public static HeroSkin GetHeroSkin(HeroData hero, int fraction = 0)
	{
		if (hero == null)
		{
			return null;
		}
		return GetHeroSkin(hero.SkinId, fraction != 0 ? fraction : hero.Fraction);
	}

	/// <summary>
	/// The skin with the id for the fraction (0: the player's).
	/// </summary>
	public static HeroSkin GetHeroSkin(int skinId, int fraction = 0)
	{
		Dictionary<int, HeroSkin> skins;
		HeroSkin skin;
		if (Dictionary.HeroSkins.TryGetValue(ResolveFraction(fraction), out skins) && skins.TryGetValue(skinId, out skin))
		{
			return skin;
		}
		foreach (var byFraction in Dictionary.HeroSkins.Values)
		{
			if (byFraction.TryGetValue(skinId, out skin))
			{
				return skin;
			}
		}
		return null;
	}

	public static string GetHeroSkinIcon(HeroData hero, int fraction = 0)
	{
		var skin = GetHeroSkin(hero, fraction);
		return skin == null ? string.Empty : skin.Icon;
	}

	public static string GetHeroSkinModel(HeroData hero, int fraction = 0)
	{
		var skin = GetHeroSkin(hero, fraction);
		return skin == null ? string.Empty : skin.Model;
	}

	/// <summary>
	/// The colours of the material classes, from the lowest class up.
	/// </summary>
	private static string GetMaterialClassColorTag(MaterialClassType classType)
	{
		var colors = IoCSetup.Resolve<IColorsHelper>();
		switch ((int)classType)
		{
			case 1:
				return colors.GetSimpleColor();
			case 2:
				return colors.GetUsualColor();
			case 3:
				return colors.GetUnusualColor();
			case 4:
				return colors.GetMagicColor();
			case 5:
				return colors.GetEpicColor();
			case 6:
				return colors.GetLegendaryColor();
			default:
				return colors.GetWhiteColor();
		}
	}

	/// <summary>
	/// The hex colour (no brackets) of the material class. The second argument is kept by the
	/// callers; a class has one colour.
	/// </summary>
	public static string GetMaterialClassTypeColor(MaterialClassType classType, bool forText = true)
	{
		return GetMaterialClassColorTag(classType).Trim('[', ']');
	}

	/// <summary>
	/// The background picture of the material class.
	/// </summary>
	public static string GetMaterialBackgroundPath(MaterialClassType classType)
	{
		return "materialClassBackground/material_background" + (int)classType;
	}

	/// <summary>
	/// The effect shown over the picture of armor of the two highest classes; null for the others.
	/// </summary>
	private static string GetArmorImageEffectPath(MaterialClassType classType)
	{
		int classNumber = (int)classType;
		return classNumber >= 5 ? "Effects/ArmorEffects/ArmorEffect_" + classNumber : null;
	}

	public static string GetArmorImageEffectPath(ArmorData armor)
	{
		return armor == null ? null : GetArmorImageEffectPath(armor.ClassType);
	}

	public static string GetArmorImageEffectPath(Armor armor)
	{
		return armor == null ? null : GetArmorImageEffectPath(armor.MaterialClass);
	}

	#endregion
}
