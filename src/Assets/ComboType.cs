/*
 * Numbers the card combinations, with zero for an unknown one.
 */
using Assets;

namespace Assets {
    public enum ComboType {
        UnKnown = 0,
        Straight = 1,
        Flash = 2,
        FullHouse = 3,
        StraightFlash = 4,
        FourOfAKind = 5
    }
}
