/*
 * Evaluates a card hand for a game that plays singles, pairs and five-card combos, and chooses
 * what this player puts down. The Get* helpers search the player's own Cards list, and their
 * Check* twins run the same test on an array passed in, usually the cards just played.
 * AnalysAgainstSingleCard, AnalysAgainstDoubleCard and AnalysAgainstComboCard build CardAnalysis
 * results from those helpers. GetCards picks among the analyses by how many cards it was handed.
 * All state lives in the public fields, mainly Cards, which every search reads and none of these
 * methods modifies.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Assets
{
    public class PlayerShort
    {
        public string UserId;
        public string UserName;
        public bool IsCPU;
        public string Mode;
        public string UserStats;
        public int Position;
        public int PlayerNo;
        public bool IsPass { get; internal set; }
        /// <summary>
        /// The hand. GetAllDoubles, GetAllCombos, every Get* helper and the analysis methods read
        /// it; nothing in this class adds or removes cards.
        /// </summary>
        public List<Card> Cards;
        public List<Card> CardsPlayed;
        public CPUMemory RobotMemory;
        public bool IsPlayed;

        //get double
        public Card[] GetDouble(Card card)
        {
            // Matches on Value, so card itself counts when it is in the hand. The two lowest-Rank
            // matches come back, and fewer than two means no pair; callers test for that with
            // Count() == 2.
            return Cards.Where(x => x.Value == card.Value).OrderBy(y => y.Rank).Take(2).ToArray();
        }

        /// <summary>
        /// Same pair search as GetDouble but over givenCards; CheckDoubleExcept and the played-card
        /// full house test rely on it.
        /// </summary>
        public Card[] CheckDouble(Card card, Card[] givenCards) 
        {
            //robot or player
            return givenCards.Where(x => x.Value == card.Value).OrderBy(y => y.Rank).Take(2).ToArray();
        }

        //Getting all doubles
        public List<int> GetAllDoubles()
        {
            // Collects each value held at least twice, once, as the int parse of ValueForStraight,
            // in the order the hand's cards come by Rank. A non-numeric ValueForStraight makes
            // int.Parse throw. Example: a hand of 7,7,9,9,9 gives [7, 9] when the sevens have
            // lower Rank, with one entry for the nines despite there being three.
            List<int> methodOut = new List<int>();

            var myOrdered = Cards.OrderBy(x => x.Rank);//orderby is extrastension to linq
            foreach (var item in myOrdered)
            {
                var doubleItem = GetDouble(item) ;
                // Every card of a pair or triple reaches this test, so the Contains check is what
                // keeps one entry per value.
                if (doubleItem.Count() == 2 && !methodOut.Contains(int.Parse(item.ValueForStraight)))
                {
                    methodOut.Add(int.Parse(item.ValueForStraight));
                }
            }
            return methodOut;
        }

        #region CardAnalysis
        public List<CardAnalysis> GetAllCombos()
        {
            // Every hand card, lowest Rank first, is tried as the start of each five-card combo,
            // and each hit is appended, so the same cards can appear in several entries. GetFlash
            // depends only on the suit, so a hand with six spades adds an identical Flash entry
            // for each of those six cards. AnalysAgainstComboCard walks this list in order and
            // returns the first entry that beats the played combo.
            var combos = new List<CardAnalysis>();
            CardAnalysis cardAnalysis;

            var myOrdered = Cards.OrderBy(x => x.Rank);//orderby is extrastension to linq
            foreach (var item in myOrdered)
            {
                if (GetStraight(item).Count() == 5)
                {
                    // Each hit gets its own CardAnalysis, so every entry keeps its own combo.
                    cardAnalysis = new CardAnalysis();
                    cardAnalysis.IsComboWithFirstCardExists = true;
                    cardAnalysis.IsComboExists = true;
                    cardAnalysis.ComboCards = GetStraight(item);
                    cardAnalysis.ComboType = ComboType.Straight;
                    combos.Add(cardAnalysis);
                }

                if (GetFlash(item).Count() == 5)
                {
                    cardAnalysis = new CardAnalysis();
                    cardAnalysis.IsComboWithFirstCardExists = true;
                    cardAnalysis.IsComboExists = true;
                    cardAnalysis.ComboCards = GetFlash(item);
                    cardAnalysis.ComboType = ComboType.Flash;
                    combos.Add(cardAnalysis);
                }

                if (GetFullHouse(item).Count() == 5)
                {
                    cardAnalysis = new CardAnalysis();
                    cardAnalysis.IsComboWithFirstCardExists = true;
                    cardAnalysis.IsComboExists = true;
                    cardAnalysis.ComboCards = GetFullHouse(item);
                    cardAnalysis.ComboType = ComboType.FullHouse;
                    combos.Add(cardAnalysis);
                }

                // GetStraightFlash takes at most five cards, so this test passes only at exactly
                // five.
                if (GetStraightFlash(item).Count() >= 5)
                {
                    cardAnalysis = new CardAnalysis();
                    cardAnalysis.IsComboWithFirstCardExists = true;
                    cardAnalysis.IsComboExists = true;
                    cardAnalysis.ComboCards = GetStraightFlash(item);
                    cardAnalysis.ComboType = ComboType.StraightFlash;
                    combos.Add(cardAnalysis);
                }

                // GetFourOfAKind returns either five cards or none, so this is its only success
                // case.
                if (GetFourOfAKind(item).Count() == 5)
                {
                    cardAnalysis = new CardAnalysis();
                    cardAnalysis.IsComboWithFirstCardExists = true;
                    cardAnalysis.IsComboExists = true;
                    cardAnalysis.ComboCards = GetFourOfAKind(item);
                    cardAnalysis.ComboType = ComboType.FourOfAKind;
                    combos.Add(cardAnalysis);
                }
            }
            return combos;
        }
        #endregion

        #region other combos
        public Card[] GetDoubleExcept(Card card)
        {
            /**
             * Getting a double without the given card
             * ex:
             * cards in hand: 3 3 4 6 7
             * getting Full house
             * 1. get tripple in GIVEN cards
             * 2.get double in the remaining cards, i.e except trpple cards..that is getdoubleExcept
             */
            List<Card> methodOut = new List<Card>();
            // Walks the other values in Rank order and stops at the first one that pairs,
            // returning its two lowest-Rank cards; an empty array means no other value pairs.
            // Example: hand 5,5,5,9,9,K with card 5 skips the fives, finds 9 and returns both
            // nines.
            foreach (var item in Cards.Where(x => x.Value != card.Value).OrderBy(y => y.Rank))
            {
                if (GetDouble(item).Count() == 2)
                {
                    methodOut = GetDouble(item).ToList();
                    break;
                }
            }
            return methodOut.ToArray();
        }

        public Card[] CheckDoubleExcept(Card card, Card[] givenCards)
        {
            /**
             * When a robot or player wants to check it's combo and the opponent is playing a fullhouse(3cards + 2cards)
             */
            List<Card> methodOut = new List<Card>();

            // Same walk as GetDoubleExcept but over givenCards, so a played full house yields its
            // pair when card is one of its triple.
            foreach (var item in givenCards.Where(x => x.Value != card.Value).OrderBy(y => y.Rank))
            {
                if (CheckDouble(item, givenCards).Count() == 2)
                {
                    methodOut = CheckDouble(item, givenCards).ToList();
                    break;
                }
            }
            return methodOut.ToArray();
        }

        public Card[] GetTripple(Card card)
        {
            // Up to three hand cards sharing card's Value, lowest Rank first; callers require
            // exactly three.
            return Cards.Where(x => x.Value == card.Value).OrderBy(y => y.Rank).Take(3).ToArray();
        }

        public Card[] CheckTripple(Card card,Card[] givenCards)
        {
            // Played-card counterpart of GetTripple, used by CheckFullHouse and by the full house
            // comparison in AnalysAgainstComboCard.
            return givenCards.Where(x => x.Value == card.Value).OrderBy(y => y.Rank).Take(3).ToArray();
        }

        public Card[] GetStraight(Card cardGiven)
        {
            List<Card> methodOut = new List<Card>();
            // A Rank of -1 or less returns an empty array at once, before any hand card is
            // examined.
            if(cardGiven.Rank <= -1)
            {
                return methodOut.ToArray();
            }
            int count = 0;
            int previousCardPosition = 0;
            // The run is built from the hand in Position order starting at cardGiven, and takes at
            // most five cards, so a longer run still gives the five from cardGiven.
            foreach (var item in Cards.Where(x => x.Position >= cardGiven.Position).OrderBy(x => x.Position).Take(5))//orderby is an extentsion method
            {
                // The first card seeds the run. After that each card must sit exactly one Position
                // above the previous one, and the first gap ends the run. Example: Positions
                // 4,5,6,8,9 after the filter give three cards, which callers reject because they
                // need five.
                if (count == 0)
                {
                    previousCardPosition = item.Position;
                    count++;
                    methodOut.Add(item);
                    continue;
                }
                if (item.Position == previousCardPosition + 1)
                {
                    previousCardPosition = item.Position;
                    methodOut.Add(item);
                }
                else
                {
                    break;
                }
            }
            return methodOut.ToArray();
        }

        public Card[] CheckStraight(Card[] givenCards)
        {
            List<Card> methodOut = new List<Card>();
            int count = 0;
            int previousCardPosition = 0;
            // Unlike GetStraight there is no starting card and no Take(5): all given cards are
            // sorted by Position and the consecutive run from the lowest is returned. Played
            // Positions 10,11,12,13,14 return all five. A repeated Position ends the run there,
            // because 10 then 10 is not a step of one.
            foreach (var item in givenCards.OrderBy(x => x.Position))//orderby is an extentsion method
            {
                if (count == 0)
                {
                    previousCardPosition = item.Position;
                    count++;
                    methodOut.Add(item);
                    continue;
                }
                if (item.Position == previousCardPosition + 1)
                {
                    previousCardPosition = item.Position;
                    methodOut.Add(item);
                }
                else
                {
                    break;
                }
            }
            return methodOut.ToArray();
        }

        public Card[] CheckFlash(Card card, Card[] givenCards)
        {
            List<Card> methodOut = new List<Card>();
            // Requires exactly five givenCards of card's Sign, so in a five-card play every card
            // must share that suit. The result is sorted by Rank, or empty otherwise.
            if (givenCards.Count(x => x.Sign == card.Sign) == 5)
            {
                methodOut = givenCards.Where(x => x.Sign == card.Sign).OrderBy(x => x.Rank).ToList();
            }
            return methodOut.ToArray();
        }

        public Card[] GetFlash(Card card)
        {
            List<Card> methodOut = new List<Card>();
            // The hand needs at least five cards of the suit, and the five lowest are taken; CheckFlash
            // on played cards requires exactly five.
            if (Cards.Count(x => x.Sign == card.Sign) >= 5)
            {
                methodOut = Cards.Where(x => x.Sign == card.Sign).OrderBy(x => x.Rank).Take(5).ToList();
            }
            return methodOut.ToArray();
        }


        public Card[] GetFullHouse(Card card)
        {
            List<Card> CombinedCardsList = new List<Card>();
            // The triple comes from card's Value and the pair from any other Value via
            // GetDoubleExcept. Both must be complete, or the result is empty. Cards come back
            // triple first, then pair.
            if (GetTripple(card).Count() == 3 && GetDoubleExcept(card).Count() == 2)
            {
                CombinedCardsList = GetTripple(card).ToList();
                CombinedCardsList.AddRange(GetDoubleExcept(card).ToList());
            }
            return CombinedCardsList.ToArray();
        }

        public Card[] CheckFullHouse(Card card, Card[] givenCards)
        {
            List<Card> CombinedCardsList = new List<Card>();
            // Played-card version of GetFullHouse. card must be one of the triple's Value for it
            // to succeed, which is why AnalysAgainstComboCard passes the middle card by Rank.
            if (CheckTripple(card, givenCards).Count() == 3 && CheckDoubleExcept(card, givenCards).Count() == 2)
            {
                CombinedCardsList = CheckTripple(card, givenCards).ToList();
                CombinedCardsList.AddRange(CheckDoubleExcept(card, givenCards).ToList());
            }
            return CombinedCardsList.ToArray();
        }

        public Card[] GetStraightFlash(Card card)
        {
            List<Card> combinedCardList = new List<Card>();
            // Looks in the hand for cards of card's Sign whose Position falls in the five-slot
            // window from card.Position to card.Position + 4. The Any test applies the same filter
            // that the Where below uses.
            if (Cards.Any(x =>
            {
                {
                    var containsCheck = new List<int>()
                {
                    card.Position,
                    card.Position + 1,
                    card.Position + 2,
                    card.Position + 3,
                    card.Position + 4
                };
                    return containsCheck.Contains(x.Position) && x.Sign == card.Sign;
                }
            }))
            {
                combinedCardList = Cards.Where(x =>
                {
                    var containsCheck = new List<int>()
                {
                    card.Position,
                    card.Position + 1,
                    card.Position + 2,
                    card.Position + 3,
                    card.Position + 4//assending order
                };
                    return containsCheck.Contains(x.Position) && x.Sign == card.Sign;
                }).ToList();
            }
            // Window cards come back highest Position first, at most five; fewer than five means a
            // slot in that suit is missing. Example: a spade at Position 7 with spades at
            // 7,8,9,10,11 in hand returns 11,10,9,8,7, while a missing 9 returns four cards.
            return combinedCardList.Where(x => x.Sign == card.Sign).OrderByDescending(x => x.Position).Take(5).ToArray();
        }

        public Card[] GetFourCards(Card card)
        {
            // Up to four hand cards of card's Value, lowest Rank first; callers require exactly
            // four.
            return Cards.Where(x => x.Value == card.Value).OrderBy(y => y.Rank).Take(4).ToArray();
        }

        public Card[] CheckFourCards(Card card, Card[] givenCards)
        {
            return givenCards.Where(x => x.Value == card.Value).OrderBy(y => y.Rank).Take(4).ToArray();
        }

        public Card[] GetFourOfAKind(Card card)
        {
            List<Card> combinedCardList = new List<Card>();
            // Needs all four cards of card's Value plus at least five cards in the hand. The fifth
            // card is the lowest-Rank hand card of another Value, so the result is the four plus
            // one odd card.
            if (GetFourCards(card).Count() == 4 && Cards.Count() >= 5)
            {
                combinedCardList = GetFourCards(card).ToList();
                combinedCardList.Add(Cards.OrderBy(x => x.Rank).FirstOrDefault(x => x.Value != card.Value));
            }
            return combinedCardList.ToArray();
        }

        public Card[] CheckFourOfAKind(Card card, Card[] givenCards)
        {
            List<Card> combinedCardList = new List<Card>();
            if (CheckFourCards(card, givenCards).Count() == 4 && givenCards.Count() >= 5)
            {
                combinedCardList = CheckFourCards(card, givenCards).ToList();
                // Same rule as GetFourOfAKind, applied to the given cards instead of the hand.
                combinedCardList.Add(givenCards.OrderBy(x => x.Rank).FirstOrDefault(x => x.Value != card.Value));
            }
            return combinedCardList.ToArray();
        }

        #endregion

        public CardAnalysis AnalysAgainstSingleCard(Card card)
        {
            // Builds one CardAnalysis around a seed card: singles, the pair and combos are sought
            // in the hand relative to card, whether or not card itself is held. A seed Rank of
            // exactly 1 marks the opening card.
            bool isFirstCard = false;

            if (card.Rank == 1)//d(1)- first player start with highest card.i.e rank 1
            {
                isFirstCard = true;
            }

            CardAnalysis ca = new CardAnalysis();


            // When the seed is the opening card and the hand holds a Rank 1 card, every Rank 1
            // hand card goes into FirstCard and no single is chosen.
            if (isFirstCard == true && Cards.Any(x => x.Rank == 1))
            {
                ca.IsFirstCardExists = true;
                ca.FirstCard = Cards.Where(x => x.Rank == 1).ToArray();
            }
            else
            {
                ca.IsFirstCardExists = false;
                ca.FirstCard = new List<Card>().ToArray();

                // Otherwise the single is the lowest hand card whose Rank is at least card.Rank,
                // so an equal Rank also counts. Example: against Rank 5, hand Ranks 2,6,9 give the
                // Rank 6 card, while hand Ranks 2,3 set nothing.
                if (Cards.Any(x => x.Rank >= card.Rank))//Example Jqka2).
                {
                    ca.IsSingleCardExists = true;
                    ca.SingleCard = Cards.OrderBy(x => x.Rank).Where(x => x.Rank >= card.Rank).Take(1).ToArray();//take top 1)
                }
            }

            // The pair is looked up by the seed's Value in the hand. It is flagged as a first-card
            // pair only when the seed has Rank 1.
            if (GetDouble(card).Count() == 2)
            {
                ca.IsDoubleWithFirstCardExists = isFirstCard;
                ca.IsDoubleExists = true;
                ca.DoubleWithFirstCard = GetDouble(card);
            }

                // The combo checks all start from the seed and run in a fixed order. Each hit
                // overwrites ComboCardsWithFirstCard and ComboType, so the last type found wins:
                // four of a kind over straight flush, over full house, over flush, over straight.
                if (GetStraight(card).Count() == 5)
                {
                    ca.IsComboWithFirstCardExists = true;
                    ca.IsComboExists = true;
                    ca.ComboCardsWithFirstCard = GetStraight(card);
                    ca.ComboType = ComboType.Straight;
                }

                if (GetFlash(card).Count() == 5)
                {
                    ca.IsComboWithFirstCardExists = true;
                    ca.IsComboExists = true;
                    ca.ComboCardsWithFirstCard = GetFlash(card);
                    ca.ComboType = ComboType.Flash;
                }

                if (GetFullHouse(card).Count() == 5)
                {
                    ca.IsComboWithFirstCardExists = true;
                    ca.IsComboExists = true;
                    ca.ComboCardsWithFirstCard = GetFullHouse(card);
                    ca.ComboType = ComboType.FullHouse;
                }

                if (GetStraightFlash(card).Count() == 5)
                {
                    ca.IsComboWithFirstCardExists = true;
                    ca.IsComboExists = true;
                    ca.ComboCardsWithFirstCard = GetStraightFlash(card);
                    ca.ComboType = ComboType.StraightFlash;
                }

                if (GetFourOfAKind(card).Count() == 5)
                {
                    ca.IsComboWithFirstCardExists = true;
                    ca.IsComboExists = true;
                    ca.ComboCardsWithFirstCard = GetFourOfAKind(card);
                    ca.ComboType = ComboType.FourOfAKind;
                }
            return ca;
        }

        public CardAnalysis AnalysAgainstComboCard(Card[] cards)
        {//combo cards given,analys combo cards
            // Only five-card plays are accepted; any other count throws before any check runs.
            if (cards.Count() != 5)
            {
                throw new Exception("Not a valid combo");
            }

            Card[] checkdCards = new Card[5];
            // The played combo is classified by running the Check* tests in order, each later
            // match overwriting typeOfCombo. A straight that is also a flush becomes
            // StraightFlash, and full house, then four of a kind, override both. If nothing
            // matches, the type stays UnKnown.
            ComboType typeOfCombo = ComboType.UnKnown;
            
            checkdCards = CheckStraight(cards);
            if (checkdCards.Count() == 5)
            {
                typeOfCombo = ComboType.Straight;
            }

            // The suit tested is the first played card's Sign, so all five must match it.
            checkdCards = CheckFlash(cards.FirstOrDefault(), cards);
            if (checkdCards.Count() == 5)
            {
                if (typeOfCombo == ComboType.Straight)
                {
                    typeOfCombo = ComboType.StraightFlash;
                }
                else
                {
                    typeOfCombo = ComboType.Flash;
                }
            }

            // CheckFullHouse starts from the middle card by Rank, which always belongs to the
            // triple, in whatever order the cards were played.
            checkdCards = CheckFullHouse(cards.OrderBy(x => x.Rank).Skip(2).FirstOrDefault(), cards);
            if (checkdCards.Count() == 5)
            {
                typeOfCombo = ComboType.FullHouse;
            }

            // The third card is used as the four-of-a-kind key: once the five cards are sorted by
            // Rank, a four of a kind always has its repeated Value in the middle slot, whichever end
            // the odd card sits at.
            checkdCards = CheckFourOfAKind(cards.OrderBy(x => x.Rank).Skip(2).Take(1).FirstOrDefault(), cards);
            if (checkdCards.Count() == 5)
            {
                typeOfCombo = ComboType.FourOfAKind;
            }

            CardAnalysis ca = new CardAnalysis();
            // The hand's combos are tried in GetAllCombos order. Only those whose ComboType is not
            // below the played type, by the enum's numeric order, are compared. The first one that
            // wins is returned at once with IsBiggerComboExists set.
            List<CardAnalysis> getAllCombos = GetAllCombos();
            foreach (var cardAnalysis in getAllCombos)
            {
                {
                    // Each branch below is chosen by the hand combo's type and applies that type's
                    // measure to the played cards too, even when the played combo is of a lower
                    // type. For example, a hand full house against a played straight compares
                    // triples, and the played side reads 0 when its cards hold no triple.
                    if (cardAnalysis.ComboType >= typeOfCombo)
                    {
                        if (cardAnalysis.ComboType == ComboType.Straight)
                        {
                            // Straights compare on the largest ValueForStraight parsed as an int
                            // in each five, and a tie does not win. Example: a hand straight
                            // topping at 9 beats a played one topping at 8.
                            int myComboMaxPosition = 0;

                            foreach (var item in cardAnalysis.ComboCards)
                            {
                                if (int.Parse(item.ValueForStraight) > myComboMaxPosition)
                                {
                                    myComboMaxPosition = int.Parse(item.ValueForStraight);
                                }
                            }

                            int playerComboMaxPosition = 0;

                            foreach (var item in cards)
                            {
                                if (int.Parse(item.ValueForStraight) > playerComboMaxPosition)
                                {
                                    playerComboMaxPosition = int.Parse(item.ValueForStraight);
                                }
                            }

                            if (myComboMaxPosition > playerComboMaxPosition)
                            {
                                ca.IsBiggerComboExists = true;
                                ca.BiggerComboCards = cardAnalysis.ComboCards;
                                return ca;
                            }
                        }
                        else if (cardAnalysis.ComboType == ComboType.Flash)
                        {
                            // Flushes compare on the highest Rank in each.
                            int myComboMaxRank = 0;

                            foreach (var item in cardAnalysis.ComboCards)
                            {
                                if (item.Rank > myComboMaxRank)
                                    myComboMaxRank = item.Rank;
                            }

                            int playerComboMaxRank = 0;

                            foreach (var item in cards)
                            {
                                if (item.Rank > playerComboMaxRank)
                                    playerComboMaxRank = item.Rank;
                            }

                            if (myComboMaxRank > playerComboMaxRank)
                            {
                                ca.IsBiggerComboExists = true;
                                ca.BiggerComboCards = cardAnalysis.ComboCards;
                                return ca;
                            }
                        }
                        else if (cardAnalysis.ComboType == ComboType.FullHouse)
                        {
                            // A tie on the triple's value does not count as bigger. Example: a
                            // hand triple of 8s against a played triple of 6s gives 8 > 6, taking
                            // ValueForStraight as the number, and wins.
                            int myComboMaxValue = 0;
                            foreach (var item in cardAnalysis.ComboCards)
                            {
                                // The triple's Value is taken from the first card that has three
                                // of a kind: in the hand for this combo, in the played cards for
                                // the other.
                                if (GetTripple(item).Count() == 3)
                                {
                                    myComboMaxValue = int.Parse(GetTripple(item).FirstOrDefault().ValueForStraight);
                                    break;
                                }
                            }

                            int playerComboMaxValue = 0;
                            foreach (var item in cards)
                            {
                                if (CheckTripple(item, cards).Count() == 3)
                                {
                                    playerComboMaxValue = int.Parse(CheckTripple(item, cards).FirstOrDefault().ValueForStraight);
                                    break;
                                }
                            }

                            if (myComboMaxValue > playerComboMaxValue)
                            {
                                ca.IsBiggerComboExists = true;
                                ca.BiggerComboCards = cardAnalysis.ComboCards;
                                return ca;
                            }
                        }
                        else if (cardAnalysis.ComboType == ComboType.FourOfAKind)
                        {
                            int myComboMaxValue = 0;
                            foreach (var item in cardAnalysis.ComboCards)
                            {
                                if (GetFourCards(item).Count() == 4)
                                {
                                    myComboMaxValue = int.Parse(GetFourCards(item).FirstOrDefault().ValueForStraight);
                                    break;
                                }
                            }

                            int playerComboMaxValue = 0;
                            // The played quad value is read from the middle card by Rank, which
                            // holds the repeated Value in any four of a kind. If the played cards
                            // are not four of a kind, the value stays 0 and any hand quad wins.
                            if (CheckFourCards(cards.OrderBy(x => x.Rank).Skip(2).Take(1).FirstOrDefault(), cards).Count() == 4)
                                {
                                    playerComboMaxValue = int.Parse(cards.OrderBy(x => x.Rank).Skip(2).Take(1).FirstOrDefault().ValueForStraight);
                                }
                            
                            if (myComboMaxValue > playerComboMaxValue)
                            {
                                ca.IsBiggerComboExists = true;
                                ca.BiggerComboCards = cardAnalysis.ComboCards;
                                return ca;
                            }
                        }
                        else if (cardAnalysis.ComboType == ComboType.StraightFlash)
                        {
                            // A straight flush must win on two tests: the highest Rank in the hand
                            // combo exceeds the played one, and its lowest Position is also above
                            // the played combo's lowest Position.
                            int myComboMaxPosition = 0;
                            foreach (var item in cardAnalysis.ComboCards)
                            {
                                if (item.Rank > myComboMaxPosition)
                                {
                                    myComboMaxPosition = item.Rank;
                                }
                            }

                            int playerComboMaxPosition = 0;

                            foreach (var item in cards)
                            {
                                if (item.Rank > playerComboMaxPosition)
                                {
                                    playerComboMaxPosition = item.Rank;
                                }
                            }

                            if (myComboMaxPosition > playerComboMaxPosition)
                            {
                                if (cardAnalysis.ComboCards.OrderBy(x => x.Position).FirstOrDefault().Position > cards.OrderBy(x => x.Position).FirstOrDefault().Position)
                                {
                                    ca.IsBiggerComboExists = true;
                                    ca.BiggerComboCards = cardAnalysis.ComboCards;
                                    return ca;
                                }
                            }
                        }
                    }
                }
            }
            // Reaching here means no hand combo won. The analysis comes back with
            // IsBiggerComboExists false and no cards.
            return ca;
        }

        public CardAnalysis AnalysAgainstDoubleCard(Card[] cards)
        {
            //cards are given cards)
            CardAnalysis ca = new CardAnalysis();
            // The played pair is represented only by its first card's ValueForStraight.
            var getStoredDoubles = GetAllDoubles();
            if (getStoredDoubles.Any())
            {
                foreach (var doubleValue in getStoredDoubles)
                {
                    // Doubles are compared on ValueForStraight as ints, lowest first, so the
                    // lowest double that wins is kept.
                    if (doubleValue > int.Parse(cards.FirstOrDefault().ValueForStraight))
                    {
                        ca.IsBiggerDoubleExists = true;
                        // The winning pair is rebuilt from the hand by matching ValueForStraight
                        // as text against the int's ToString, taking its two lowest-Rank cards.
                        ca.BiggerDoubleCard = Cards.Where(x => x.ValueForStraight == doubleValue.ToString()).OrderBy(x => x.Rank).Take(2).ToArray();
                        break;
                    }
                }
                // DoublesInHand is filled whenever the hand has any pair, even when none beats the
                // played one.
                ca.DoublesInHand = getStoredDoubles;
            }
            return ca;
        }

        public void PrintAnylysis(CardAnalysis ca)
        {
            // Writes the hand and the analysis to the Unity console. Only the first-card fields or
            // the single card are printed, so analyses from AnalysAgainstComboCard or
            // AnalysAgainstDoubleCard show just the hand and the closing line.
            Debug.Log(" Printing card for: " + UserName);
            foreach (var item in this.Cards)
            {
                Debug.Log(" " + item.Name);
            }

            if (ca.IsFirstCardExists)
            {
                Debug.Log("IsFirstCardExists:"+ca.IsFirstCardExists);
                Debug.Log("IsDoubleWithFirstCardExists:" + ca.IsDoubleWithFirstCardExists);
                if (ca.IsDoubleWithFirstCardExists)
                {
                    foreach (var item in ca.DoubleWithFirstCard)
                    {
                        Debug.Log(" "+ item.Name);
                    }
                }
                Debug.Log("IsComboExists:" + ca.IsComboExists);
                if (ca.IsComboExists)
                {
                    foreach (var item in ca.ComboCardsWithFirstCard)
                    {
                        Debug.Log(" " + item.Name);
                    }
                }
            }
            else  if(ca.IsSingleCardExists)
            {
                Debug.Log("IsSingleCardExists:" + ca.IsSingleCardExists);
                // AnalysAgainstSingleCard fills SingleCard with one card whenever it sets
                // IsSingleCardExists.
                Debug.Log(" "+ca.SingleCard.FirstOrDefault().Name);

             }
            Debug.Log("End Of Anylysis"); 
        }
        #region PlayLogic

        public Card[] GetCards(List<Card> cards = null)
        {//(null,first to playcards,player's card))
            // With cards null the player leads, and the seed is its lowest-Rank card. Otherwise
            // cards is the play to answer, and its first card becomes the seed for the single-card
            // analysis.
            List<Card> cardToBeSend = new List<Card>();
            if (cards == null)
            {
                cardToBeSend.Add(Cards.OrderBy(x => x.Rank).FirstOrDefault());
                if (cardToBeSend == null)
                {
                    this.IsPass = true;
                    Debug.Log(this.UserName + " passed");
                    return cardToBeSend.ToArray();
                }
            }
            else
            {
                cardToBeSend = cards;//contains first card or double or combo card.
            }

            // The seed analysis drives the first-card and leading branches. When answering, the
            // count-based checks below run their own analyses.
            var analysedCard = AnalysAgainstSingleCard(cardToBeSend.FirstOrDefault());

            // If the seed has Rank 1 and the hand holds a Rank 1 card, this branch returns whether
            // leading or answering. It prefers a combo, then a pair, then the Rank 1 cards
            // themselves.
            if (analysedCard.IsFirstCardExists)//it is a set
            {
                if (analysedCard.IsComboWithFirstCardExists)
                {
                    return analysedCard.ComboCardsWithFirstCard;
                }
                else if (analysedCard.IsDoubleWithFirstCardExists)
                {
                    return analysedCard.DoubleWithFirstCard;
                }
                else if (analysedCard.IsFirstCardExists)
                {
                    return analysedCard.FirstCard;
                }
            }
            else
                if (cards == null)//if robot is playing the first card)
            {
                // Leading without the opening card plays the combo found from the lowest card,
                // else its pair, else a single. Example: if the lowest card has a partner of the
                // same Value and no combo starts from it, the pair is played; otherwise the single
                // is that lowest card itself, since its own Rank meets the >= test.
                if (analysedCard.IsComboExists)
                {
                    return analysedCard.ComboCardsWithFirstCard;
                }
                else if (analysedCard.IsDoubleExists)
                {
                    return analysedCard.DoubleWithFirstCard;
                }
                else if (analysedCard.IsSingleCardExists)
                {
                    return analysedCard.SingleCard;
                }
                else
                {
                    // An empty array signals a pass. IsPass is set on the local analysis, not on
                    // the player.
                    analysedCard.IsPass = true;
                    return new List<Card>().ToArray();
                }
            }
            else
           if (cards != null)
            {
                // The answer is chosen by the size of the play: five cards look for a bigger
                // combo, two for a bigger pair, one for an equal or higher single. A five-card
                // play with no winner, and any other count, falls to the pass below.
                if (cards.Count() == 5)
                {
                    var comboAnalysis = AnalysAgainstComboCard(cardToBeSend.ToArray());//combo cards given)
                    if (comboAnalysis.IsBiggerComboExists)
                    {
                        return comboAnalysis.BiggerComboCards;
                    }
                }
                if (cards.Count() == 2)
                {
                    var doubleAnalysis = AnalysAgainstDoubleCard(cardToBeSend.ToArray());
                    if (doubleAnalysis.IsBiggerDoubleExists)
                    {
                        return doubleAnalysis.BiggerDoubleCard;
                    }
                }
                else
                if (cards.Count() == 1)
                {
                    // Runs the single-card analysis on the same seed again and returns its
                    // SingleCard when one qualifies.
                    var singleAnalysis = AnalysAgainstSingleCard(cardToBeSend.FirstOrDefault());
                    if (singleAnalysis.IsSingleCardExists)
                    {
                        return singleAnalysis.SingleCard;
                    }
                }
                analysedCard.IsPass = true;
                return new List<Card>().ToArray();
            }
            throw new Exception("!No condition met");
        }
        #endregion
    }
}
