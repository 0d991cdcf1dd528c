/*
 * A filter control that selects and orders rune stones by their Simple-class boosts. Two static
 * maps, shared by every instance, hold the selection. Counts is keyed by how many boosts a stone
 * has, and Bonuses by character type; each value marks whether that key is included. The first
 * construction seeds both maps with every key set to true. The two buttons open
 * RuneSelectFilterDialog with a copy of a map and an apply callback that replaces the map,
 * refreshes the summary texts and raises Changed. ApplyFilter then uses both maps to pick and sort
 * stones.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Data;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;

public class RuneStashFilter : DynamicControl
{
    /// <summary>
    /// Static, so the selection outlives any single filter instance and ReserveDictionary seeds
    /// only once.
    /// </summary>
    public static Dictionary<int, bool> Counts = new Dictionary<int, bool>();
    public static Dictionary<int, bool> Bonuses = new Dictionary<int, bool>();

    private PanelData _dialogData;

    private readonly EZData.Property<string> _privateBonusTextProperty = new EZData.Property<string>();

    private readonly EZData.Property<string> _privateCountTextProperty = new EZData.Property<string>();

    public event EmptyHandler Changed;

    public RuneStashFilter() : base("BuildingsPanel/RuneShop/Filter/RuneStashFilter")
    {
        ReserveDictionary();
        UpdateTexts();
    }

    public EZData.Property<string> BonusTextProperty
    {
        get { return _privateBonusTextProperty; }
    }

    public string BonusText
    {
        get { return BonusTextProperty.GetValue(); }
        set { BonusTextProperty.SetValue(value); }
    }

    public EZData.Property<string> CountTextProperty
    {
        get { return _privateCountTextProperty; }
    }

    public string CountText
    {
        get { return CountTextProperty.GetValue(); }
        set { CountTextProperty.SetValue(value); }
    }

    public void BonusClick()
    {
        _dialogData = new PanelData();
        _dialogData.Set("caption", Language.Runes_Dialog.BonusesOfRunes);
        // The dialog gets a copy, so its edits reach Bonuses only through the apply callback.
        _dialogData.Set("set", new Dictionary<int, bool>(Bonuses));
        _dialogData.Set("setLanguage", Language.Forge_Dialog.BonusesOfMaterialsForCraft);
        _dialogData.Set("applyCallback",
            new Action<Dictionary<int, bool>>(DialogBonusApplyHandler));
        PanelManager.Instance.OpenPanel(IoCSetup.ResolveType<RuneSelectFilterDialog>(), _dialogData, -1f);
    }

    public void CountClick()
    {
        _dialogData = new PanelData();
        _dialogData.Set("caption", Language.Runes_Dialog.NumberBonuses);
        _dialogData.Set("set", new Dictionary<int, bool>(Counts));
        _dialogData.Set("fitToSet", true);
        _dialogData.Set("setLanguage", Language.Runes_Dialog.QuantityBonus);
        _dialogData.Set("applyCallback",
            new Action<Dictionary<int, bool>>(DialogCountApplyHandler));
        PanelManager.Instance.OpenPanel(IoCSetup.ResolveType<RuneSelectFilterDialog>(), _dialogData, -1f);
    }

    public void DialogBonusApplyHandler(Dictionary<int, bool> set)
    {
        // Dictionary equality here is reference equality. A returned set with the same contents
        // but a different instance still replaces the map and raises Changed.
        if (set.Equals(Bonuses)) return;
        Bonuses = set;
        UpdateTexts();
        FireChanged();
    }

    public void DialogCountApplyHandler(Dictionary<int, bool> set)
    {
        if (set.Equals(Counts)) return;
        Counts = set;
        UpdateTexts();
        FireChanged();
    }

    private void ReserveDictionary()
    {
        // Counts and Bonuses are seeded together, so a non-empty Counts skips both.
        if (Counts.Count != 0) return;
        Counts.Add((int) BonusCount.Value1, true);
        Counts.Add((int) BonusCount.Value2, true);
        Counts.Add((int) BonusCount.Value3, true);

        // The HashSet gathers each character type once across all runes' Simple boosts. Runes with
        // no Simple entry add nothing.
        var charTypeSet = new HashSet<CharacterType>();
        foreach (var kvp in CoreBase.Game.Dictionary.Runes)
        {
            List<StoneBoost> boosts;
            if (!kvp.Value.Boosts.TryGetValue(MaterialClassType.Simple, out boosts)) continue;
            foreach (var boost in boosts)
                charTypeSet.Add(boost.Type);
        }

        foreach (CharacterType type in charTypeSet)
            Bonuses.Add((int) type, true);
    }

    private void UpdateTexts()
    {
        var bonusCount = GetSelectedCount(Bonuses);
        var cnt = GetSelectedCount(Counts);
        // A map counts as "all" only when every entry is true.
        var isAllBonuses = Bonuses.Count == bonusCount;
        var isAllCounts = Counts.Count == cnt;
        BonusText = isAllBonuses
            ? Language.Forge_Dialog.All
            : Language.Runes_Dialog.SelectedParameter + " " + bonusCount;

        if (isAllCounts)
            CountText = Language.Forge_Dialog.All;
        else if (cnt == 0)
            CountText = Language.Runes_Dialog.SelectedParameter + " " + cnt;
        else
        {
            var count = string.Empty;
            // Lists the labels of the included boost counts in order 1 to 3, so Counts {1: true,
            // 2: false, 3: true} gives the labels for 1 and 3 joined by ", ".
            for (var i = (int) BonusCount.Value1; i <= (int) BonusCount.Value3; i++)
            {
                if (!Counts[i]) continue;
                if (!string.IsNullOrEmpty(count)) count += ", ";
                count += Language.Runes_Dialog.QuantityBonus[i];
            }

            CountText = count;
        }
    }

    /// <summary>
    /// Counts the entries whose value is true.
    /// </summary>
    private int GetSelectedCount(Dictionary<int, bool> dict)
    {
        var cnt = 0;
        foreach (var kvp in dict)
            cnt += kvp.Value ? 1 : 0;
        return cnt;
    }

    private void FireChanged()
    {
        if (Changed != null) Changed();
    }

    /// <summary>
    /// Values 1 to 3 are the boost counts used as keys in Counts and walked by UpdateTexts.
    /// </summary>
    public enum BonusCount
    {
        Undefined = 0,
        Value1 = 1,
        Value2 = 2,
        Value3 = 3
    }

    public List<StoneData> ApplyFilter(ICollection stones)
    {
        var fitered = new List<StoneFilter>();

        foreach (StoneData stoneData in stones)
        {
            var boosts = stoneData.Stone.Boosts[MaterialClassType.Simple];
            bool isIncluded;
            // A stone whose boost count is not a key in Counts, such as 4 boosts, is dropped just
            // like one whose count is marked false.
            if (!Counts.TryGetValue(boosts.Count, out isIncluded)) continue;
            if (!isIncluded) continue;

            var checkedBonus = 0;
            foreach (var boost in boosts)
            {
                if (!Bonuses.TryGetValue((int) boost.Type, out isIncluded)) continue;
                if (!isIncluded) continue;
                checkedBonus++;
            }

            // Stones with no included bonus type are dropped.
            if (checkedBonus == 0) continue;
            var filter = new StoneFilter
            {
                Stone = stoneData,
                CheckedBonus = checkedBonus,
                UncheckedBonus = boosts.Count - checkedBonus
            };
            filter.MaxQuality = MaterialClassType.Undefined;
            filter.MaxQualityCount = 0;
            // Keeps the highest class key with a non-zero count, plus that count. Entries with a
            // count of 0 are ignored, and the first non-zero entry always replaces Undefined.
            foreach (var kvp in stoneData.Classes)
            {
                if (kvp.Value == 0) continue;
                if (kvp.Key <= filter.MaxQuality && filter.MaxQuality != MaterialClassType.Undefined) continue;
                filter.MaxQuality = kvp.Key;
                filter.MaxQualityCount = kvp.Value;
            }

            fitered.Add(filter);
        }

        // Ordering: more included bonuses first, then higher top class, then fewer excluded
        // bonuses, then more stones at the top class, and finally name without regard to case. A
        // stone with 2 included bonuses comes before one with 1 whatever its class.
        fitered.Sort(delegate(StoneFilter f1, StoneFilter f2)
        {
            var res = f2.CheckedBonus - f1.CheckedBonus;
            if (res != 0) return res;

            res = f2.MaxQuality - f1.MaxQuality;
            if (res != 0) return res;

            res = f1.UncheckedBonus - f2.UncheckedBonus;
            if (res != 0) return res;

            res = f2.MaxQualityCount - f1.MaxQualityCount;
            if (res != 0) return res;

            return string.Compare(f1.Stone.Stone.Name, f2.Stone.Stone.Name, StringComparison.CurrentCultureIgnoreCase);
        });

        var list = new List<StoneData>(fitered.Count);
        foreach (var filter in fitered)
            list.Add(filter.Stone);

        return list;
    }

    /// <summary>
    /// Sort keys computed once per stone that passed the filter.
    /// </summary>
    private class StoneFilter
    {
        public StoneData Stone;
        public int CheckedBonus;
        public int UncheckedBonus;
        public MaterialClassType MaxQuality;
        public int MaxQualityCount;
    }
}
