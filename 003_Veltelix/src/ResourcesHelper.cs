/*
 * Static helpers for shop resource items and for resource presentation. GetResourceItems filters
 * the dictionary items and sorts them with a comparison the caller supplies, such as
 * CitySkinsComparison, which reads the user's owned items. The remaining methods map resource
 * types to icon names, localized titles and image paths, and return an empty string for any value
 * they don't list.
 */
using System;
using System.Collections.Generic;
using Data;
using DictionaryInfo;
using Braredex.Vikings.Server.API.Dictionary;

public class ResourcesHelper
{
  /// <summary>
  /// Keeps items of the given type that can be used in the shop. A Competitive item is kept only if
  /// the user already owns it.
  /// </summary>
  public static List<Item> GetResourceItems( ItemType type, Comparison<Item> comparison )
  {
    var result = new List<Item>();
    foreach( var itemInfo in CoreBase.Game.Dictionary.Items )
    {
      if( itemInfo.Value.Type != type )
        continue;

      if( !itemInfo.Value.IsUseShop )
        continue;

      // Ownership is checked by the item id being present in the user's item map.
      if( itemInfo.Value.AccessType == ItemAccessTypes.Competitive && !CoreBase.Game.User.Items.ContainsKey( itemInfo.Value.Id ) )
        continue;

      result.Add( itemInfo.Value );
    }
    // List.Sort is not stable, so items that the comparison calls equal may come back in any
    // order.
    result.Sort( comparison );

    return result;
  }

  /// <summary>
  /// Owned items come before unowned ones, and among owned items the competitive ones come first.
  /// Example: owned competitive against owned regular gives -1, and owned regular against owned
  /// competitive gives 1.
  /// </summary>
  public static int CitySkinsComparison( Item it1, Item it2 )
  {
    ItemData it1Data;
    CoreBase.Game.User.Items.TryGetValue( it1.Id, out it1Data );
    ItemData it2Data;
    CoreBase.Game.User.Items.TryGetValue( it2.Id, out it2Data );

    // Two unowned items compare equal, so the order of unowned items is not fixed.
    if( it1Data == null && it2Data == null )
      return 0;
    if( it1Data != null && it2Data == null )
      return -1;
    if( it1Data == null && it2Data != null )
      return 1;
    // An owned competitive it1 comes first, unless it2 is competitive too.
    if( it1Data != null && it1.AccessType == ItemAccessTypes.Competitive )
      return it2.AccessType == ItemAccessTypes.Competitive ? 0 : -1;
    // Reached when both are owned and it1 is not competitive. A competitive it2 then comes first.
    if( it2.AccessType == ItemAccessTypes.Competitive )
      return 1;

    return 0;
  }

  /// <summary>
  /// Production icon sprite name for each of the five base resources.
  /// </summary>
  public static string GetIcon(Braredex.Vikings.Server.API.Dictionary.ResourceType resourceType)
  {
    switch( resourceType )
    {
      case Braredex.Vikings.Server.API.Dictionary.ResourceType.Food:
        return "icon_17_food_production";
      case Braredex.Vikings.Server.API.Dictionary.ResourceType.Iron:
        return "icon_20_metal_production";
      case Braredex.Vikings.Server.API.Dictionary.ResourceType.Silver:
        return "icon_21_silver_production";
      case Braredex.Vikings.Server.API.Dictionary.ResourceType.Stone:
        return "icon_19_stone_production";
      case Braredex.Vikings.Server.API.Dictionary.ResourceType.Wood:
        return "icon_18_wood_production";
    }
    return string.Empty;
  }

