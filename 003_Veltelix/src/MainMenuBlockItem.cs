/*
 * One menu button bound through EZData properties to its label, icon, press highlight and an
 * unread-news badge. The owning menu creates it with an id and subscribes to OnClickEvent.
 * ClickHandler reports that id back, while PressStart and PressEnd toggle the highlight.
 */
using UnityEngine;

public class MainMenuBlockItem : DynamicControl
{
	public MainMenuBlockItem(int id, string text, string spriteName) : base("MainMenu/MainMenuBlockItem")
	{
		this._id = id;
		this.Label = text;
		// The icon texture is loaded from the MainMenu resource folder using the given sprite
		// name.
		SetImageFromResource(this.IconSourceProperty, "MainMenu/" + spriteName, true, false);
		// The highlight starts off and is switched only by the press handlers.
		this.ClickEffectEnable = false;
		// Id 2 is the News entry in the menu's label order, so only that button shows the unread
		// count.
		if (id == 2)
		{
			if (CoreBase.Game.NewsStatusData != null)
			{
				// Left unset when no news status has arrived; in every case the badge is shown
				// only if the count is above zero.
				this.NewsCount = CoreBase.Game.NewsStatusData.NotReadedCount;
			}
			this.NumIndicatorVisible = (this.NewsCount > 0);
		}
	}

	public EZData.Property<string> LabelProperty
	{
		get
		{
			return this._privateLabelProperty;
		}
	}

	public string Label
	{
		get
		{
			return this.LabelProperty.GetValue();
		}
		set
		{
			this.LabelProperty.SetValue(value);
		}
	}

	public EZData.Property<Texture2D> IconSourceProperty
	{
		get
		{
			return this._privateIconSourceProperty;
		}
	}

	public Texture2D IconSource
	{
		get
		{
			return this.IconSourceProperty.GetValue();
		}
		set
		{
			this.IconSourceProperty.SetValue(value);
		}
	}

	public EZData.Property<bool> ClickEffectEnableProperty
	{
		get
		{
			return this._privateClickEffectEnableProperty;
		}
	}

	public bool ClickEffectEnable
	{
		get
		{
			return this.ClickEffectEnableProperty.GetValue();
		}
		set
		{
			this.ClickEffectEnableProperty.SetValue(value);
		}
	}

	public EZData.Property<bool> NumIndicatorVisibleProperty
	{
		get
		{
			return this._privateNumIndicatorVisibleProperty;
		}
	}

	public bool NumIndicatorVisible
	{
		get
		{
			return this.NumIndicatorVisibleProperty.GetValue();
		}
		set
		{
			this.NumIndicatorVisibleProperty.SetValue(value);
		}
	}

	public EZData.Property<int> NewsCountProperty
	{
		get
		{
			return this._privateNewsCountProperty;
		}
	}

	public int NewsCount
	{
		get
		{
			return this.NewsCountProperty.GetValue();
		}
		set
		{
			this.NewsCountProperty.SetValue(value);
		}
	}

	public void ClickHandler()
	{
		this.OnClickEvent(this._id);
	}

	public void PressStart()
	{
		this.ClickEffectEnable = true;
	}

	public void PressEnd()
	{
		this.ClickEffectEnable = false;
	}

	private readonly int _id;

	/// <summary>
	/// Assigned by the owning menu; ClickHandler invokes it with _id.
	/// </summary>
	public MainMenuBlockItem.OnClickDel OnClickEvent;

	private readonly EZData.Property<string> _privateLabelProperty = new EZData.Property<string>();

	private readonly EZData.Property<Texture2D> _privateIconSourceProperty = new EZData.Property<Texture2D>();

	private readonly EZData.Property<bool> _privateClickEffectEnableProperty = new EZData.Property<bool>();

	private readonly EZData.Property<bool> _privateNumIndicatorVisibleProperty = new EZData.Property<bool>();

	private readonly EZData.Property<int> _privateNewsCountProperty = new EZData.Property<int>();

	public delegate void OnClickDel(int id);
}
