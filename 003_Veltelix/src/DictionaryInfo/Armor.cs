/*
 * Builds an armor definition from a JSON dictionary record. The constructor reads scalar fields,
 * groups material boosts by character type, counts crafting materials and armors, takes resource
 * and money prices from the first two obtain entries, finds an alliance city recipe requirement
 * and fills a per-class effect table. The query methods then read those collections: two boost
 * lookups scan MaterialBoosts, and the generic GetBoostsValue sums Effects entries after matching
 * them against the game's shared effect dictionary. Name and IsLearned consult outside state
 * (language tables, DataHelper) when accessed rather than at construction.
 */
using System;
using System.Collections.Generic;
using Braredex.Vikings.Server.API.Dictionary;
using SimpleJson;
using Braredex.Vikings.Server.API.Effects;

namespace DictionaryInfo
{
    public class Armor
    {
        /// <summary>
        /// Set only when Obtains.Virtual lists an alliance city recipe requirement; stays null
        /// otherwise, which makes IsLearned true.
        /// </summary>
        public readonly AllianceCityRecipeRequirement RecipeRequirement;
        /// <summary>
        /// Keyed by material id; a material listed several times keeps one entry whose Value counts
        /// the extra listings.
        /// </summary>
        public readonly Dictionary<int, MaterialSimplePrice> MaterialSimplePrices = new Dictionary<int, MaterialSimplePrice>();
        public readonly Dictionary<int, ArmorSimplePrice> ArmorSimplePrices = new Dictionary<int, ArmorSimplePrice>();
        /// <summary>
        /// Boosts grouped by the character type read from each boost's "_id"; a type with no boosts
        /// has no key.
        /// </summary>
        public readonly Dictionary<CharacterType, List<MaterialBoost>> MaterialBoosts = new Dictionary<CharacterType, List<MaterialBoost>>(EnumComparer.CharacterType);
        /// <summary>
        /// Class type to (effect id to value). Left empty when the record has no effects array,
        /// otherwise holds a dictionary for every MaterialClassType value.
        /// </summary>
        public readonly Dictionary<MaterialClassType, Dictionary<int, float>> Effects = new Dictionary<MaterialClassType, Dictionary<int, float>>(EnumComparer.MaterialClassType);

        private string _name;

        public Armor(JSONNode data)
        {
            Id = data["_id"].AsInt;

            Category = (ArmorCategory) data["category"].AsInt;
            IconURL = data["icon"].Value;

            Price = data["price"].AsFloat;
            ProtectionType = (ProtectionType) data["protectionType"].AsInt;
            MaterialClass = (MaterialClassType) data["materialClassType"].AsInt;
            MinHeroLevel = data["minHeroLevel"].AsInt;
            Accessory = data["accessory"].AsInt;
            Enabled = data["enabled"].AsBool;
            Destroyable = data["destroyable"].AsBool;

            // Obtain entries are read by position: the first supplies the time here, and the
            // second is read below for prices.
            Time = data["obtainsContainer"]["obtains"][0]["time"].AsInt;

            var boosts = data["boosts"].AsArray;
            for (int i = 0, count = boosts.Count; i < count; i++)
            {
                JSONNode boost = boosts[i];
                var b = new MaterialBoost(boost);
                if (!MaterialBoosts.ContainsKey(b.Type))
                    MaterialBoosts.Add(b.Type, new List<MaterialBoost>());
                MaterialBoosts[b.Type].Add(b);
            }

            var prices = data["craftMaterials"].AsArray;
            for (int i = 0, count = prices.Count; i < count; i++)
            {
                JSONNode json = prices[i];
                var price = new MaterialSimplePrice(json);
                // A repeated material id keeps the first entry and adds one to its Value per
                // repeat instead of adding the repeat's own value; e.g. three entries for id 7
                // give the first entry's Value plus 2.
                if (!MaterialSimplePrices.ContainsKey(price.MaterialId))
                    MaterialSimplePrices[price.MaterialId] = price;
                else
                    MaterialSimplePrices[price.MaterialId].Value++;
            }

            // Armor ingredients are optional, so ArmorSimplePrices stays empty for records without
            // "craftArmors"; repeated armor ids are counted the same way as materials.
            if (data.ContainsKey("craftArmors"))
            {
                prices = data["craftArmors"].AsArray;
                for (int i = 0, count = prices.Count; i < count; i++)
                {
                    JSONNode json = prices[i];
                    ArmorSimplePrice price = new ArmorSimplePrice(json);
                    if (!ArmorSimplePrices.ContainsKey(price.ArmorId))
                        ArmorSimplePrices[price.ArmorId] = price;
                    else
                        ArmorSimplePrices[price.ArmorId].Value++;
                }
            }

            // Prices from the second obtain entry are read first; a resource price found here is
            // replaced by one from the first entry in the next loop, so the first entry wins when
            // both have one. Within one array the last entry of a type wins.
            prices = data["obtainsContainer"]["obtains"][1]["prices"].AsArray;
            for (int i = 0, count = prices.Count; i < count; i++)
            {
                JSONNode json = prices[i];
                var priceType = (PriceType) json["type"].AsInt;
                switch (priceType)
                {
                    case PriceType.Resources:
                        ResourcePrice = new ResourcePrice(json);
                        break;
                    case PriceType.Money:
                        MoneyPrice = new MoneyPrice(json);
                        break;
                }
            }

            // Only resource prices are taken from the first entry; the money price, if any, comes
            // solely from the second. The continue just moves on to the next price.
            prices = data["obtainsContainer"]["obtains"][0]["prices"].AsArray;
            for (int i = 0, count = prices.Count; i < count; i++)
            {
                JSONNode json = prices[i];
                var priceType = (PriceType) json["type"].AsInt;
                switch (priceType)
                {
                    case PriceType.Resources:
                        ResourcePrice = new ResourcePrice(json);
                        continue;
                }
            }


            Obtains = Obtains.Parse(data, "obtainsContainer");
            // When Obtains.Virtual is null no recipe requirement is searched for and
            // RecipeRequirement stays null.
            List<RequirementBase> requirements = Obtains.Virtual != null ? Obtains.Virtual.Requirements : null;
            if (requirements != null)
            {
                for (int i = 0; i < requirements.Count; i++)
                {
                    if (requirements[i].Type != RequirementType.AllianceCityRecipe)
                        continue;

                    // Only the first AllianceCityRecipe requirement is kept; the as-cast leaves
                    // null if that entry is not an AllianceCityRecipeRequirement.
                    RecipeRequirement = requirements[i] as AllianceCityRecipeRequirement;
                    break;
                }
            }

            var efects = data["effects"].AsArray;
            if (efects != null)
            {
                // Pre-filling every class type lets Effects[classType] below index without a
                // ContainsKey check, and gives later lookups an empty dictionary instead of a
                // miss.
                Effects.Clear();
                foreach (MaterialClassType value in Enum.GetValues(typeof (MaterialClassType)))
                    Effects.Add(value, new Dictionary<int, float>());

                foreach (JSONNode efect in efects)
                {
                    int effectId = efect["_id"].AsInt;
                    var values = efect["values"].AsArray;
                    foreach (JSONNode value in values)
                    {
                        var classType = (MaterialClassType) value["materialClassType"].AsInt;
                        float val = value["value"].AsFloat;

                        // An effect that lists the same class type twice keeps the last value.
                        Effects[classType][effectId] = val;
                    }
                }
            }
        }

