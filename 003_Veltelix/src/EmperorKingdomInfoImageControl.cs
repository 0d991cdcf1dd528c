/*
 * Shows the icon of the wonder that belongs to the throne kingdom. The image is set once in the
 * constructor. ThroneKingdom must be non-null here. If the dictionary has no wonder of that type,
 * TryGetValue leaves value null and no image is set.
 */
using Data;
using EZData;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;

public class EmperorKingdomInfoImageControl : DynamicControl
{
	private readonly Property<UnityEngine.Texture2D> _privateImageProperty = new Property<UnityEngine.Texture2D>();

	public Property<UnityEngine.Texture2D> ImageProperty => _privateImageProperty;

	public UnityEngine.Texture2D Image
	{
		get
		{
			return ImageProperty.GetValue();
		}
		set
		{
			ImageProperty.SetValue(value);
		}
	}

	public EmperorKingdomInfoImageControl()
		: base("Kingdoms/Emperor/EmperorKingdomInfoImageControl")
	{
		DictionaryInfo.Wonder value;
		Data.KingdomData throneKingdom = DataHelper.ThroneKingdom;
		CoreBase.Game.Dictionary.Wonders.TryGetValue(throneKingdom.WonderType, out value);
		if (value != null)
		{
			SetImage(ImageProperty, value.EmailIcon);
		}
	}
}
