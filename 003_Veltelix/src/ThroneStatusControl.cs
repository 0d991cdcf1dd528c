/*
 * Binds a status line, timer text, timer flag and wonder image for a world location to its prefab.
 * CreateControls builds the status string from the location's wonder state and loads the small
 * wonder icon found from the location's kingdom coordinate. Data.WorldLocation and its Data must
 * be set before CreateControls runs. The enter click opens the throne panel for the location.
 */
using Data;
using EZData;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;

public class ThroneStatusControl : DynamicControl
{
	private readonly global::EZData.Property<string> _privateStatusProperty = new global::EZData.Property<string>();

	private readonly global::EZData.Property<string> _privateTimeTextProperty = new global::EZData.Property<string>();

	private readonly global::EZData.Property<bool> _privateTimerVisibleProperty = new global::EZData.Property<bool>();

	private readonly global::EZData.Property<Texture2D> _privateImageProperty = new global::EZData.Property<Texture2D>();

	public ThroneStatusControl() : base("World/Wonder/WonderSatusBlock")
	{
	}

	public global::EZData.Property<string> StatusProperty
	{
		get
		{
			return this._privateStatusProperty;
		}
	}

	public string Status
	{
		get
		{
			return this.StatusProperty.GetValue();
		}
		set
		{
			this.StatusProperty.SetValue(value);
		}
	}

	public global::EZData.Property<string> TimeTextProperty
	{
		get
		{
			return this._privateTimeTextProperty;
		}
	}

	public string TimeText
	{
		get
		{
			return this.TimeTextProperty.GetValue();
		}
		set
		{
			this.TimeTextProperty.SetValue(value);
		}
	}

	public global::EZData.Property<bool> TimerVisibleProperty
	{
		get
		{
			return this._privateTimerVisibleProperty;
		}
	}

	public bool TimerVisible
	{
		get
		{
			return this.TimerVisibleProperty.GetValue();
		}
		set
		{
			this.TimerVisibleProperty.SetValue(value);
		}
	}

	public global::EZData.Property<Texture2D> ImageProperty
	{
		get
		{
			return this._privateImageProperty;
		}
	}

	public Texture2D Image
	{
		get
		{
			return this.ImageProperty.GetValue();
		}
		set
		{
			this.ImageProperty.SetValue(value);
		}
	}

	public virtual void EnterClick()
	{
		PanelManager.ShowWorldThronePanel(this.Data.WorldLocation, false);
	}

	/// <summary>
	/// Wraps the state text in a color tag opened with [A02B23] and closed with [-]. An occupied
	/// location reads as captured by you only when its owner's id equals the current player's; a
	/// null owner counts as someone else. States not listed add no text, which leaves an empty
	/// colored span.
	/// </summary>
	protected virtual void SetStatus()
	{
		this.Status = "[A02B23]";
		switch (this.Data.WorldLocation.Data.WonderState)
		{
			case WonderLocationState.NotCaptured:
			{
				this.Status += Language.EmperorKingdom.Status_NotCaptured;
				break;
			}
			case WonderLocationState.Occupied:
			{
				if (this.Data.WorldLocation.Data.User == null || this.Data.WorldLocation.Data.User.Id != CoreBase.Game.User.Id)
				{
					this.Status += Language.EmperorKingdom.Status_Captured;
				}
				else
				{
					this.Status += Language.EmperorKingdom.Status_CapturedByYou;
				}
				break;
			}
			case WonderLocationState.UnderConstruction:
			{
				this.Status += Language.EmperorKingdom.Status_Unavailable;
				break;
			}
		}
		this.Status += "[-]";
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		this.SetStatus();
		// The point's Z coordinate is what GetWonderByKingdom receives. The resulting wonder's
		// small email icon becomes the image.
		DictionaryInfo.Wonder wonderByKingdom = DataHelper.GetWonderByKingdom(this.Data.WorldLocation.Point.Z);
		this.SetImage(this.ImageProperty, wonderByKingdom.EmailIconSmall, false);
	}
}
