/*
 * Plain data record for one card: names, value strings, rank, order, suit character, positions,
 * points and play state, with no methods.
 */
namespace Assets
{
    public class Card
    {
        public string Name;
        public bool IsPlayed;
        public string UIName;
        public string Value;
        public string ValueForStraight;
        public int Rank;
        public int Order;
        public char Sign;
        public int Position;
        public int DisplayPosition;
        public int Points;
        public bool IsAllowed;
        public int PlayedByPosition;
    }
}