        public int Id { get; private set; }

        public string Name
        {
            get
            {
                // The lookup is cached after the first non-empty result; an empty or null name is
                // looked up again on each access.
                if (string.IsNullOrEmpty(_name))
                    _name = Language.Armors.Armors_Name[Id];
                return _name;
            }
        }

        public string IconURL { get; private set; }

        public ProtectionType ProtectionType { get; private set; }

        public MaterialClassType MaterialClass { get; private set; }

        public int MinHeroLevel { get; private set; }

        public int Accessory { get; private set; }

        public bool Enabled { get; private set; }

        public bool Destroyable { get; private set; }

        public float Time { get; private set; }

        public float Price { get; private set; }

        public ResourcePrice ResourcePrice { get; private set; }

        public MoneyPrice MoneyPrice { get; private set; }

        public bool IsLearned
        {
            // True when no recipe is required; otherwise asks DataHelper on every access, so the
            // answer follows whatever it reports at that moment.
            get { return RecipeRequirement == null || DataHelper.HasAllianceCityRecipe(RecipeRequirement.RecipeId); }
        }

        public Obtains Obtains { get; private set; }

        public ArmorCategory Category { get; set; }

        /// <summary>
        /// Lazily yields boosts of the given class across all character types in dictionary
        /// iteration order; nothing runs until the result is enumerated.
        /// </summary>
        public IEnumerable<MaterialBoost> GetBoostsByMaterialClassType(MaterialClassType classType)
        {
            foreach (var boost in MaterialBoosts)
            {
                foreach (var materialBoost in boost.Value)
                {
                    if (materialBoost.ClassType == classType)
                        yield return materialBoost;
                }
            }
        }

        /// <summary>
        /// Returns the value of the first boost matching both class and character type, not a sum;
        /// 0 when none matches.
        /// </summary>
        public float GetBoostsValue(MaterialClassType classType, CharacterType characterType)
        {
            foreach (var boost in MaterialBoosts)
            {
                foreach (var materialBoost in boost.Value)
                {
                    if (classType != materialBoost.ClassType || characterType != materialBoost.Type)
                        continue;

                    return materialBoost.Value;
                }
            }
            return 0;
        }

        /// <summary>
        /// Sums the values stored for classType, skipping effect ids missing from the game's effect
        /// dictionary, not of type T, with another bonus type, rejected by filter, or not fitting
        /// role. E.g. entries 12 to 0.1 and 15 to 0.05 that both pass give 0.15; a class absent
        /// from Effects gives 0.
        /// </summary>
        public float GetBoostsValue<T>(MaterialClassType classType, EffectBonusType type, EffectRole role = EffectRole.Any, Predicate<T> filter = null) where T : Effect
        {
            Dictionary<int, float> dictionary;
            if (!Effects.TryGetValue(classType, out dictionary))
                return 0;

            float value = 0;
            foreach (var efect in dictionary)
            {
                Effect effect;
                if (!CoreBase.Game.Dictionary.Effects.TryGetValue(efect.Key, out effect))
                    continue;

                var fixedEffect = effect as T;
                if (fixedEffect == null)
                    continue;

                if (fixedEffect.BonusType != type)
                    continue;

                if (filter != null && !filter(fixedEffect))
                    continue;

                // The role check is given the stored value, not the effect object.
                if (!DataHelper.IsFitToEffectRole(role, efect.Value))
                    continue;

                value += efect.Value;
            }

            return value;
        }
    }
}

/// <summary>
/// One entry of an armor's "boosts" array; Type is the character type the boost applies to, taken
/// from the entry's "_id".
/// </summary>
public class MaterialBoost
{
    public MaterialBoost(JSONNode data)
    {
        Type = (CharacterType) data["_id"].AsInt;
        Value = data["value"].AsFloat;
        ClassType = (MaterialClassType) data["materialClassType"].AsInt;
    }

    public CharacterType Type { get; private set; }

    public float Value { get; private set; }

    public MaterialClassType ClassType { get; private set; }
}
