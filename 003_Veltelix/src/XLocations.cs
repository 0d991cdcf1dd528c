/*
 * Supplies the Locations group's texts as two JSONArray properties, Description and Name. Each
 * getter fills its array once through Language.AddRange from a fixed comma-separated list of
 * listId keys, keeps it in a private field and returns that same object on every later read. The
 * constructor sets nothing, so each instance starts with both fields null and builds its own
 * arrays.
 */
using SimpleJson;

/// <summary>
/// Texts of the Locations group. The first commit names no key for them, so each has a key of its own
/// above the keys the other groups use; the language file holds them all.
/// </summary>
public class XLocations
{
    public XLocations()
    {
    }

    /// <summary>
    /// Whether AddRange runs depends only on the null check on _Description, so it runs at most
    /// once per instance.
    /// </summary>
    public JSONArray Description
    {
        get
        {
            if (this._Description != null)
            {
                return this._Description;
            }
            // The new array is stored in the field before AddRange fills it. Every caller then
            // gets this same object, so a caller that changes it changes what every later read of
            // Description returns.
            this._Description = new JSONArray();
            // The keys run in order from id20519 to id20646, written as one string with commas and
            // no spaces.
            Language.AddRange(this._Description, "id20519,id20520,id20521,id20522,id20523,id20524,id20525,id20526,id20527,id20528,id20529,id20530,id20531,id20532,id20533,id20534,id20535,id20536,id20537,id20538,id20539,id20540,id20541,id20542,id20543,id20544,id20545,id20546,id20547,id20548,id20549,id20550,id20551,id20552,id20553,id20554,id20555,id20556,id20557,id20558,id20559,id20560,id20561,id20562,id20563,id20564,id20565,id20566,id20567,id20568,id20569,id20570,id20571,id20572,id20573,id20574,id20575,id20576,id20577,id20578,id20579,id20580,id20581,id20582,id20583,id20584,id20585,id20586,id20587,id20588,id20589,id20590,id20591,id20592,id20593,id20594,id20595,id20596,id20597,id20598,id20599,id20600,id20601,id20602,id20603,id20604,id20605,id20606,id20607,id20608,id20609,id20610,id20611,id20612,id20613,id20614,id20615,id20616,id20617,id20618,id20619,id20620,id20621,id20622,id20623,id20624,id20625,id20626,id20627,id20628,id20629,id20630,id20631,id20632,id20633,id20634,id20635,id20636,id20637,id20638,id20639,id20640,id20641,id20642,id20643,id20644,id20645,id20646");
            return this._Description;
        }
    }

    public JSONArray Name
    {
        get
        {
            if (this._Name != null)
            {
                return this._Name;
            }
            this._Name = new JSONArray();
            // Name's keys start at id20647, right after Description's last key, and run to
            // id20774.
            Language.AddRange(this._Name, "id20647,id20648,id20649,id20650,id20651,id20652,id20653,id20654,id20655,id20656,id20657,id20658,id20659,id20660,id20661,id20662,id20663,id20664,id20665,id20666,id20667,id20668,id20669,id20670,id20671,id20672,id20673,id20674,id20675,id20676,id20677,id20678,id20679,id20680,id20681,id20682,id20683,id20684,id20685,id20686,id20687,id20688,id20689,id20690,id20691,id20692,id20693,id20694,id20695,id20696,id20697,id20698,id20699,id20700,id20701,id20702,id20703,id20704,id20705,id20706,id20707,id20708,id20709,id20710,id20711,id20712,id20713,id20714,id20715,id20716,id20717,id20718,id20719,id20720,id20721,id20722,id20723,id20724,id20725,id20726,id20727,id20728,id20729,id20730,id20731,id20732,id20733,id20734,id20735,id20736,id20737,id20738,id20739,id20740,id20741,id20742,id20743,id20744,id20745,id20746,id20747,id20748,id20749,id20750,id20751,id20752,id20753,id20754,id20755,id20756,id20757,id20758,id20759,id20760,id20761,id20762,id20763,id20764,id20765,id20766,id20767,id20768,id20769,id20770,id20771,id20772,id20773,id20774");
            return this._Name;
        }
    }

    /// <summary>
    /// Stays null until Description is first read, and nothing in this class resets it afterwards.
    /// </summary>
    private JSONArray _Description;

    /// <summary>
    /// Follows the same rule for Name. A second XLocations instance keeps its own fields and builds
    /// its own arrays.
    /// </summary>
    private JSONArray _Name;
}
