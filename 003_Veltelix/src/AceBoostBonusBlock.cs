/*
 * A variant of AceBonusBlock for the boost info dialog that uses its own prefabs for the block and
 * its section headers, and places each pantheon link on a separate line.
 */
using Braredex.Vikings.Server.API.Pantheon;
using System;
using UnityEngine;

public class AceBoostBonusBlock : AceBonusBlock
{
  public AceBoostBonusBlock(DictionaryInfo.Ace ace, bool withUpgradeInfo = true, string prefab = "Aces/AcePanel/Bonuses/AceBoostBonusBlock") : base(ace, withUpgradeInfo, prefab)
  {
  }
  
  //For overriding in new blocks (temples boosts list)
  protected override string HeadPrefab
  {
    get
    {
      return "Aces/AcePanel/Bonuses/AceBoostBonusHead";
    }
  }
  
  protected override string FormatPantheonBonusName(PantheonType enemyType)
  {
    var caption = Language.PantheonAes.PantheonType_OffenseAgainstWithLinks[(int)enemyType].Value;
    // The leading newline pushes each link below the caption text; the styling is otherwise the
    // same as the base version.
    return caption.Replace("[url=", "\n[u][ffe49c][url=").Replace("[/url]", "[/url][-][/u]");
  }
}
