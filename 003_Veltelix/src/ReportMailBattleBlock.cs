/*
 * Base for report-mail blocks. It holds the bindable action text and its colour, and gives
 * subclasses typed access to the sections of the report mail stored in the block's data.
 */
using System;
using Data;
using EZData;
using Braredex.Vikings.Server.API;

/// <summary>
/// Провайдер данных по типу письма
/// Контроллит доступность полей при отрисовке переиспользуемых компонентов
/// Для создания нового блока ренпдера наследоваться от этого класса
/// </summary>
public class ReportMailBattleBlock : DynamicControl
{
	readonly Property<string> _privateActionTextProperty = new Property<String>();
	public Property<string> ActionTextProperty { get { return _privateActionTextProperty; } }
	public string ActionText { get {return ActionTextProperty.GetValue();} set {ActionTextProperty.SetValue(value);} }
	
	readonly Property<string> _privateActionTextColorProperty = new Property<String>();
	public Property<string> ActionTextColorProperty { get { return _privateActionTextColorProperty; } }
	public string ActionTextColor { get {return ActionTextColorProperty.GetValue();} set {ActionTextColorProperty.SetValue(value);} }

	protected ReportMailData Mail
	{
		get
		{
			// Read from the "mail" entry on every access rather than cached; each section accessor
			// below returns null when Data or the mail is missing.
			return Data != null ? Data.Get<ReportMailData>("mail") : null;
		}
	}

	protected BattleMailData Battle
	{
		get
		{
			return Mail != null ? Mail.Battle : null;
		}
	}

	protected LootMailData Loot
	{
		get
		{
			return Mail != null ? Mail.Loot : null;
		}
	}

	protected MonsterMailData Monster
	{
		get
		{
			return Mail != null ? Mail.Monster : null;
		}
	}

	protected ResourcesMailData Resources
	{
		get
		{
			return Mail != null ? Mail.Resources : null;
		}
	}

	protected ReinforceMailData Reinforce
	{
		get
		{
			return Mail != null ? Mail.Reinforce : null;
		}
	}

	protected CityShieldScanMailData CityShield
	{
		get
		{
			return Mail != null ? Mail.CityShield : null;
		}
	}

	/// <summary>
	/// Unless rootPath is set, the name gets the block folder as a prefix: "EmptyBlock" becomes
	/// "Mail/Report/Block/EmptyBlock"; with rootPath the name is used as is.
	/// </summary>
	protected ReportMailBattleBlock(string prefabName, bool rootPath = false)
        : base((rootPath ? string.Empty : "Mail/Report/Block/") + prefabName)
	{
		
	}
}
