/*
 * One cell in a hero skin picker. A real skin loads its icon, or its preview image for
 * preview-type skins, into the bindable Icon and keeps the click callback. A null skin gives a
 * locked placeholder that ignores clicks. PressStart and PressEnd toggle a bindable flag for the
 * press effect.
 */
using DictionaryInfo;
using Braredex.Vikings.Server.API;

public class SkinItem : DynamicControl
{
	private readonly ParameterHandler<SkinItem> _clickedHandler;

	public HeroSkin Skin
	{
		get;
		private set;
	}

	public EZData.Property<UnityEngine.Texture2D> IconProperty
	{
		get;
	} = new EZData.Property<UnityEngine.Texture2D>();

	public UnityEngine.Texture2D Icon
	{
		get
		{
			return IconProperty.GetValue();
		}
		set
		{
			IconProperty.SetValue(value);
		}
	}

	public EZData.Property<bool> IsSelectedProperty
	{
		get;
	} = new EZData.Property<bool>();

	public bool IsSelected
	{
		get
		{
			return IsSelectedProperty.GetValue();
		}
		set
		{
			IsSelectedProperty.SetValue(value);
		}
	}

	public EZData.Property<bool> ClickEffectEnableProperty
	{
		get;
	} = new EZData.Property<bool>();

	public bool ClickEffectEnable
	{
		get
		{
			return ClickEffectEnableProperty.GetValue();
		}
		set
		{
			ClickEffectEnableProperty.SetValue(value);
		}
	}

	public EZData.Property<bool> IsLockProperty
	{
		get;
	} = new EZData.Property<bool>();

	public bool IsLock
	{
		get
		{
			return IsLockProperty.GetValue();
		}
		set
		{
			IsLockProperty.SetValue(value);
		}
	}

	public SkinItem(HeroSkin skin, ParameterHandler<SkinItem> clickedHandler)
		: base("Hero/SkinItem")
	{
		Skin = skin;
		if (Skin != null)
		{
			// The handler is stored only for real skins, so Click on a locked cell does nothing.
			_clickedHandler = clickedHandler;
			string skinPath = skin.Icon;
			if (skin.SkinType == HeroSkinType.PREVIEW)
			{
				skinPath = skin.Preview;
			}
			SetImage(IconProperty, skinPath, false);
		}
		else
		{
			IsLock = true;
		}
	}

	public void Click()
	{
		if (_clickedHandler != null && Skin != null)
		{
			_clickedHandler(this);
			// The click sound plays after the handler returns.
			SoundManager.Instance.PlaySoundByName("click_base", string.Empty, null);
		}
	}

	public void PressStart()
	{
		ClickEffectEnable = true;
	}

	public void PressEnd()
	{
		ClickEffectEnable = false;
	}
}
