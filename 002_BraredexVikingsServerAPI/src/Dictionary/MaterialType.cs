/*
 * Names 32 materials by number only, and each name's suffix equals its integer value, so casting 7
 * gives Material7. 0 is undefined, and any integer above 32 casts to an unnamed value that
 * Enum.IsDefined rejects.
 */
namespace Braredex.Vikings.Server.API.Dictionary {
    public enum MaterialType {
        Undefined = 0,
        Material1 = 1,
        Material2 = 2,
        Material3 = 3,
        Material4 = 4,
        Material5 = 5,
        Material6 = 6,
        Material7 = 7,
        Material8 = 8,
        Material9 = 9,
        Material10 = 10,
        Material11 = 11,
        Material12 = 12,
        Material13 = 13,
        Material14 = 14,
        Material15 = 15,
        Material16 = 16,
        Material17 = 17,
        Material18 = 18,
        Material19 = 19,
        Material20 = 20,
        Material21 = 21,
        Material22 = 22,
        Material23 = 23,
        Material24 = 24,
        Material25 = 25,
        Material26 = 26,
        Material27 = 27,
        Material28 = 28,
        Material29 = 29,
        Material30 = 30,
        Material31 = 31,
        Material32 = 32
    }
}
