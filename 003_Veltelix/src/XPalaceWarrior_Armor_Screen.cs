/*
 * Supplies the labels for the palace warrior armor screen as string properties. Each property is a
 * direct lookup of one fixed key in Language.listId, cast to string. Nothing is cached or shared
 * between calls, so instances are interchangeable.
 */
using System;
using Random = UnityEngine.Random;

public class XPalaceWarrior_Armor_Screen
{
    public string AttackOfInfantry
    {
        get
        {
            return (string)Language.listId["id2607"];
        }
    }
    
    public string AttackOfSiege
    {
        get
        {
            return (string)Language.listId["id2608"];
        }
    }
    
    public string Bonuses
    {
        get
        {
            return (string)Language.listId["id5321"];
        }
    }
    
    public string DefenceOfCavalry
    {
        get
        {
            // DefenceOfCavalry and DefenceOfMarksman use neighbouring keys in reverse of their
            // listed order, id2610 and id2609. Swapping the two keys would swap the labels shown.
            return (string)Language.listId["id2610"];
        }
    }
    
    public string DefenceOfMarksman
    {
        get
        {
            return (string)Language.listId["id2609"];
        }
    }
    
    public string EconomicBonuses
    {
        get
        {
            return (string)Language.listId["id2606"];
        }
    }
    
    public string Equipped_Text
    {
        get
        {
            return (string)Language.listId["id13707"];
        }
    }
    
    public string MilitaryBonuses
    {
        get
        {
            return (string)Language.listId["id2605"];
        }
    }
    
    public string ProductionOfFood
    {
        get
        {
            // The three production labels are food id2612, wood id2613 and stone id2614, in that
            // key order, which differs from the order of the properties here.
            return (string)Language.listId["id2612"];
        }
    }
    
    public string ProductionOfStone
    {
        get
        {
            return (string)Language.listId["id2614"];
        }
    }
    
    public string ProductionOfWood
    {
        get
        {
            return (string)Language.listId["id2613"];
        }
    }
    
    public string RequiredHeroLevel
    {
        get
        {
            // RequiredHeroLevel and Bonuses come from a later key range, id5320 and id5321, than
            // the stat labels, but they are read the same way.
            return (string)Language.listId["id5320"];
        }
    }
    
    public string SpeedOfCraft
    {
        get
        {
            return (string)Language.listId["id2611"];
        }
    }
    
    public string Type
    {
        get
        {
            return (string)Language.listId["id2604"];
        }
    }
}