  /// <summary>
  /// Plain resource sprite name, as opposed to the production icon from GetIcon.
  /// </summary>
  public static string GetResourceIcon(Braredex.Vikings.Server.API.Dictionary.ResourceType resourceType)
  {
    switch( resourceType )
    {
      case Braredex.Vikings.Server.API.Dictionary.ResourceType.Food:
        return "resource_food";
      case Braredex.Vikings.Server.API.Dictionary.ResourceType.Iron:
        return "resource_iron";
      case Braredex.Vikings.Server.API.Dictionary.ResourceType.Silver:
        return "resource_silver";
      case Braredex.Vikings.Server.API.Dictionary.ResourceType.Stone:
        return "resource_stone";
      case Braredex.Vikings.Server.API.Dictionary.ResourceType.Wood:
        return "resource_wood";
    }
    return string.Empty;
  }

  /// <summary>
  /// Iron maps to the Metal text, not to a string named after Iron.
  /// </summary>
  public static string GetTitleText(Braredex.Vikings.Server.API.Dictionary.ResourceType resourceType)
  {
    switch( resourceType )
    {
      case Braredex.Vikings.Server.API.Dictionary.ResourceType.Food:
        return Language.Common.Food;
      case Braredex.Vikings.Server.API.Dictionary.ResourceType.Silver:
        return Language.Common.Silver;
      case Braredex.Vikings.Server.API.Dictionary.ResourceType.Wood:
        return Language.Common.Wood;
      case Braredex.Vikings.Server.API.Dictionary.ResourceType.Stone:
        return Language.Common.Stone;
      case Braredex.Vikings.Server.API.Dictionary.ResourceType.Iron:
        return Language.Common.Metal;
    }
    return string.Empty;
  }

  /// <summary>
  /// Alliance resources use the clan city text entries, with each base resource mapped to its own
  /// clan city name.
  /// </summary>
  public static string GetTitleText(Braredex.Vikings.Server.API.Dictionary.AllianceResourceType resourceType)
  {
    switch( resourceType )
    {
      case Braredex.Vikings.Server.API.Dictionary.AllianceResourceType.Food:
        return Language.ClanCity.Drink;
      case Braredex.Vikings.Server.API.Dictionary.AllianceResourceType.Wood:
        return Language.ClanCity.Broose;
      case Braredex.Vikings.Server.API.Dictionary.AllianceResourceType.Iron:
        return Language.ClanCity.Steel;
      case Braredex.Vikings.Server.API.Dictionary.AllianceResourceType.Stone:
        return Language.ClanCity.Plate;
      case Braredex.Vikings.Server.API.Dictionary.AllianceResourceType.Silver:
        return Language.ClanCity.Toriars;
    }
    return string.Empty;
  }

  /// <summary>
  /// Fixed sprite name for the clan power icon.
  /// </summary>
  public static string GetClanPowerIcon()
  {
    return "power_of_clan";
  }

  /// <summary>
  /// Most items use their id as the sprite name. The alliance city drawing item uses a named sprite instead.
  /// </summary>
  public static string GetItemSprite(int itemId)
  {
    // The act item case returns the same id string as the default path.
    switch( itemId )
    {
      case Veltelix.Framework.Constants.AllianceCityActItemId:
        return itemId.ToString();
      case Veltelix.Framework.Constants.AllianceCityDrawingItemId:
        return "coal";
    }
    return itemId.ToString();
  }

  /// <summary>
  /// Paths of the large market images for each resource.
  /// </summary>
  public static String GetBigImagePath(Braredex.Vikings.Server.API.Dictionary.ResourceType resourceType)
  {
    switch( resourceType )
    {
      case Braredex.Vikings.Server.API.Dictionary.ResourceType.Food:
        return "market/market_food";
      case Braredex.Vikings.Server.API.Dictionary.ResourceType.Wood:
        return "market/market_wood";
      case Braredex.Vikings.Server.API.Dictionary.ResourceType.Iron:
        return "market/market_metal";
      case Braredex.Vikings.Server.API.Dictionary.ResourceType.Stone:
        return "market/market_stone";
      case Braredex.Vikings.Server.API.Dictionary.ResourceType.Silver:
        return "market/market_silver";
    }
    return string.Empty;
  }
}
