/*
 * Variant of ActiveBoostItem for the current city's skin boost. Description and icon come from
 * CurrentCity.BoostSkin, while time and progress come from the first user boost whose dictionary
 * category is CitySkin. The item stays active until the city has no BoostSkin, then calls Clean.
 */
using Braredex.Vikings.Server.API.Dictionary;

internal class ActiveSkinBoostItem : ActiveBoostItem {
    public ActiveSkinBoostItem(string prefabName = null)
        : base(BoostType.ShowItemBonuses, prefabName) {
        _isActive = true;
        ProcessCitySkinBoost();

        SetImage(IconTextureProperty, CoreBase.Game.User.CurrentCity.BoostSkin.Skin.CategoryIcon);
    }

    /// <summary>
    /// Does nothing when the city has no skin boost; otherwise it plays the click sound and opens
    /// the skin's info dialog.
    /// </summary>
    public void ActiveBoostClick() {
        if (CoreBase.Game.User.CurrentCity.BoostSkin == null) {
            return;
        }
        
        SoundManager.Instance.PlaySoundByName("click_base");
        PanelManager.CitySkinBoostInfoDialog(CoreBase.Game.User.CurrentCity.BoostSkin.Skin);
    }

    public override void UpdateData() {
        if (CoreBase.Game.User.CurrentCity.BoostSkin == null) {
            _isActive = false;
            Clean();
            return;
        }

        _isActive = true;
        ProcessCitySkinBoost();

        Description = Language.Boosts.ActiveBoostsCitySkins[CoreBase.Game.User.CurrentCity.BoostSkin.Skin.Id];
        SetImage(IconTextureProperty, CoreBase.Game.User.CurrentCity.BoostSkin.Skin.CategoryIcon);
    }

    /// <summary>
    /// Skips boosts whose type is missing from BoostCategories or is not CitySkin. The loop stops
    /// at the first CitySkin boost, so only that one sets time and progress.
    /// </summary>
    private void ProcessCitySkinBoost() {
        foreach (var pair in CoreBase.Game.User.Boosts) {
            BoostCategory category;
            if (!CoreBase.Game.Dictionary.BoostCategories.TryGetValue(pair.Key, out category) || category != BoostCategory.CitySkin) {
                continue;
            }

            Data.BoostData boost;

            if (!CoreBase.Game.User.Boosts.TryGetValue(pair.Key, out boost)) {
                break;
            }
            TimeSeconds = boost.RemainingTime;
            Progress = boost.TotalTime != 0.0 ? 1.0 - boost.RemainingTime / boost.TotalTime : 0.0;
            break;
        }
    }
}
