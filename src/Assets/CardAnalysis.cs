/*
 * Records the results of a hand analysis as fields only: boolean flags stand beside fixed-size
 * card arrays of one, two or five slots, with a combo type, a list of ints and a pass flag.
 * Nothing in this class fills them.
 */
using System.Collections.Generic;

namespace Assets
{
    public class CardAnalysis
    {
        public bool IsFirstCardExists;
        /// <summary>
        /// Each array is allocated when the object is built, and its slots stay null until code
        /// sets them.
        /// </summary>
        public Card[] FirstCard = new Card[1];

        public bool IsDoubleWithFirstCardExists;
        public Card[] DoubleWithFirstCard = new Card[2];

        public bool IsComboWithFirstCardExists;
        public ComboType ComboType;
        public Card[] ComboCardsWithFirstCard = new Card[5];


        public bool IsSingleCardExists;
        public bool IsBiggerSingleCardExists;
        public Card[] SingleCard = new Card[1];

        public bool IsDoubleExists;
        public bool IsBiggerDoubleExists;
        public Card[] DoubleCard = new Card[2];
        public Card[] BiggerDoubleCard = new Card[2];
        /// <summary>
        /// Unlike the arrays, DoublesInHand has no initializer, so it is null until assigned.
        /// </summary>
        public List<int> DoublesInHand;

        public bool IsComboExists;
        public bool IsBiggerComboExists;
        public Card[] ComboCards = new Card[5];
        public Card[] BiggerComboCards = new Card[5];

        public bool IsPass;
    }
}
