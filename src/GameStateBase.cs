/*
 * Runs a four-seat card game as a Unity animator state behaviour: it deals a 52-card deck into
 * four 13-card hands, shows the human hand in up to four rows of UI slots, checks and applies
 * plays, and picks the next seat, the trick winner, the game end and the scores. Shared state sits
 * on hm.sm.Game, whose P1, CPU1, CPU2 and CPU3 occupy seats 1 to 4 and whose Round carries
 * LastCards, LastPlayer and the IsPlay* mode flags. A human play goes from GoClickHandler to a
 * P1Played* method, and a CPU play goes through CPUCardPlayLogic and then CPUPlayed. A pass is one
 * placeholder card of Rank -1. Seat changes are signalled by triggers on hm's Animator.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Assets;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Initialize looks up hm and a from the scene's Canvas, and the other methods then read and write
/// game state through hm.sm and draw on the boards and rows that hm exposes.
/// </summary>
public class GameStateBase : StateMachineBehaviour
{
    public Game Game;
    /// <summary>
    /// Tint applied to a slot's Image when its card is marked for play; MarkAsSelected compares the
    /// slot colour against it to decide whether a click marks or unmarks.
    /// </summary>
    public Color fadeColor = new Color(0.5f, 0.5f, 0.5f, 1f);
    /// <summary>
    /// Untinted slot colour, restored on unmarking and by SetNornalColorRow1.
    /// </summary>
    public Color normalColor = new Color(1f, 1f, 1f, 1f);
    /// <summary>
    /// Character name of the human seat; InIt uses it as P1's UserName, and SetCharecterImages and
    /// GoClickHandler use it as the name of the child object in the character slot.
    /// </summary>
    public string PlayerName;
    /// <summary>
    /// Score fields are strings so that losers can carry a leading minus such as "-45"; GetScore
    /// fills them and ShowScoresPanel prints them.
    /// </summary>
    public string PlayerScore;

    /// <summary>
    /// Names of the CPU seats at positions 2, 3 and 4; each also names a child object in that
    /// seat's character slot.
    /// </summary>
    public string CPU1;
    public string CPU1Score;

    public string CPU2;
    public string CPU2Score;

    public string CPU3;
    public string CPU3Score;

    /// <summary>
    /// Winner name read by GetScore and ShowScoresPanel and compared with the players' UserName
    /// values and the configured names.
    /// </summary>
    public string winner;
    /// <summary>
    /// Time.time deadline checked by IsDelayOver; SetTimer moves it 1 s ahead and InIt 5 s ahead.
    /// </summary>
    public float time;

    /// <summary>
    /// Taken from CardsMarked when P1 presses Go and read by the P1Played* methods for checks, hand
    /// removal and slot blanking.
    /// </summary>
    public List<Card> P1CardsPlayed;
    /// <summary>
    /// Cards P1 has marked for the next play, in marking order; MarkAsSelected adds and removes
    /// entries by Name, and the reset paths replace it with a fresh list.
    /// </summary>
    public List<Card> CardsMarked = new List<Card>();

    public HomeManager hm;
    public Animator a;

    /// <summary>
    /// Every card put on a board this round except passes; null until the first real play and set
    /// back to null by StartRound. The RenderRow*AlreayPlayedCards methods blank the slots that
    /// match it.
    /// </summary>
    public List<Card> AlreadyPlayedCards;

    /// <summary>
    /// Cards a CPU chose to play, or the pass placeholder, left here by CPUCardPlayLogic for the
    /// caller; Initialize clears it.
    /// </summary>
    public Card[] CardsToSetOnBoard;

    /// <summary>
    /// Hand size and slot count per row; StartRound deals four slices of this size, and 4 × 13 = 52
    /// uses the whole deck.
    /// </summary>
    public int NumberOfCards = 13;

    public Button cardSelectedButton;

    /// <summary>
    /// Checked by GoClickHandler; the marking methods read hm.sm.IsP1HandActive instead.
    /// </summary>
    public bool IsP1HandActive;

    /// <summary>
    /// Builds a new Round, fills hm.sm.Game.Cards and deals consecutive 13-card slices: P1 gets
    /// deck indices 0–12, CPU1 13–25, CPU2 26–38 and CPU3 39–51. Each card's DisplayPosition is set
    /// to its 1-based place in its own hand, and the row views use that number as the slot column.
    /// </summary>
    public void StartRound()
    {
        Round round = new Round();
        round.IsRoundStarted = true;
        round.IsPlayFirstCard = true;
        // Dropping the played-card history stops the row views from blanking slots for cards of
        // the previous round.
        AlreadyPlayedCards = null;

        // Whatever CollectCards returns is kept only if it is a full deck, which the next check
        // decides.
        hm.sm.Game.Cards = hm.sm.Game.CollectCards();

        // Any collection other than exactly 52 cards, including null, is discarded and a freshly
        // shuffled new deck is used instead.
        if (hm.sm.Game.Cards == null || hm.sm.Game.Cards.Count != 52)
        {
            hm.sm.Game.Cards = ShuffleCards(HomeManager.GetNewDeck());
        }

        // Skip(0).Take(13) gives the first hand; the blocks below repeat the same steps with
        // offsets 13, 26 and 39.
        List<Card> p1Cards =
            hm.sm.Game.Cards.Skip(0).Take(NumberOfCards).ToList();
        int pos = 1;
        foreach (Card card in p1Cards)
        {
            card.DisplayPosition = pos;
            pos++;
        }

        // The hand list is assigned directly, so the Card objects are shared between the deck and
        // the hand.
        hm.sm.Game.P1.Cards = p1Cards;

        List<Card> cpu1Cards =
            hm.sm.Game.Cards.Skip(NumberOfCards).Take(NumberOfCards).ToList();
        int pos1 = 1;
        foreach (Card card in cpu1Cards)
        {
            card.DisplayPosition = pos1;
            pos1++;
        }

        hm.sm.Game.CPU1.Cards = cpu1Cards;

        List<Card> cpu2Cards =
            hm.sm.Game.Cards.Skip(NumberOfCards * 2).Take(NumberOfCards).ToList();
        int pos2 = 1;
        foreach (Card card in cpu2Cards)
        {
            card.DisplayPosition = pos2;
            pos2++;
        }

        hm.sm.Game.CPU2.Cards = cpu2Cards;

        List<Card> cpu3Cards =
            hm.sm.Game.Cards.Skip(NumberOfCards * 3).Take(NumberOfCards).ToList();
        int pos3 = 1;
        foreach (Card card in cpu3Cards)
        {
            card.DisplayPosition = pos3;
            pos3++;
        }

        hm.sm.Game.CPU3.Cards = cpu3Cards;
        // Row 1 is the plain hand view; UpButtonClicked raises this value up to 4.
        round.CurrentRow = 1;

        // IsPlayFirstCard is set again after the Round is attached, so the round's first play
        // follows the opening rules in GoClickHandler and cannot be passed.
        hm.sm.Game.Round = round;
        hm.sm.Game.Round.IsPlayFirstCard = true;
    }

    /// <summary>
    /// After a 2 has been beaten by a higher 2, resets both the beater's and the loser's character
    /// animation to state 0; ShowCPUAnimation handles only seats 2 to 4, so P1's character is not
    /// changed here.
    /// </summary>
    public void GoToDefaultAnimation()
    {
        if (hm.sm.Game.Round.IsPokerOverPlayed)
        {
            ShowCPUAnimation(hm.sm.Game.Round.PokerOverPlayedBy.Position, hm.sm.Game.Round.PokerOverPlayedBy, 0);
            ShowCPUAnimation(hm.sm.Game.Round.PokerLostBy.Position, hm.sm.Game.Round.PokerLostBy, 0);
        }
    }

    /// <summary>
    /// Fixed, unshuffled deck for coding mode. Rank orders by value first and suit second in the
    /// order D, C, H, S: diamond 3 is 1, club 3 is 2, heart 3 is 3, spades 3 is 4, diamond 4 is 5,
    /// and so on up to spades 2 at 52. Position numbers the suits in blocks: diamonds 1–13, clubs
    /// 14–26, hearts 27–39 and spades 40–52.
    /// </summary>
    public static List<Card> DebugModeCards()
    {
        List<Card> cards = new List<Card>();



        // The list order decides the deal in StartRound: P1 gets the 13 diamonds, CPU1 the 13
        // hearts, CPU2 spades 3 and clubs 3 to K, and CPU3 club 2 and spades 4 to 2. P1 therefore
        // holds Position 1, so TriggerToFirstPlayer picks P1.
        cards.Add(new Card()
        {
            Name = "diamond 3",
            Value = "3",
            ValueForStraight = "3",
            Sign = 'D',
            Rank = 1,
            Position = 1,
            Points = 2
        });
        cards.Add(new Card()
        {
            Name = "diamond 4",
            ValueForStraight = "4",
            Value = "4",
            Sign = 'D',
            Rank = 5,
            Position = 2,
            Points = 2

        });
        cards.Add(new Card()
        {
            Name = "diamond 5",
            ValueForStraight = "5",
            Value = "5",
            Sign = 'D',
            Rank = 9,
            Position = 3,
            Points = 0
        });
        cards.Add(new Card()
        {
            Name = "diamond 6",
            Value = "6",
            ValueForStraight = "6",
            Sign = 'D',
            Rank = 13,
            Position = 4,
            Points = 0
        });
        cards.Add(new Card()
        {
            Name = "diamond 7",
            Value = "7",
            ValueForStraight = "7",
            Sign = 'D',
            Rank = 17,
            Position = 5,
            Points = 1
        });
        cards.Add(new Card()
        {
            Name = "diamond 8",
            Value = "8",
            ValueForStraight = "8",
            Sign = 'D',
            Rank = 21,
            Position = 6,
            Points = 1
        });
        cards.Add(new Card()
        {
            Name = "diamond 9",
            Value = "9",
            ValueForStraight = "9",
            Sign = 'D',
            Rank = 25,
            Position = 7,
            Points = 0
        });
        cards.Add(new Card()
        {
            Name = "diamond 10",
            Value = "10",
            ValueForStraight = "10",
            Sign = 'D',
            Rank = 29,
            Position = 8,
            Points = 3
        });
        cards.Add(new Card()
        {
            Name = "diamond J",
            Value = "J",
            ValueForStraight = "11",
            Sign = 'D',
            Rank = 33,
            Position = 9,
            Points = 3
        });
        cards.Add(new Card()
        {
            Name = "diamond Q",
            Value = "Q",
            ValueForStraight = "12",
            Sign = 'D',
            Rank = 37,
            Position = 10,
            Points = 3
        });
        cards.Add(new Card()
        {
            Name = "diamond K",
            ValueForStraight = "13",
            Value = "K",
            Sign = 'D',
            Rank = 41,
            Position = 11,
            Points = 3
        });
        // ValueForStraight runs 3 to 10, then J 11, Q 12, K 13, A 14 and 2 at 15, so the 2 counts
        // above the ace.
        cards.Add(new Card()
        {
            Name = "diamond A",
            ValueForStraight = "14",
            Value = "A",
            Sign = 'D',
            Rank = 45,
            Position = 12,
            Points = 3
        });
        // 2 is the top value in this deck: the four 2s hold Ranks 49 to 52, above every other
        // card.
        cards.Add(new Card()
        {
            Name = "diamond 2",
            ValueForStraight = "15",
            Value = "2",
            Sign = 'D',
            Rank = 49,
            Position = 13,
            Points = 3
        });
        cards.Add(new Card()
        {
            Name = "heart 3",
            ValueForStraight = "3",
            Value = "3",
            Sign = 'H',
            Rank = 3,
            Position = 27,
            Points = 0
        });
        cards.Add(new Card()
        {
            Name = "heart 4",
            ValueForStraight = "4",
            Value = "4",
            Sign = 'H',
            Rank = 7,
            Position = 28,
            Points = 0
        });
        cards.Add(new Card()
        {
            Name = "heart 5",
            ValueForStraight = "5",
            Value = "5",
            Sign = 'H',
            Rank = 11,
            Position = 29,
            Points = 0
        });
        cards.Add(new Card()
        {
            Name = "heart 6",
            Value = "6",
            ValueForStraight = "6",
            Sign = 'H',
            Rank = 15,
            Position = 30,
            Points = 0
        });
        cards.Add(new Card()
        {
            Name = "heart 7",
            Value = "7",
            ValueForStraight = "7",
            Sign = 'H',
            Rank = 19,
            Position = 31,
            Points = 0
        });
        cards.Add(new Card()
        {
            Name = "heart 8",
            ValueForStraight = "8",
            Value = "8",
            Sign = 'H',
            Rank = 23,
            Position = 32,
            Points = 0
        });
        cards.Add(new Card()
        {
            Name = "heart 9",
            Value = "9",
            ValueForStraight = "9",
            Sign = 'H',
            Rank = 27,
            Position = 33,
            Points = 0
        });
        cards.Add(new Card()
        {
            Name = "heart 10",
            Value = "10",
            ValueForStraight = "10",
            Sign = 'H',
            Rank = 31,
            Position = 34,
            Points = 1
        });
        cards.Add(new Card()
        {
            Name = "heart J",
            Value = "J",
            ValueForStraight = "11",
            Sign = 'H',
            Rank = 35,
            Position = 35,
            Points = 1
        });
        cards.Add(new Card()
        {
            Name = "heart Q",
            Value = "Q",
            ValueForStraight = "12",
            Sign = 'H',
            Rank = 39,
            Position = 36,
            Points = 0
        });
        cards.Add(new Card()
        {
            Name = "heart K",
            Value = "K",
            ValueForStraight = "13",
            Sign = 'H',
            Rank = 43,
            Position = 37,
            Points = 0
        });
        cards.Add(new Card()
        {
            Name = "heart A",
            Value = "A",
            ValueForStraight = "14",
            Sign = 'H',
            Rank = 47,
            Position = 38,
            Points = 1
        });
        cards.Add(new Card()
        {
            Name = "heart 2",
            Value = "2",
            ValueForStraight = "15",
            Sign = 'H',
            Rank = 51,
            Position = 39,
            Points = 2
        });
        // Spades 3 is listed before the clubs, which places it at index 26, the first card of
        // CPU2's hand.
        cards.Add(new Card()
        {
            Name = "spades 3",
            ValueForStraight = "3",
            Value = "3",
            Sign = 'S',
            Rank = 4,
            Position = 40,
            Points = 1
        });
        // Club 3 has Rank 2, between diamond 3 and heart 3, because suits within one value are
        // ordered D, C, H, S.
        cards.Add(new Card()
        {
            Name = "club 3",
            ValueForStraight = "3",
            Value = "3",
            Sign = 'C',
            Rank = 2,
            Position = 14,
            Points = 0,
        });
        cards.Add(new Card()
        {
            Name = "club 4",
            ValueForStraight = "4",
            Value = "4",
            Sign = 'C',
            Rank = 6,
            Position = 15,
            Points = 0
        });
        cards.Add(new Card()
        {
            Name = "club 5",
            Value = "5",
            ValueForStraight = "5",
            Sign = 'C',
            Rank = 10,
            Position = 16,
            Points = 1
        });
        cards.Add(new Card()
        {
            Name = "club 6",
            Value = "6",
            ValueForStraight = "6",
            Sign = 'C',
            Rank = 14,
            Position = 17,
            Points = 0
        });
        cards.Add(new Card()
        {
            Name = "club 7",
            Value = "7",
            ValueForStraight = "7",
            Sign = 'C',
            Rank = 18,
            Position = 18,
            Points = 1
        });
        cards.Add(new Card()
        {
            Name = "club 8",
            Value = "8",
            ValueForStraight = "8",
            Sign = 'C',
            Rank = 22,
            Position = 19,
            Points = 0
        });
        cards.Add(new Card()
        {
            Name = "club 9",
            Value = "9",
            ValueForStraight = "9",
            Sign = 'C',
            Rank = 26,
            Position = 20,
            Points = 2
        });
        cards.Add(new Card()
        {
            Name = "club 10",
            Value = "10",
            ValueForStraight = "10",
            Sign = 'C',
            Rank = 30,
            Position = 21,
            Points = 3
        });
        cards.Add(new Card()
        {
            Name = "club J",
            Value = "J",
            ValueForStraight = "11",
            Sign = 'C',
            Rank = 34,
            Position = 22,
            Points = 1
        });
        cards.Add(new Card()
        {
            Name = "club Q",
            Value = "Q",
            ValueForStraight = "12",
            Sign = 'C',
            Rank = 38,
            Position = 23,
            Points = 0
        });
        cards.Add(new Card()
        {
            Name = "club K",
            Value = "K",
            ValueForStraight = "13",
            Sign = 'C',
            Rank = 42,
            Position = 24,
            Points = 1
        });
        cards.Add(new Card()
        {
            Name = "club A",
            Value = "A",
            ValueForStraight = "14",
            Sign = 'C',
            Rank = 46,
            Position = 25,
            Points = 0
        });
        cards.Add(new Card()
        {
            Name = "club 2",
            Value = "2",
            ValueForStraight = "15",
            Sign = 'C',
            Rank = 50,
            Position = 26,
            Points = 2
        });
        cards.Add(new Card()
        {
            Name = "spades 4",
            ValueForStraight = "4",
            Value = "4",
            Sign = 'S',
            Rank = 8,
            Position = 41,
            Points = 0
        });
        cards.Add(new Card()
        {
            Name = "spades 5",
            ValueForStraight = "5",
            Value = "5",
            Sign = 'S',
            Rank = 12,
            Position = 42,
            Points = 0
        });
        cards.Add(new Card()
        {
            Name = "spades 6",
            Value = "6",
            ValueForStraight = "6",
            Sign = 'S',
            Rank = 16,
            Position = 43,
            Points = 0
        });
        cards.Add(new Card()
        {
            Name = "spades 7",
            Value = "7",
            ValueForStraight = "7",
            Sign = 'S',
            Rank = 20,
            Position = 44,
            Points = 0
        });
        cards.Add(new Card()
        {
            Name = "spades 8",
            Value = "8",
            ValueForStraight = "8",
            Sign = 'S',
            Rank = 24,
            Position = 45,
            Points = 1
        });
        cards.Add(new Card()
        {
            Name = "spades 9",
            Value = "9",
            ValueForStraight = "9",
            Sign = 'S',
            Rank = 28,
            Position = 46,
            Points = 2
        });
        cards.Add(new Card()
        {
            Name = "spades 10",
            Value = "10",
            ValueForStraight = "10",
            Sign = 'S',
            Rank = 32,
            Position = 47,
            Points = 2
        });
        cards.Add(new Card()
        {
            Name = "spades J",
            Value = "J",
            ValueForStraight = "11",
            Sign = 'S',
            Rank = 36,
            Position = 48,
            Points = 3
        });
        cards.Add(new Card()
        {
            Name = "spades Q",
            Value = "Q",
            ValueForStraight = "12",
            Sign = 'S',
            Rank = 40,
            Position = 49,
            Points = 1
        });
        cards.Add(new Card()
        {
            Name = "spades K",
            Value = "K",
            ValueForStraight = "13",
            Sign = 'S',
            Rank = 44,
            Position = 50,
            Points = 2
        });
        cards.Add(new Card()
        {
            Name = "spades A",
            Value = "A",
            ValueForStraight = "14",
            Sign = 'S',
            Rank = 48,
            Position = 51,
            Points = 2
        });
        // Highest Rank in the deck (52), so as a single it cannot be refused by the Rank
        // comparison in P1PlayedSingleCard.
        cards.Add(new Card()
        {
            Name = "spades 2",
            Value = "2",
            ValueForStraight = "15",
            Sign = 'S',
            Rank = 52,
            Position = 52,
            Points = 3
        });

        return cards;
    }

    /// <summary>
    /// Returns a random order of cardsToShuffle, or the fixed DebugModeCards in coding mode, where
    /// the input is ignored. Each pass draws a random index, takes the card with that index's
    /// Position and removes every card with that Position, so cards that share a Position end up as
    /// one entry. The caller's list is not modified, because the parameter is reassigned to new
    /// filtered lists.
    /// </summary>
    public List<Card> ShuffleCards(List<Card> cardsToShuffle)
    {
        List<Card> Cards = new List<Card>();

        if (hm.IsCodingMode)
        {
            return DebugModeCards();
        }

        System.Random random = new System.Random();
        while (cardsToShuffle.Count > 0)
        {

            // Example: with cards at Positions 4, 9 and 30 left and Next(3) returning 1, Position
            // 9 is added and removed, leaving 4 and 30 for the next pass.
            int pos = cardsToShuffle.Select(x => x.Position).ToArray()[
                random.Next(cardsToShuffle.Count())];

            Cards.Add(cardsToShuffle.FirstOrDefault(x => x.Position == pos));

            cardsToShuffle = cardsToShuffle.Where(x => x.Position != pos).ToList();

        }

        return Cards;
    }

    /// <summary>
    /// Resets to row 1 with each card in its own slot and all marks cleared.
    /// </summary>
    public void ClearButtonClicked()
    {
        hm.sm.Game.Round.CurrentRow = 1;
        ShowRow1Fix();

        // MarkAsUnSelected only edits CardsMarked while hm.sm.IsP1HandActive, so the list is
        // replaced outright to drop every mark.
        CardsMarked = new List<Card>();
    }

    /// <summary>
    /// Shows the slot and loads the sprite named after the card; a missing resource leaves the
    /// Image with a null sprite.
    /// </summary>
    public void SetGameObjectImage(GameObject go, Card card)
    {
        go.SetActive(true);
        go.GetComponent<Image>().sprite = SetCardImage(card.Name);
    }

    /// <summary>
    /// Coroutine that waits 0.7 s of scaled time before emptying the board.
    /// </summary>
    public IEnumerator PrepareBoardWithDelay(GameObject board)
    {
        yield return new WaitForSeconds(.7f);
        PrepareBoard(board);
    }

    /// <summary>
    /// Makes the board visible with every card slot hidden, so a smaller play does not leave images
    /// from a larger earlier one.
    /// </summary>
    public void PrepareBoard(GameObject board)
    {
        board.gameObject.SetActive(true);
        for (int i = 0; i < board.transform.childCount; i++)
        {
            board.transform.GetChild(i).gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Records a play and draws it on the last player's board. A real play becomes Round.LastCards
    /// and is appended to AlreadyPlayedCards, while the pass placeholder only gets a log line.
    /// Drawing uses Round.LastPlayer, which must already point at the player who played. An empty
    /// array does nothing.
    /// </summary>
    public void SetCardToBoard(Card[] cards)
    {
        if(cards.Any())
        {
            // Ordering by Rank and taking the first yields -1 for the one-card pass placeholder;
            // for real plays it is the lowest card and is used only for this pass test.
            Card card = cards.OrderBy(x => x.Rank).FirstOrDefault();

            if (card.Rank == -1)
            {
                Debug.Log("PASS CARD PLAYED");
            }
            else
            {
                hm.sm.Game.Round.LastCards = cards.ToList();

                if (AlreadyPlayedCards == null)
                {
                    AlreadyPlayedCards = new List<Card>();
                }

                // Both branches append every played card; a single is added as the one card
                // itself.
                if (cards.Count() == 1)
                {
                    AlreadyPlayedCards.Add(card);
                }
                else
                {
                    AlreadyPlayedCards.AddRange(cards.ToList());
                }
            }



            // When the last player has just emptied their hand, nothing is drawn and the board
            // keeps its previous content.
            if (hm.sm.Game.Round.LastPlayer.Cards.Any())
            {
                Debug.Log("last player " + hm.sm.Game.Round.LastPlayer.Cards.Count);

                SetCardToBoardOnly(cards);
            }
            else
            {
                Debug.Log("deley here");
            }
        }
    }

    /// <summary>
    /// Chooses board B1–B4 from LastPlayer.Position 1–4 and spreads the cards over its five child
    /// slots: one card in slot 2, two cards in slots 1 and 2, five cards in slots 0 to 4. A play of
    /// 3 or 4 cards leaves the board emptied, and a position outside 1–4 changes nothing.
    /// </summary>
    public void SetCardToBoardOnly(Card[] cards)
    {
        if (hm.sm.Game.Round.LastPlayer.Position == 1)
        {
            PrepareBoard(hm.B1);
            if (cards.Count() == 1)
            {
                SetGameObjectImage(hm.B1.transform.GetChild(2).gameObject, cards.FirstOrDefault());
            }
            else if (cards.Count() == 2)
            {

                SetGameObjectImage(hm.B1.transform.GetChild(1).gameObject, cards.FirstOrDefault());
                SetGameObjectImage(hm.B1.transform.GetChild(2).gameObject, cards.LastOrDefault());
            }
            else if (cards.Count() == 5)
            {

                SetGameObjectImage(hm.B1.transform.GetChild(0).gameObject, cards.FirstOrDefault());
                // Skip(n).Take(1).FirstOrDefault() is the card at index n, so slots follow the
                // order of the array.
                SetGameObjectImage(hm.B1.transform.GetChild(1).gameObject, cards.Skip(1).Take(1).FirstOrDefault());
                SetGameObjectImage(hm.B1.transform.GetChild(2).gameObject, cards.Skip(2).Take(1).FirstOrDefault());
                SetGameObjectImage(hm.B1.transform.GetChild(3).gameObject, cards.Skip(3).Take(1).FirstOrDefault());
                SetGameObjectImage(hm.B1.transform.GetChild(4).gameObject, cards.LastOrDefault());
            }
        }
        else if (hm.sm.Game.Round.LastPlayer.Position == 2)
        {
            PrepareBoard(hm.B2);
            if (cards.Count() == 1)
            {
                SetGameObjectImage(hm.B2.transform.GetChild(2).gameObject, cards.FirstOrDefault());
            }
            else if (cards.Count() == 2)
            {

                SetGameObjectImage(hm.B2.transform.GetChild(1).gameObject, cards.FirstOrDefault());
                SetGameObjectImage(hm.B2.transform.GetChild(2).gameObject, cards.LastOrDefault());
            }
            else if (cards.Count() == 5)
            {

                SetGameObjectImage(hm.B2.transform.GetChild(0).gameObject, cards.FirstOrDefault());
                SetGameObjectImage(hm.B2.transform.GetChild(1).gameObject, cards.Skip(1).Take(1).FirstOrDefault());
                SetGameObjectImage(hm.B2.transform.GetChild(2).gameObject, cards.Skip(2).Take(1).FirstOrDefault());
                SetGameObjectImage(hm.B2.transform.GetChild(3).gameObject, cards.Skip(3).Take(1).FirstOrDefault());
                SetGameObjectImage(hm.B2.transform.GetChild(4).gameObject, cards.LastOrDefault());
            }
        }
        else if (hm.sm.Game.Round.LastPlayer.Position == 3)
        {
            PrepareBoard(hm.B3);
            if (cards.Count() == 1)
            {
                SetGameObjectImage(hm.B3.transform.GetChild(2).gameObject, cards.FirstOrDefault());
            }
            else if (cards.Count() == 2)
            {

                SetGameObjectImage(hm.B3.transform.GetChild(1).gameObject, cards.FirstOrDefault());
                SetGameObjectImage(hm.B3.transform.GetChild(2).gameObject, cards.LastOrDefault());
            }
            else if (cards.Count() == 5)
            {

                SetGameObjectImage(hm.B3.transform.GetChild(0).gameObject, cards.FirstOrDefault());
                SetGameObjectImage(hm.B3.transform.GetChild(1).gameObject, cards.Skip(1).Take(1).FirstOrDefault());
                SetGameObjectImage(hm.B3.transform.GetChild(2).gameObject, cards.Skip(2).Take(1).FirstOrDefault());
                SetGameObjectImage(hm.B3.transform.GetChild(3).gameObject, cards.Skip(3).Take(1).FirstOrDefault());
                SetGameObjectImage(hm.B3.transform.GetChild(4).gameObject, cards.LastOrDefault());
            }
        }
        else if (hm.sm.Game.Round.LastPlayer.Position == 4)
        {
            PrepareBoard(hm.B4);
            if (cards.Count() == 1)
            {
                SetGameObjectImage(hm.B4.transform.GetChild(2).gameObject, cards.FirstOrDefault());
            }
            else if (cards.Count() == 2)
            {

                SetGameObjectImage(hm.B4.transform.GetChild(1).gameObject, cards.FirstOrDefault());
                SetGameObjectImage(hm.B4.transform.GetChild(2).gameObject, cards.LastOrDefault());
            }
            else if (cards.Count() == 5)
            {

                SetGameObjectImage(hm.B4.transform.GetChild(0).gameObject, cards.FirstOrDefault());
                SetGameObjectImage(hm.B4.transform.GetChild(1).gameObject, cards.Skip(1).Take(1).FirstOrDefault());
                SetGameObjectImage(hm.B4.transform.GetChild(2).gameObject, cards.Skip(2).Take(1).FirstOrDefault());
                SetGameObjectImage(hm.B4.transform.GetChild(3).gameObject, cards.Skip(3).Take(1).FirstOrDefault());
                SetGameObjectImage(hm.B4.transform.GetChild(4).gameObject, cards.LastOrDefault());
            }
        }
    }

    /// <summary>
    /// Same slot layout as SetCardToBoardOnly, applied to an explicit board after a 0.9 s wait.
    /// </summary>
    public IEnumerator WaitAndSetGameObjectImage(GameObject board, Card[] cards)
    {
        yield return new WaitForSeconds(.9f);
        PrepareBoard(board);

        if (cards.Count() == 1)
        {
            SetGameObjectImage(board.transform.GetChild(2).gameObject, cards.FirstOrDefault());
        }
        else if (cards.Count() == 2)
        {

            SetGameObjectImage(board.transform.GetChild(1).gameObject, cards.FirstOrDefault());
            SetGameObjectImage(board.transform.GetChild(2).gameObject, cards.LastOrDefault());
        }
        else if (cards.Count() == 5)
        {

            SetGameObjectImage(board.transform.GetChild(0).gameObject, cards.FirstOrDefault());
            SetGameObjectImage(board.transform.GetChild(1).gameObject, cards.Skip(1).Take(1).FirstOrDefault());
            SetGameObjectImage(board.transform.GetChild(2).gameObject, cards.Skip(2).Take(1).FirstOrDefault());
            SetGameObjectImage(board.transform.GetChild(3).gameObject, cards.Skip(3).Take(1).FirstOrDefault());
            SetGameObjectImage(board.transform.GetChild(4).gameObject, cards.LastOrDefault());
        }
    }

    /// <summary>
    /// Seat 2, 3 or 4 selects cpu1Slot, cpu2Slot or cpu3Slot; the character object named by the
    /// player's UserName under that slot's first child is shown and its Animator State set to
    /// state. For seat 1 or any other value no character is changed here.
    /// </summary>
    public void ShowCPUAnimation(int position, PlayerShort cpuPlayer
        , int state)
    {
        if (cpuPlayer.Position == 2)
        {
            Transform cpu1Selected = hm.cpu1Slot.gameObject.transform.GetChild(0).Find(cpuPlayer.UserName);
            cpu1Selected.gameObject.SetActive(true);
            cpu1Selected.gameObject.GetComponent<Animator>().SetInteger("State", state);
        }
        else if (cpuPlayer.Position == 3)
        {
            Transform cpu2Selected = hm.cpu2Slot.gameObject.transform.GetChild(0).Find(cpuPlayer.UserName);
            cpu2Selected.gameObject.SetActive(true);
            cpu2Selected.gameObject.GetComponent<Animator>().SetInteger("State", state);
        }
        else if (cpuPlayer.Position == 4)
        {
            Transform cpu3Selected = hm.cpu3Slot.gameObject.transform.GetChild(0).Find(cpuPlayer.UserName);
            cpu3Selected.gameObject.SetActive(true);
            cpu3Selected.gameObject.GetComponent<Animator>().SetInteger("State", state);
        }


        PlayCPUAnimationDone(position, cpuPlayer.UserName, 0);
    }

    /// <summary>
    /// Coroutine that after 0.5 s finds a slot object by a name built from position and sets the
    /// State of the named character under it.
    /// </summary>
    public IEnumerator PlayCPUAnimationDone(int position, string cpuName, int state)
    {
        yield return new WaitForSeconds(.5f);

        Transform cpu = GameObject.Find("CPU" + position +
                                        "Slot").gameObject.transform.GetChild(0).Find(cpuName);
        cpu.gameObject.GetComponent<Animator>().SetInteger("State", state);
    }

    /// <summary>
    /// For each played card, hides the first row-1 slot still holding a card with the same Name;
    /// null cards and slots without a card are skipped. A slot whose card was already replaced by
    /// the "Played" placeholder no longer matches.
    /// </summary>
    public void DisablePlayedCardsInRow1(Card[] cards)
    {
        foreach (var card in cards)
        {
            for (int i = 0; i < NumberOfCards; i++)
            {
                CardManager cardToAvoid =
                    hm.Row1Position.transform.GetChild(i).gameObject.GetComponent<CardManager>();

                if (card != null && cardToAvoid.Card != null && card.Name == cardToAvoid.Card.Name)
                {
                    cardToAvoid.gameObject.SetActive(false);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Rebuilds row 1 as the full hand view: row 1 visible, rows 2–4 hidden and every row-1 slot
    /// active. Slots keep the Card they already hold; those whose card is still in P1's hand show
    /// normally, the rest turn fully transparent but keep their place, so columns stay aligned with
    /// DisplayPosition.
    /// </summary>
    public void ShowRow1Fix()
    {
        hm.Row1Position.gameObject.SetActive(true);
        hm.Row2Position.gameObject.SetActive(false);
        hm.Row3Position.gameObject.SetActive(false);
        hm.Row4Position.gameObject.SetActive(false);
        // Slots are activated first because GameObject.Find only finds active objects, and the
        // next loop looks them up by name.
        for (int i = 0; i < NumberOfCards; i++)
        {
            hm.Row1Position.transform.GetChild(i).gameObject.SetActive(true);
        }

        for (int i = 1; i <= NumberOfCards; i++)
        {
            try
            {
                // Resets UIName to the row-1 slot, replacing names set by the higher rows; a
                // missing object or a slot without a card throws and is skipped by the empty
                // catch.
                GameObject.Find("Row1Card" + i)
                    .gameObject.GetComponent<CardManager>().Card.UIName =
                    "Row1Card" + i;
            }
            catch
            {

            }
        }


        for (int i = 0; i < NumberOfCards; i++)
        {
            Card card = hm.Row1Position.transform.GetChild(i).gameObject.GetComponent<CardManager>().Card;
            // Set true when the slot's card Name matches a card still in P1's hand; false makes
            // the slot transparent below.
            bool isAlreadyPlayed = false;
            foreach (var playerCard in hm.sm.Game.P1.Cards)
            {
                if( card != null && playerCard != null && card.Name == playerCard.Name)
                {
                    hm.Row1Position.transform.GetChild(i).gameObject.SetActive(true);
                    isAlreadyPlayed = true;
                    break;
                }
            }

            // Clears the tint and any mark for this slot before the transparency step, so the
            // transparent colour set next is not overwritten with normalColor.
            MarkAsUnSelected("Row1Card" + (i + 1));

            if(!isAlreadyPlayed)
            {
                // Alpha 0 hides the image while the slot keeps its place in the layout.
                hm.Row1Position.transform.GetChild(i).gameObject.GetComponent<Image>().color =
                    new Color(0f,0,0,0);
            }

        }
    }

    /// <summary>
    /// With a suit letter, cards whose Name contains it (case-insensitive) are hidden from row 1.
    /// With ' ', every card is shown. Slots beyond the hand size get no card and are hidden.
    /// </summary>
    public void ShowRow1(char sign = ' ')
    {
        hm.Row1Position.gameObject.SetActive(true);
        hm.Row2Position.gameObject.SetActive(false);
        hm.Row3Position.gameObject.SetActive(false);
        hm.Row4Position.gameObject.SetActive(false);
        for (int i = 0; i < NumberOfCards; i++)
        {
            hm.Row1Position.transform.GetChild(i).gameObject.SetActive(true);
        }

        for (int i = 1; i <= NumberOfCards; i++)
        {
            try
            {
                // Slot i gets the hand card at index i-1; past the end FirstOrDefault gives null,
                // so the UIName step below throws and its catch hides the slot. Example: with 9
                // cards left, Row1Card10 to Row1Card13 get null and are hidden.
                GameObject.Find("Row1Card" + i)
                    .gameObject.GetComponent<CardManager>().Card =
                    hm.sm.Game.P1.Cards.Skip(i - 1).Take(1).FirstOrDefault();
            }
            catch
            {

            }

            try
            {
                GameObject.Find("Row1Card" + i)
                    .gameObject.GetComponent<CardManager>().Card.UIName =
                    "Row1Card" + i;
            }
            catch
            {
                GameObject.Find("Row1Card" + i).gameObject.SetActive(false);
            }

            // The suit test lower-cases both sides and searches the card's Name, not its Sign
            // field.
            if (sign != ' ')
            {
                try
                {
                    string name = hm.sm.Game.P1.Cards.Skip(i - 1).Take(1).FirstOrDefault().Name;
                    if (!name.ToLower().Contains(sign.ToString().ToLower()))
                    {
                        GameObject.Find("Row1Card" + i).GetComponent<Image>().sprite =
                            SetCardImage(hm.sm.Game.P1.Cards.Skip(i - 1).Take(1).FirstOrDefault().Name);
                    }
                    else
                    {
                        GameObject.Find("Row1Card" + i)
                            .gameObject.SetActive(false);
                    }
                }
                catch
                {

                }
            }
            else
            {
                try
                {
                    GameObject.Find("Row1Card" + i).GetComponent<Image>().sprite =
                        SetCardImage(hm.sm.Game.P1.Cards.Skip(i - 1).Take(1).FirstOrDefault().Name);
                }
                catch
                {

                }
            }

            // Runs once per slot, so by the last pass every active row-1 slot has been checked
            // against the played cards.
            RenderRow1AlreayPlayedCards();
        }
    }

    /// <summary>
    /// Gives the EmptyCard sprite to each active row-1 slot whose card Name matches an already
    /// played card; the slot's Card itself is kept. Inactive slots are skipped, and nothing happens
    /// while AlreadyPlayedCards is null.
    /// </summary>
    public void RenderRow1AlreayPlayedCards()
    {
        if (AlreadyPlayedCards != null)
        {
            foreach (var card in AlreadyPlayedCards)
            {
                for (int i = 0; i < NumberOfCards; i++)
                {
                    if (hm.Row1Position.transform.GetChild(i).gameObject.activeSelf &&
                        hm.Row1Position.transform.GetChild(i).gameObject.GetComponent<CardManager>().Card != null
                        && hm.Row1Position.transform.GetChild(i).gameObject.GetComponent<CardManager>().Card.Name
                        == card.Name)
                    {
                        hm.Row1Position.transform.GetChild(i).gameObject.GetComponent<Image>().sprite =
                            hm.EmptyCard.GetComponent<Image>().sprite;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Toggles the mark on a slot. A card that is not in P1's hand by Name, or is flagged IsPlayed,
    /// is ignored. While hm.sm.IsP1HandActive, an untinted slot gets fadeColor and a card is added
    /// to CardsMarked; a tinted slot returns to normalColor and the first mark with the same Name
    /// is removed.
    /// </summary>
    public void MarkAsSelected(string gameObjectName)
    {

        CardManager cardToAvoid = GameObject.Find(gameObjectName).gameObject.GetComponent<CardManager>();

        // A slot without a CardManager or without a card skips this hand check and goes on to
        // toggle.
        if (cardToAvoid != null && cardToAvoid.Card != null)
        {
            Card card = hm.sm.Game.P1.Cards.FirstOrDefault(x => x.Name == cardToAvoid.Card.Name);
            if (card == null || card.IsPlayed )
                return;
        }

        Debug.Log("MarkAsSelected : " + gameObjectName);
        if (hm.sm.IsP1HandActive)
        {
            Color color = GameObject.Find(gameObjectName).gameObject.GetComponent<Image>().color;

            if (color != fadeColor)
            {
                GameObject.Find(gameObjectName).gameObject.GetComponent<Image>().color = fadeColor;
                // Needs EventSystem.current.currentSelectedGameObject to be set, as it is during a
                // UI click; the marked card is read from that object.
                Card card = GameObject.Find(EventSystem.current.currentSelectedGameObject.name)
                    .gameObject.GetComponent<CardManager>().Card;
                CardsMarked.Add(card);
            }
            else
            {
                GameObject.Find(gameObjectName).gameObject.GetComponent<Image>().color =
                    normalColor;
                Card card = GameObject.Find(gameObjectName).gameObject.GetComponent<CardManager>().Card;

                if (CardsMarked.Any())
                {
                    Card c = CardsMarked.FirstOrDefault(x => x.Name == card.Name);
                    if (c != null)
                        CardsMarked.Remove(c);
                }
            }
        }
    }

    /// <summary>
    /// Forces a slot back to normalColor and removes its card's mark by Name; does nothing unless
    /// hm.sm.IsP1HandActive.
    /// </summary>
    public void MarkAsUnSelected(string gameObjectName)
    {
        Debug.Log("MarkAsSelected : " + gameObjectName);

        if (hm.sm.IsP1HandActive)
        {
            GameObject.Find(gameObjectName).gameObject.GetComponent<Image>().color =
                normalColor;
            Card card = GameObject.Find(gameObjectName).gameObject.GetComponent<CardManager>().Card;

            if (card != null && CardsMarked.Any())
            {
                Card c = CardsMarked.FirstOrDefault(x => x.Name == card.Name);
                if (c != null)
                    CardsMarked.Remove(c);
            }
        }
    }


    /// <summary>
    /// The player holding the card with Position 1 opens: P1, CPU1, CPU2 and CPU3 are checked in
    /// that order, that player becomes Round.FirstPlayer and its trigger fires. If nobody holds
    /// that card, nothing happens.
    /// </summary>
    public void TriggerToFirstPlayer()
    {
        if (hm.sm.Game.P1.Cards.Any(x => x.Position == 1))
        {
            hm.sm.Game.Round.FirstPlayer = hm.sm.Game.P1;
            a.SetTrigger("p1");
          } 
        else if (hm.sm.Game.CPU1.Cards.Any(x => x.Position == 1))
        {
            hm.sm.Game.Round.FirstPlayer = hm.sm.Game.CPU1;
            a.SetTrigger("cpu1");
        } 
        else if (hm.sm.Game.CPU2.Cards.Any(x => x.Position == 1))
        {
            hm.sm.Game.Round.FirstPlayer = hm.sm.Game.CPU2;
            a.SetTrigger("cpu2");
        } 
        else if (hm.sm.Game.CPU3.Cards.Any(x => x.Position == 1))
        {
            hm.sm.Game.Round.FirstPlayer = hm.sm.Game.CPU3;
            a.SetTrigger("cpu3");
        }
    }

    /// <summary>
    /// Picks the seat after Round.LastPlayer in the cycle 1, 2, 3, 4, 1, skipping players with
    /// IsPass and trying the last player itself last. Example: last player at seat 2 with CPU2 and
    /// CPU3 passed fires "p1". If all four have passed it throws; a position outside 1–4 fires
    /// nothing.
    /// </summary>
    public void TriggerForNextPlayer()
    {
       // p1, cpu1, cpu2, cpu3

        int lastPlayer = hm.sm.Game.Round.LastPlayer.Position;
        Game game = hm.sm.Game;
        if (lastPlayer == 1)
        {
            if(!game.CPU1.IsPass)
            {
                a.SetTrigger("cpu1");
            }
            else if (!game.CPU2.IsPass)
            {
                a.SetTrigger("cpu2");
            }
            else if (!game.CPU3.IsPass)
            {
                a.SetTrigger("cpu3");
            }
            else if (!game.P1.IsPass)
            {
                a.SetTrigger("p1");
            }
            else
                throw new Exception("condition not met.");
        }
        else if(lastPlayer == 2)
        {

            if (!game.CPU2.IsPass)
            {
                a.SetTrigger("cpu2");
            }
            else if (!game.CPU3.IsPass)
            {
                a.SetTrigger("cpu3");
            }
            else if (!game.P1.IsPass)
            {
                a.SetTrigger("p1");
            }
            else if (!game.CPU1.IsPass)
            {
                a.SetTrigger("cpu1");
            }
            else
                throw new Exception("condition not met.");
        }
        else if (lastPlayer == 3)
        {
            if (!game.CPU3.IsPass)
            {
                a.SetTrigger("cpu3");
            }
            else if (!game.P1.IsPass)
            {
                a.SetTrigger("p1");
            }
            else if (!game.CPU1.IsPass)
            {
                a.SetTrigger("cpu1");
            }
            else if (!game.CPU2.IsPass)
            {
                a.SetTrigger("cpu2");
            }
            else
                throw new Exception("condition not met.");

        }
        else if (lastPlayer == 4)
        {
            if (!game.P1.IsPass)
            {
                a.SetTrigger("p1");
            }
            else if (!game.CPU1.IsPass)
            {
                a.SetTrigger("cpu1");
            }
            else if (!game.CPU2.IsPass)
            {
                a.SetTrigger("cpu2");
            }
            else if (!game.CPU3.IsPass)
            {
                a.SetTrigger("cpu3");
            }
            else
                throw new Exception("condition not met.");
        }

    }

    /// <summary>
    /// Starts a new trick: clears every pass flag and replaces Round with a new Round that keeps
    /// only LastCards, FirstPlayer and LastPlayer. Everything else on the old Round, such as mode
    /// flags, poker records and CurrentRow, is dropped, so callers set trick-winner fields only
    /// after calling this.
    /// </summary>
    public void RestartRound()
    {
        hm.sm.Game.P1.IsPass = false;
        hm.sm.Game.CPU1.IsPass = false;
        hm.sm.Game.CPU2.IsPass = false;
        hm.sm.Game.CPU3.IsPass = false;

        List<Card> LastCards = hm.sm.Game.Round.LastCards;

        PlayerShort LastPlayer = hm.sm.Game.Round.LastPlayer;

        PlayerShort FirstPlayer = hm.sm.Game.Round.FirstPlayer;

        hm.sm.Game.Round = new Round();

        hm.sm.Game.Round.LastCards = LastCards;
        hm.sm.Game.Round.FirstPlayer = FirstPlayer;
        hm.sm.Game.Round.LastPlayer = LastPlayer;
    }

    public void RestartGame()
    {
        StartGame();
    }

    /// <summary>
    /// Order matters: InIt creates the four players before StartRound deals into them, and ShowRow1
    /// needs the dealt hand.
    /// </summary>
    public void StartGame()
    {
        InIt();
        ClearRoomUI();
        hm.PauseMenu.SetActive(false);
        SetCharecterImages();
        StartRound();
        ShowRow1(' ');
    }

    #region Required for Row 2
    /// <summary>
    /// Row 2 lifts one suit out of row 1: each P1 card whose Sign equals sign goes to
    /// Row2Card{DisplayPosition}, keeping its column, and the row-1 slot in that column is hidden.
    /// Example: a spade with DisplayPosition 7 fills Row2Card7 and hides row-1 child 6. Row-2 slots
    /// left unfilled are hidden.
    /// </summary>
    public void ShowRow2(char sign)
    {
        hm.Row1Position.gameObject.SetActive(true);
        hm.Row2Position.gameObject.SetActive(true);
        hm.Row3Position.gameObject.SetActive(false);
        hm.Row4Position.gameObject.SetActive(false);
        // Activated first so the GameObject.Find calls below can reach them.
        for (int i = 0; i < NumberOfCards; i++)
        {
            hm.Row2Position.transform.GetChild(i).gameObject.SetActive(true);
        }

        List<int> viewedRow1Cards = new List<int>();

        // Sign is compared exactly, so the caller passes the upper-case suit letter used by the
        // cards.
        foreach (Card card in hm.sm.Game.P1.Cards.Where(x => x.Sign == sign))
        {

            GameObject.Find("Row2Card" + card.DisplayPosition).gameObject.SetActive(true);
            GameObject.Find("Row2Card" + card.DisplayPosition)
                .gameObject.GetComponent<CardManager>().Card =
                card;
            // UIName now names the row-2 slot, which is the slot the P1Played* methods blank when
            // this card is played.
            GameObject.Find("Row2Card" + card.DisplayPosition)
                .gameObject.GetComponent<CardManager>().Card.UIName =
                "Row2Card" + card.DisplayPosition;
            GameObject.Find("Row2Card" + card.DisplayPosition).GetComponent<Image>().sprite =
                SetCardImage(card.Name);
            // Child index is DisplayPosition - 1 because DisplayPosition starts at 1.
            hm.Row1Position.transform.GetChild(card.DisplayPosition - 1).gameObject.SetActive(false);

            viewedRow1Cards.Add(card.DisplayPosition);
        }

        for (int i = 1; i <= NumberOfCards; i++)


        {
            // Only columns filled in this call stay visible, so a suit shown here earlier
            // disappears from row 2 when a different suit is passed.
            if (!viewedRow1Cards.Contains(i))
            {
                GameObject.Find("Row2Card" + i).gameObject.SetActive(false);
            }
        }

        RenderRow2AlreayPlayedCards();
    }

    /// <summary>
    /// Same blanking as RenderRow1AlreayPlayedCards, over the active slots of row 3.
    /// </summary>
    public void RenderRow3AlreayPlayedCards()
    {
        if (AlreadyPlayedCards != null)
        {
            foreach (var card in AlreadyPlayedCards)
            {
                for (int i = 0; i < NumberOfCards; i++)
                {
                    if (hm.Row3Position.transform.GetChild(i).gameObject.activeSelf &&
                        hm.Row3Position.transform.GetChild(i).gameObject.GetComponent<CardManager>().Card != null
                        && hm.Row3Position.transform.GetChild(i).gameObject.GetComponent<CardManager>().Card.Name
                        == card.Name)
                    {
                        hm.Row3Position.transform.GetChild(i).gameObject.GetComponent<Image>().sprite =
                            hm.EmptyCard.GetComponent<Image>().sprite;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Same blanking as RenderRow1AlreayPlayedCards, over the active slots of row 4.
    /// </summary>
    public void RenderRow4AlreayPlayedCards()
    {
        if (AlreadyPlayedCards != null)
        {
            foreach (var card in AlreadyPlayedCards)
            {
                for (int i = 0; i < NumberOfCards; i++)
                {
                    if (hm.Row4Position.transform.GetChild(i).gameObject.activeSelf &&
                        hm.Row4Position.transform.GetChild(i).gameObject.GetComponent<CardManager>().Card != null
                        && hm.Row4Position.transform.GetChild(i).gameObject.GetComponent<CardManager>().Card.Name
                        == card.Name)
                    {
                        hm.Row4Position.transform.GetChild(i).gameObject.GetComponent<Image>().sprite =
                            hm.EmptyCard.GetComponent<Image>().sprite;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Same blanking as RenderRow1AlreayPlayedCards, over the active slots of row 2.
    /// </summary>
    public void RenderRow2AlreayPlayedCards()
    {
        if (AlreadyPlayedCards != null)
        {
            foreach (var card in AlreadyPlayedCards)
            {
                for (int i = 0; i < NumberOfCards; i++)
                {
                    if (hm.Row2Position.transform.GetChild(i).gameObject.activeSelf &&
                        hm.Row2Position.transform.GetChild(i).gameObject.GetComponent<CardManager>().Card != null
                        && hm.Row2Position.transform.GetChild(i).gameObject.GetComponent<CardManager>().Card.Name
                        == card.Name)
                    {
                        hm.Row2Position.transform.GetChild(i).gameObject.GetComponent<Image>().sprite =
                            hm.EmptyCard.GetComponent<Image>().sprite;
                    }
                }
            }
        }
    }
    #endregion

    #region Required for Row 3
    /// <summary>
    /// Like ShowRow2 for row 3 with rows 1–3 visible, but row-1 slots are left as they are;
    /// UpButtonClicked has already hidden the lifted suits there through ShowRow2.
    /// </summary>
    public void ShowRow3(char sign)
    {
        hm.Row1Position.gameObject.SetActive(true);
        hm.Row2Position.gameObject.SetActive(true);
        hm.Row3Position.gameObject.SetActive(true);
        hm.Row4Position.gameObject.SetActive(false);
        for (int i = 0; i < NumberOfCards; i++)
        {
            hm.Row3Position.transform.GetChild(i).gameObject.SetActive(true);
        }

        List<int> viewedRow2Cards = new List<int>();

        foreach (Card card in hm.sm.Game.P1.Cards.Where(x => x.Sign == sign))
        {

            GameObject.Find("Row3Card" + card.DisplayPosition).gameObject.SetActive(true);
            GameObject.Find("Row3Card" + card.DisplayPosition)
                .gameObject.GetComponent<CardManager>().Card =
                card;
            GameObject.Find("Row3Card" + card.DisplayPosition)
                .gameObject.GetComponent<CardManager>().Card.UIName =
                "Row3Card" + card.DisplayPosition;
            GameObject.Find("Row3Card" + card.DisplayPosition).GetComponent<Image>().sprite =
                SetCardImage(card.Name);

            viewedRow2Cards.Add(card.DisplayPosition);
        }

        for (int i = 1; i <= NumberOfCards; i++)
        {
            if (!viewedRow2Cards.Contains(i))
            {
                GameObject.Find("Row3Card" + i).gameObject.SetActive(false);
            }
        }

        RenderRow3AlreayPlayedCards();
    }
    #endregion

    #region Required for Row 4
    /// <summary>
    /// Like ShowRow3 for row 4, reaching slots by child index DisplayPosition - 1 rather than by
    /// name.
    /// </summary>
    public void ShowRow4(char sign)
    {
        hm.Row1Position.gameObject.SetActive(true);
        hm.Row2Position.gameObject.SetActive(true);
        hm.Row3Position.gameObject.SetActive(true);
        hm.Row4Position.gameObject.SetActive(true);
        for (int i = 0; i < NumberOfCards; i++)
        {
            hm.Row4Position.transform.GetChild(i).gameObject.SetActive(true);
        }

        List<int> viewedRow3Cards = new List<int>();

        foreach (Card card in hm.sm.Game.P1.Cards.Where(x => x.Sign == sign))
        {
            hm.Row4Position.transform.GetChild(card.DisplayPosition - 1)
                .gameObject.SetActive(true);
            hm.Row4Position.transform.GetChild(card.DisplayPosition - 1)
                .gameObject.GetComponent<CardManager>().Card =
                card;
            hm.Row4Position.transform.GetChild(card.DisplayPosition - 1)
                .gameObject.GetComponent<CardManager>().Card.UIName =
                "Row4Card" + card.DisplayPosition;
            hm.Row4Position.transform.GetChild(card.DisplayPosition - 1).GetComponent<Image>().sprite =
                SetCardImage(card.Name);

            viewedRow3Cards.Add(card.DisplayPosition);
        }

        for (int i = 1; i <= NumberOfCards; i++)
        {
            if (!viewedRow3Cards.Contains(i))
            {
                // i runs from 1, so child i - 1 is the slot for column i.
                hm.Row4Position.transform.GetChild(i - 1).gameObject.SetActive(false);
            }
        }

        RenderRow4AlreayPlayedCards();
    }
    #endregion

    /// <summary>
    /// Hides the active row-1 slots whose card Name contains sign, compared in lower case; slots
    /// already hidden or without a card are left alone.
    /// </summary>
    public void HideInRow1(char sign)
    {
        hm.Row1Position.gameObject.SetActive(true);

        for (int i = 0; i < NumberOfCards; i++)
        {
            if (hm.Row1Position.transform.GetChild(i).gameObject.activeSelf)
            {
                Debug.Log("iiiiiiiiiiiiiiiiiiiiiiiiiiiiiiiiiiiiiiiiiiiiiiiiiiiiiiiiiiiiiiiiiii");
                Debug.Log(NumberOfCards);
                Debug.Log(i);
                if (hm.Row1Position.transform.GetChild(i).gameObject != null)
                {
                    Card card = hm.Row1Position.transform.GetChild(i).gameObject.GetComponent<CardManager>().Card;
                    if (card != null && card.Name.ToLower().Contains(sign.ToString().ToLower()))
                    {
                        hm.Row1Position.transform.GetChild(i).gameObject.SetActive(false);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Loads the sprite at the Resources path cards/&lt;name&gt;; Resources.Load returns null when
    /// no such asset exists.
    /// </summary>
    public Sprite SetCardImage(string name)
    {
        return Resources.Load<Sprite>("cards/" + name);
    }

    /// <summary>
    /// Hides every known character under all four slots, ignoring names a slot lacks, then shows
    /// the ones named PlayerName, CPU1, CPU2 and CPU3 at animation State 0.
    /// </summary>
    public void SetCharecterImages()
    {
        foreach (string character in hm.CharecterList.Select(x => x.Name))
        {
            try
            {
                hm.p1CharacterSlot.gameObject.transform.GetChild(0).Find(character).gameObject.SetActive(false);
            }
            catch
            {
            }

            try
            {
                hm.cpu1Slot.gameObject.transform.GetChild(0).Find(character).gameObject.SetActive(false);
            }
            catch
            {
            }

            try
            {
                hm.cpu2Slot.gameObject.transform.GetChild(0).Find(character).gameObject.SetActive(false);
            }
            catch
            {
            }

            try
            {
                hm.cpu3Slot.gameObject.transform.GetChild(0).Find(character).gameObject.SetActive(false);
            }
            catch
            {
            }
        }

        // Unlike the loop above, these lookups have no catch, so each configured name must exist
        // under its slot.
        Transform p1CharacterSelected = hm.p1CharacterSlot.gameObject.transform.GetChild(0).Find(PlayerName);
        p1CharacterSelected.gameObject.SetActive(true);
        p1CharacterSelected.gameObject.GetComponent<Animator>().SetInteger("State", 0);

        Transform cpu1Selected = hm.cpu1Slot.gameObject.transform.GetChild(0).Find(CPU1);
        cpu1Selected.gameObject.SetActive(true);
        cpu1Selected.gameObject.GetComponent<Animator>().SetInteger("State", 0);

        Transform cpu2Selected = hm.cpu2Slot.gameObject.transform.GetChild(0).Find(CPU2);
        cpu2Selected.gameObject.SetActive(true);
        cpu2Selected.gameObject.GetComponent<Animator>().SetInteger("State", 0);

        Transform cpu3Selected = hm.cpu3Slot.gameObject.transform.GetChild(0).Find(CPU3);
        cpu3Selected.gameObject.SetActive(true);
        cpu3Selected.gameObject.GetComponent<Animator>().SetInteger("State", 0);
    }

    /// <summary>
    /// IsDelayOver turns true once Time.time passes this point, 1 s from now.
    /// </summary>
    protected void SetTimer() {
        time = Time.time + 1.0f;
    }

    /// <summary>
    /// Only strictly later times count; at exactly time it still returns false.
    /// </summary>
    public bool IsDelayOver()
    {
        if (Time.time > time)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Looks up HomeManager on the object named Canvas and the Animator on that same object. If the
    /// last step detected a trick winner, the boards and hm.sm's marks are cleared so the new trick
    /// starts empty.
    /// </summary>
    protected void Initialize()
    {
        hm = GameObject.Find("Canvas").GetComponent<HomeManager>();
        a = hm.GetComponent<Animator>();
        CardsToSetOnBoard = null;

        if (hm.sm.Game.Round.IsTurnWinnerDetected)
        {
            ClearBoard();
            hm.sm.CardsMarked = new List<Card>();
        }
    }

    /// <summary>
    /// Decides and applies one CPU move. The argument to GetCards comes from the first matching
    /// mode: the round's first play gives null, a single-card trick gives LastCards, this CPU
    /// leading as trick winner gives null, and a pair or combo trick gives LastCards. When no mode
    /// matches, the choice stays empty and the CPU passes. LastPlayer is set to this CPU before the
    /// outcome, and board drawing and turn order read it.
    /// </summary>
    public void CPUCardPlayLogic(PlayerShort cpu
        )
    {

        List<Card> CpuCards = new List<Card>();



        if (hm.sm.Game.Round.IsPlayFirstCard)
        {
            CpuCards = cpu.GetCards(null).ToList();
        }
        else if (hm.sm.Game.Round.IsPlaySingleCard)
        {
            CpuCards = cpu.GetCards(hm.sm.Game.Round.LastCards).ToList();
        }
        else if (hm.sm.Game.Round.IsTurnWinnerDetected && hm.sm.Game.Round.TurnWinner.UserName == cpu.UserName
            )

        {
            CpuCards = cpu.GetCards(null).ToList();
        }
        else if (hm.sm.Game.Round.IsPlayComboCard || hm.sm.Game.Round.IsPlayDoubleCard)
        {
            CpuCards = cpu.GetCards(hm.sm.Game.Round.LastCards).ToList();
        }

        hm.sm.Game.Round.LastPlayer = cpu;

        // A real play has its first card at Rank 1 or higher; an empty choice or a Rank -1
        // placeholder is treated as a pass.
        if (CpuCards.Any() && CpuCards.FirstOrDefault().Rank >= 1)
        {

            // Chosen cards are removed from the CPU's hand one by one, whether there is one or
            // several.
            if (CpuCards.Count == 1)
            {
                cpu.Cards.Remove(CpuCards.FirstOrDefault());
            }
            else
            {
                foreach (var card in CpuCards)
                {
                    cpu.Cards.Remove(card);
                }
            }

            ShowCPUAnimation(cpu.Position, cpu, 6);

            CardsToSetOnBoard = CpuCards.ToArray();



            if (cpu.Position == 4)
            {
                WaitAndSetGameObjectImage(hm.B4, CpuCards.ToArray());
            }
           else if (cpu.Position == 3)
            {
                WaitAndSetGameObjectImage(hm.B3, CpuCards.ToArray());
            }

            if (cpu.Position == 2)
            {
                WaitAndSetGameObjectImage(hm.B2, CpuCards.ToArray());
            }

        }
        else
        {
            cpu.IsPass = true;
            ShowCPUAnimation(cpu.Position, cpu, 4);
            // The pass placeholder: one card named "back card" with Rank -1 and the passing seat,
            // which SetCardToBoard and CPUPlayed recognise as a pass.
            CardsToSetOnBoard = new List<Card>()
            { new Card()
            {
                Name = "back card",
                PlayedByPosition = cpu.Position,
                Rank = -1
            }}.ToArray();
        }



        // Writes the player back into its Game slot by seat, so hm.sm.Game refers to this object
        // afterwards.
        if (cpu.Position == 2)
        {
            hm.sm.Game.CPU1 = cpu;
        }
        else if (cpu.Position == 3)
        {
            hm.sm.Game.CPU2 = cpu;
        }
        else if (cpu.Position == 4)
        {
            hm.sm.Game.CPU3 = cpu;
        }
    }

    /// <summary>
    /// Applies the effects of a CPU move already chosen; the first element must exist. A pass (Rank
    /// -1) changes no cards, poker records or mode flags, while a real play becomes LastCards and
    /// sets the single, pair or combo flags by card count. Nothing here sets those flags back to
    /// false.
    /// </summary>
    public void CPUPlayed(Card[] cardsToSetOnBoard, PlayerShort cpu)
    {
        if (hm.sm.Game.Round.IsPlayFirstCard)
        {
            hm.sm.Game.Round.IsPlayFirstCard = false;
        }

        // LastPlayer is the CPU that CPUCardPlayLogic just assigned.
        hm.sm.Game.Round.LastPlayer.IsPlayed = true;

        if (cardsToSetOnBoard.FirstOrDefault().Rank != -1)
        {
            hm.sm.Game.Round.LastCards = cardsToSetOnBoard.ToList();

            // A single 2 beating an earlier single 2 records the over-play and who lost; this runs
            // before PokerPlayed is replaced below, so it compares with the previous 2. Example
            // with DebugModeCards ranks: heart 2 (51) over diamond 2 (49) sets IsPokerOverPlayed.
            if (hm.sm.Game.Round.IsPokerPlayed &&
                cardsToSetOnBoard.Count() == 1 &&
                cardsToSetOnBoard.FirstOrDefault().Value == "2" &&
                cardsToSetOnBoard.FirstOrDefault().Rank >
                hm.sm.Game.Round.PokerPlayed.Rank)
            {
                hm.sm.Game.Round.IsPokerOverPlayed = true;
                hm.sm.Game.Round.PokerOverPlayed = cardsToSetOnBoard.FirstOrDefault();
                hm.sm.Game.Round.PokerOverPlayedBy = hm.sm.Game.Round.LastPlayer;
                hm.sm.Game.Round.IsPokerLost = true;
                hm.sm.Game.Round.PokerLost = hm.sm.Game.Round.PokerPlayed;
                hm.sm.Game.Round.PokerLostBy = hm.sm.Game.Round.PokerPlayedBy;
            }

            // Any single 2 becomes the current poker card, whether or not it beat another.
            if (cardsToSetOnBoard.Count() == 1 && cardsToSetOnBoard.FirstOrDefault().Value == "2")
            {
                hm.sm.Game.Round.IsPokerPlayed = true;
                hm.sm.Game.Round.PokerPlayed = cardsToSetOnBoard.FirstOrDefault();
                hm.sm.Game.Round.PokerPlayedBy = hm.sm.Game.Round.LastPlayer;
            }
        }


        // The trick winner has now led, so the marker is cleared and TurnWinner becomes an empty
        // player rather than null, leaving later TurnWinner.UserName reads an object to read.
        if (hm.sm.Game.Round.IsTurnWinnerDetected && hm.sm.Game.Round.TurnWinner.UserName == cpu.UserName
            )
        {
            hm.sm.Game.Round.IsTurnWinnerDetected = false;
            hm.sm.Game.Round.TurnWinner = new PlayerShort()
            {
                Cards = new List<Card>()
            };
        }

        // Rank >= 1 keeps the one-card pass placeholder from putting the trick into single mode.
        if (cardsToSetOnBoard.Count() == 1 && cardsToSetOnBoard.FirstOrDefault().Rank >= 1
            )
        {
            hm.sm.Game.Round.IsSingleCardPlayed = true;
            hm.sm.Game.Round.IsPlaySingleCard = true;
        }
        else if (cardsToSetOnBoard.Count() == 2)
        {
            hm.sm.Game.Round.IsDoubleCardPlayed = true;
            hm.sm.Game.Round.IsPlayDoubleCard = true;
        }
        else if (cardsToSetOnBoard.Count() == 5)
        {
            hm.sm.Game.Round.IsComboCardPlayed = true;
            hm.sm.Game.Round.IsPlayComboCard = true;
        }
    }

    /// <summary>
    /// Creates the four players at seats 1 to 4 from the configured names and sets the delay
    /// deadline 5 s ahead.
    /// </summary>
    public void InIt()
    {
        Game = new Game()
        {
            Round = new Round()
        };

        hm.sm.Game.P1 = new PlayerShort()
        {
            UserName = PlayerName,
            IsCPU = false,
            Position = 1
        };
        hm.sm.Game.CPU1 = new PlayerShort()
        {
            UserName = CPU1,
            IsCPU = true,
            Position = 2
        };
        hm.sm.Game.CPU2 = new PlayerShort()
        {
            UserName = CPU2,
            IsCPU = true,
            Position = 3
        };
        hm.sm.Game.CPU3 = new PlayerShort()
        {
            UserName = CPU3,
            IsCPU = true,
            Position = 4
        };

        time = Time.time + 5.0f;
    }

    /// <summary>
    /// Maps seat 1–4 to P1, CPU1, CPU2 and CPU3; any other value throws.
    /// </summary>
    public PlayerShort GetPlayerByPosition(int i)
    {
        if (i == 1)
        {
            return hm.sm.Game.P1;
        }
        else if (i == 2)
        {
            return hm.sm.Game.CPU1;
        }
        else if (i == 3)
        {
            return hm.sm.Game.CPU2;
        }
        else if (i == 4)
        {
            return hm.sm.Game.CPU3;
        }

        throw new Exception("Player not found");
    }

    /// <summary>
    /// The game ends when the last player to act did not pass and has no cards left; hm.sm.winner
    /// takes that player's UserName.
    /// </summary>
    public void CheckGameOver()
    {
        if (hm.sm.Game.Round.LastPlayer != null &&
            !hm.sm.Game.Round.LastPlayer.IsPass
            && !hm.sm.Game.Round.LastPlayer.Cards.Any())
        {
            hm.sm.winner = hm.sm.Game.Round.LastPlayer.UserName;
            hm.sm.Game.Round.IsGameOver = true;
        }
    }

    /// <summary>
    /// When three players have passed, the fourth wins the trick: RestartRound runs first because
    /// it builds a new Round, then the winner marker and TurnWinner go onto that Round and the
    /// winner's trigger fires. The branches test CPU3, P1, CPU2 and CPU1 as winner in that order,
    /// so if all four passed CPU3 is chosen. Otherwise IsTurnWinnerDetected is cleared.
    /// </summary>
    public void CheckTurnOver()
    {
        if (hm.sm.Game.Round.LastPlayer == null)
        {
            hm.sm.Game.Round.IsTurnWinnerDetected = false;
            return;
        }
        if (hm.sm.Game.P1.IsPass &&
            hm.sm.Game.CPU1.IsPass
            && hm.sm.Game.CPU2.IsPass)
        {
            Debug.Log("c3 turn winner");
            RestartRound();
            hm.sm.Game.Round.IsTurnWinnerDetected = true;
            hm.sm.Game.Round.TurnWinner = hm.sm.Game.CPU3;
            hm.sm.a.SetTrigger("cpu3");
        }
        else if (hm.sm.Game.CPU3.IsPass &&
           hm.sm.Game.CPU1.IsPass
           && hm.sm.Game.CPU2.IsPass)
        {
            Debug.Log("p1 turn winner");
            RestartRound();
            hm.sm.Game.Round.IsTurnWinnerDetected = true;
            hm.sm.Game.Round.TurnWinner = hm.sm.Game.P1;
            hm.sm.a.SetTrigger("p1");
        }
        else if (hm.sm.Game.CPU3.IsPass &&
           hm.sm.Game.CPU1.IsPass
           && hm.sm.Game.P1.IsPass)
        {
            Debug.Log("c2 turn winner");
            RestartRound();
            hm.sm.Game.Round.IsTurnWinnerDetected = true;
            hm.sm.Game.Round.TurnWinner = hm.sm.Game.CPU2;
            hm.sm.a.SetTrigger("cpu2");
        }
        else if (hm.sm.Game.CPU3.IsPass &&
            hm.sm.Game.P1.IsPass
            && hm.sm.Game.CPU2.IsPass)
        {
            Debug.Log("c1 turn winner");
            RestartRound();
            hm.sm.Game.Round.IsTurnWinnerDetected = true;
            hm.sm.Game.Round.TurnWinner = hm.sm.Game.CPU1;
            hm.sm.a.SetTrigger("cpu1");
        }
        else
        {
            hm.sm.Game.Round.IsTurnWinnerDetected = false;
        }
    }

    /// <summary>
    /// Empties every board, clears the marks and hides rows 2–4 and the score and ending panels;
    /// row 1 stays as it is.
    /// </summary>
    public void ClearRoomUI()
    {
        ClearBoard();
        CardsMarked = new List<Card>();
        hm.Row2Position.gameObject.SetActive(false);
        hm.Row3Position.gameObject.SetActive(false);
        hm.Row4Position.gameObject.SetActive(false);
        hm.ScoresPanel.gameObject.SetActive(false);
        hm.EndingPanel.gameObject.SetActive(false);
    }

    /// <summary>
    /// Untints all 13 row-1 slots; only the colour changes, not visibility or cards.
    /// </summary>
    public void SetNornalColorRow1()
    {
        for (int i = 0; i < NumberOfCards; i++)
        {
            hm.Row1Position.transform.GetChild(i).gameObject.GetComponent<Image>().color =
                normalColor;
        }
    }

    /// <summary>
    /// Hides the boards, untints row 1 and drops every mark.
    /// </summary>
    public void ClearBoard()
    {
        ClearBoardOnly();
        SetNornalColorRow1();
        CardsMarked = new List<Card>();
    }

    public void ClearBoardOnly()
    {
        hm.B1.gameObject.SetActive(false);
        hm.B2.gameObject.SetActive(false);
        hm.B3.gameObject.SetActive(false);
        hm.B4.gameObject.SetActive(false);
    }

    /// <summary>
    /// Shows the ending panel and sets its Animator State from the winner's character name; a name
    /// not listed leaves State unchanged. hm.Invoke looks up CloseEndingPanel by name on hm's
    /// component and calls it after 1.1 s.
    /// </summary>
    public void ShowEndingPanel()
    {
        hm.EndingPanel.gameObject.SetActive(true);
        hm.RenderPanel(hm.EndingPanel);
        Animator endingPanelAnimator = hm.EndingPanel.GetComponent<Animator>();
        if (hm.sm.winner == "fat billy")
        {
            endingPanelAnimator.SetInteger("State", 1);
        }
        else if (hm.sm.winner == "chinese trader")
        {
            endingPanelAnimator.SetInteger("State", 4);
        }
        else if (hm.sm.winner == "hansip")
        {
            endingPanelAnimator.SetInteger("State", 5);
        }
        else if (hm.sm.winner == "king kofassa")
        {
            endingPanelAnimator.SetInteger("State", 2);
        }
        else if (hm.sm.winner == "mr plutonian")
        {
            endingPanelAnimator.SetInteger("State", 3);
        }

        hm.Invoke("CloseEndingPanel", 1.1f);
    }

    public void ShowGameOver()
    {
        ShowEndingPanel();
    }

    /// <summary>
    /// Hides the ending panel and asks hm to run its ShowScoresPanel by name 3 s later.
    /// </summary>
    public void CloseEndingPanel()
    {
        hm.EndingPanel.gameObject.SetActive(false);
        hm.Invoke("ShowScoresPanel", 3);
    }

    /// <summary>
    /// Scores from the Rank sum of each hand's cards not flagged IsPlayed. The winner gets the sum
    /// of the other three hands and a high-score entry, and each loser gets minus its own sum as
    /// text. Example: P1 wins, CPU1 holds Ranks 5 and 40, CPU2 13, CPU3 none: PlayerScore is "58",
    /// CPU1Score "-45", CPU2Score "-13", CPU3Score "-0". A winner matching no UserName leaves all
    /// scores unchanged.
    /// </summary>
    public void GetScore()
    {
        int cpu1InHand = hm.sm.Game.CPU1.Cards.Where(x => !x.IsPlayed).Sum(x => x.Rank);
        int cpu2InHand = hm.sm.Game.CPU2.Cards.Where(x => !x.IsPlayed).Sum(x => x.Rank);
        int cpu3InHand = hm.sm.Game.CPU3.Cards.Where(x => !x.IsPlayed).Sum(x => x.Rank);
        int p1InHand = hm.sm.Game.P1.Cards.Where(x => !x.IsPlayed).Sum(x => x.Rank);

        if (winner == hm.sm.Game.P1.UserName)
        {
            PlayerScore = (cpu1InHand + cpu2InHand + cpu3InHand).ToString();
            // The human's entry is stored under the text shown in UserNameText, CPU entries under
            // fixed labels.
            hm.SetHighScore(new HomeManager.HighScore()
            {
                UserName = hm.UserNameText.GetComponent<Text>().text,
                Score = int.Parse(PlayerScore)
            });
            CPU1Score = "-" + cpu1InHand;
            CPU2Score = "-" + cpu2InHand;
            CPU3Score = "-" + cpu3InHand;
        }
        else if (winner == hm.sm.Game.CPU1.UserName)
        {
            PlayerScore = "-" + p1InHand;
            CPU1Score = (p1InHand + cpu2InHand + cpu3InHand).ToString();
            hm.SetHighScore(new HomeManager.HighScore()
            {

                UserName = "CPU1",
                Score = int.Parse(CPU1Score)
            });

            CPU2Score = "-" + cpu2InHand;
            CPU3Score = "-" + cpu3InHand;
        }
        else if (winner == hm.sm.Game.CPU2.UserName)
        {
            PlayerScore = "-" + p1InHand;
            CPU2Score = (p1InHand + cpu1InHand + cpu3InHand).ToString();
            hm.SetHighScore(new HomeManager.HighScore()
            {
                UserName = "CPU2",
                Score = int.Parse(CPU2Score)
            });
            CPU1Score = "-" + cpu1InHand;
            CPU3Score = "-" + cpu3InHand;
        }
        else if (winner == hm.sm.Game.CPU3.UserName)
        {
            PlayerScore = "-" + p1InHand;
            CPU3Score = (p1InHand + cpu1InHand + cpu2InHand).ToString();
            hm.SetHighScore(new HomeManager.HighScore()
            {
                UserName = "CPU3",
                Score = int.Parse(CPU3Score)
            });
            CPU1Score = "-" + cpu1InHand;
            CPU2Score = "-" + cpu2InHand;
        }
    }

    /// <summary>
    /// Switches the audio, computes the scores and fills the panel: all four winner markers are
    /// hidden, the one named by GetWinnerPosition plus "Winner" is shown, and the name and four
    /// score texts are written.
    /// </summary>
    public void ShowScoresPanel()
    {
        hm.BackgroundSound.Play();
        // Stops the AudioSource on the child of BackgroundSlot named by the current StageName.
        Transform activeSound = GameObject.Find("BackgroundSlot").transform.Find(hm.StageName);
        activeSound.GetComponent<AudioSource>().Stop();

        GetScore();

        hm.ScoresPanel.gameObject.SetActive(true);
        hm.RenderPanel(hm.ScoresPanel);

        string userNamePosition = GetWinnerPosition(winner);

        hm.ScoresPanel.gameObject.transform.GetChild(0).Find("P1Winner")
            .gameObject.SetActive(false);
        hm.ScoresPanel.gameObject.transform.GetChild(0).Find("CPU1Winner")
            .gameObject.SetActive(false);
        hm.ScoresPanel.gameObject.transform.GetChild(0).Find("CPU2Winner")
            .gameObject.SetActive(false);
        hm.ScoresPanel.gameObject.transform.GetChild(0).Find("CPU3Winner")
            .gameObject.SetActive(false);

        hm.ScoresPanel.gameObject.transform.GetChild(0).Find(userNamePosition + "Winner")
            .gameObject.SetActive(true);

        hm.ScoresPanel.gameObject.transform.GetChild(0).Find("P1Text")
            .gameObject.GetComponent<Text>().text = hm.UserNameText.GetComponent<Text>().text;

        hm.ScoresPanel.gameObject.transform.GetChild(0).Find("P1ScoreText")
            .gameObject.GetComponent<Text>().text = PlayerScore;

        hm.ScoresPanel.gameObject.transform.GetChild(0).Find("CPU1ScoreText")
            .gameObject.GetComponent<Text>().text = CPU1Score;

        hm.ScoresPanel.gameObject.transform.GetChild(0).Find("CPU2ScoreText")
            .gameObject.GetComponent<Text>().text = CPU2Score;

        hm.ScoresPanel.gameObject.transform.GetChild(0).Find("CPU3ScoreText")
            .gameObject.GetComponent<Text>().text = CPU3Score;
    }

    /// <summary>
    /// Maps a character name to the panel prefix P1, CPU1, CPU2 or CPU3, checking in that order; an
    /// unknown name gives an empty string.
    /// </summary>
    public string GetWinnerPosition(string name)
    {
        if (name == PlayerName)
        {
            return "P1";
        }
        else if (name == CPU1)
        {
            return "CPU1";
        }
        else if (name == CPU2)
        {
            return "CPU2";
        }
        else if (name == CPU3)
        {
            return "CPU3";
        }

        return string.Empty;
    }

    /// <summary>
    /// Climbs one row at a time up to 4 and moves suits upward: row 2 shows spades; row 3 shows
    /// hearts in row 2 and spades in row 3; row 4 shows clubs, hearts and spades in rows 2, 3 and
    /// 4. Row 1 keeps what earlier steps hid, so by row 4 it is left with diamonds.
    /// </summary>
    public void UpButtonClicked()
    {
        if(hm.sm.Game.Round.CurrentRow >= 4)
        {
            return;
        }

        hm.sm.Game.Round.CurrentRow++;
        if (hm.sm.Game.Round.CurrentRow == 2)
        {
            ShowRow2('S');
        }
        if (hm.sm.Game.Round.CurrentRow == 3)
        {
            // ShowRow2 with hearts hides the heart slots in row 1, while the spade slots there
            // stay hidden from the row-2 step.
            ShowRow2('H');
            ShowRow3('S');
        }

        if (hm.sm.Game.Round.CurrentRow == 4)
        {
            ShowRow2('C');
            ShowRow3('H');
            ShowRow4('S');
            // Hides heart slots in row 1 again, since ShowRow2 now handles clubs and row 3 holds
            // the hearts.
            HideInRow1('H');
        }
    }

    /// <summary>
    /// Same reset as ClearButtonClicked.
    /// </summary>
    public void DownButtonClicked()
    {
        hm.sm.Game.Round.CurrentRow = 1;
        ShowRow1Fix();
        CardsMarked = new List<Card>();
    }

    /// <summary>
    /// Checks P1's marked cards and dispatches them. Rejections come in this order: not P1's turn,
    /// nothing marked, more than one card in a single-card trick, a first play without Rank 1, more
    /// than five cards. The play then goes to P1PlayedSingleCard, P1PlayedDoubleCards or
    /// P1PlayedComboCards by count and trick mode. Each rejection shows a popup and keeps the
    /// marks.
    /// </summary>
    public void GoClickHandler()
    {
        Transform p1Selected = hm.p1CharacterSlot.gameObject.transform.GetChild(0).Find(PlayerName);
        // The character's State 6 is set on every press, before any check runs.
        p1Selected.gameObject.GetComponent<Animator>().SetInteger("State", 6);

        if (!IsP1HandActive)
        {
            hm.ShowPopUpMessage("Wait for your turn");
            return;
        }

        if (!CardsMarked.Any())
        {
            hm.ShowPopUpMessage("No Card is Selected to Go.");
            return;
        }
        if (CardsMarked.Any() && CardsMarked.Count() > 1 &&
            hm.sm.Game.Round.IsPlaySingleCard)
        {

            // Play only 1 card
            hm.ShowPopUpMessage("Select only 1 card to play.");
            return;
        }

        if (hm.sm.Game.Round.IsPlayFirstCard)
        {
            // first CardsMarked should have Diamond 3

            if (!CardsMarked.Any(x => x.Rank == 1) && !hm.IsCodingMode)
            {
                hm.ShowPopUpMessage("First card should have 'Diamond 3'");
                return;
            }
        }

        if (CardsMarked != null && CardsMarked.Count() > 5)
        {
            hm.ShowPopUpMessage("Please Play upto 5 cards");
            return;
        }

        // P1CardsPlayed refers to the same list as CardsMarked until CardsMarked is reassigned
        // after a successful play. The cards leave the hand only once the play is accepted.
        P1CardsPlayed = CardsMarked;

        // The round's first play accepts 1, 2 or 5 cards; 3 or 4 are rejected.
        if (hm.sm.Game.Round.IsPlayFirstCard)
        {
            if (CardsMarked.Count() == 1)
            {
                P1PlayedSingleCard();
            }
            else if (CardsMarked.Count() == 2)
            {
                P1PlayedDoubleCards();
            }
            else if (CardsMarked.Count() == 5)
            {
                P1PlayedComboCards();
            }
            else
            {
                // Invalid rule
                hm.ShowPopUpMessage("Please Play 1, 2 or 5 cards.");
                return;
            }
        }
        else
        {
            // Later plays must match the trick mode: single, pair and combo are checked in that
            // order, and only when none applies does the trick winner's free lead take over.
            if (hm.sm.Game.Round.IsPlaySingleCard)
            {
                if (CardsMarked.Count() == 1)
                {
                    P1PlayedSingleCard();
                }
                else
                {
                    hm.ShowPopUpMessage("Please Play 1 card.");
                    return;
                }
            }
            else if (hm.sm.Game.Round.IsPlayDoubleCard)
            {
                if (CardsMarked.Count() == 2)
                {
                    P1PlayedDoubleCards();
                }
                else
                {
                    hm.ShowPopUpMessage("Please Play 2 cards.");
                    return;
                }
            }
            else if (hm.sm.Game.Round.IsPlayComboCard)
            {
                if (CardsMarked.Count() == 5)
                {
                    P1PlayedComboCards();
                }
                else
                {
                    hm.ShowPopUpMessage("Please Play 5 cards.");
                    return;
                }
            }
            else if (hm.sm.Game.Round.IsTurnWinnerDetected && hm.sm.Game.Round.TurnWinner.UserName == hm.sm.Game.P1.UserName)
            {
                // Rank >= 1 keeps a placeholder card from counting as a single.
                if (CardsMarked != null && CardsMarked.Count() == 1 &&
                    CardsMarked.FirstOrDefault().Rank >= 1)
                {
                    P1PlayedSingleCard();
                }
                else if (CardsMarked.Count() == 2)
                {
                    P1PlayedDoubleCards();
                }
                else if (CardsMarked.Count() == 5)
                {
                    P1PlayedComboCards();
                }
                else
                {
                    hm.ShowPopUpMessage("Please play 1 or 2 or 5 cards.");
                    return;
                }

                // An accepted lead drops the marks. It clears the winner marker, as CPUPlayed does,
                // before ContinueState is entered, so the rest of the trick is held to the play mode.
                if (!CardsMarked.Any())
                {
                    hm.sm.Game.Round.IsTurnWinnerDetected = false;
                    hm.sm.Game.Round.TurnWinner = new PlayerShort()
                    {
                        Cards = new List<Card>()
                    };
                }
            }
        }

    }

    /// <summary>
    /// The higher-card check is skipped for P1's lead after winning a trick. Because ranks are
    /// unique, "not lower" means strictly higher.
    /// </summary>
    public void P1PlayedSingleCard()
    {
        if (hm.sm.Game.Round.TurnWinner != null
            && hm.sm.Game.P1 != null && hm.sm.Game.Round.TurnWinner.UserName == hm.sm.Game.P1.UserName
            )
        {

        }
        else
        {
            // Compared only against a single on the board; after a pair or combo, or on the
            // round's first play, any single is allowed. Example: last card Rank 20, a played Rank
            // 17 is refused and Rank 23 is accepted.
            if (!hm.sm.Game.Round.IsPlayFirstCard &&
                   hm.sm.Game.Round.LastCards.Count() == 1
                   && hm.sm.Game.Round.LastCards.FirstOrDefault().Rank >
                   P1CardsPlayed.FirstOrDefault().Rank)
            {
                hm.ShowPopUpMessage("Play a higher 1 card.");
                return;
            }
        }

        // Hand entries are dropped when P1CardsPlayed contains them; List.Contains relies on the
        // card's Equals.
        hm.sm.Game.P1.Cards.RemoveAll(P1CardsPlayed.Contains);
        hm.sm.Game.Round.IsSingleCardPlayed = true;
        hm.sm.Game.Round.IsPlaySingleCard = true;

        hm.sm.Game.Round.LastPlayer.IsPlayed = true;
        hm.sm.Game.Round.LastCards = P1CardsPlayed;

        // Draws the card on LastPlayer's board and adds it to AlreadyPlayedCards.
        SetCardToBoard(P1CardsPlayed.ToArray());

        // Same poker bookkeeping as CPUPlayed, with the over-play test placed before PokerPlayed
        // is replaced.
        if (hm.sm.Game.Round.IsPokerPlayed &&
            P1CardsPlayed.Count() == 1 &&
            P1CardsPlayed.FirstOrDefault().Value == "2" &&
            P1CardsPlayed.FirstOrDefault().Rank > hm.sm.Game.Round.PokerPlayed.Rank)
        {
            hm.sm.Game.Round.IsPokerOverPlayed = true;
            hm.sm.Game.Round.PokerOverPlayed = P1CardsPlayed.FirstOrDefault();

            hm.sm.Game.Round.PokerOverPlayedBy = hm.sm.Game.Round.LastPlayer;

            hm.sm.Game.Round.IsPokerLost = true;
            hm.sm.Game.Round.PokerLost = hm.sm.Game.Round.PokerPlayed;
            hm.sm.Game.Round.PokerLostBy = hm.sm.Game.Round.PokerPlayedBy;
        }

        if (P1CardsPlayed.Count() == 1 && P1CardsPlayed.FirstOrDefault().Value == "2")
        {
            hm.sm.Game.Round.IsPokerPlayed = true;
            hm.sm.Game.Round.PokerPlayed = P1CardsPlayed.FirstOrDefault();

            hm.sm.Game.Round.PokerPlayedBy = hm.sm.Game.Round.LastPlayer;
        }

        // UIName is the slot a ShowRow* method last placed the card in; that slot gets a
        // placeholder card named "Played", so later name matches and MarkAsSelected's hand check
        // skip it, and it shows the empty sprite.
        GameObject.Find(P1CardsPlayed.FirstOrDefault().UIName).gameObject.
            GetComponent<CardManager>().Card = new Card()
            {
                Name = "Played"
            };

        GameObject.Find(P1CardsPlayed.FirstOrDefault().UIName).gameObject.
            GetComponent<Image>().sprite = hm.EmptyCard.GetComponent<Image>().sprite;

        // A fresh list for new marks; P1CardsPlayed still refers to the old list with the played
        // cards.
        CardsMarked = new List<Card>();

        // Hides any row-1 slot still holding a played card, such as one lifted into a higher row.
        DisablePlayedCardsInRow1(P1CardsPlayed.ToArray());

        hm.sm.Game.Round.IsPlayFirstCard = false;
        // Trigger "c" advances the animator after an accepted P1 play.
        hm.sm.a.SetTrigger("c");
    }

    /// <summary>
    /// Validates and applies a pair. Both cards must share ValueForStraight, so a pair of 8s is
    /// accepted while an 8 with a 9 is refused.
    /// </summary>
    public void P1PlayedDoubleCards()
    {
        if (P1CardsPlayed.Count() == 2 &&
            P1CardsPlayed.FirstOrDefault().ValueForStraight != P1CardsPlayed.LastOrDefault().ValueForStraight)
        {
            hm.ShowPopUpMessage("Play same value double cards.");
            return;
        }

        // Every card of the new pair must reach the highest Rank of the last pair, unless the pair
        // leads a trick P1 won. For example, after 6s ranked 13 and 15, a pair of 7s (17, 18)
        // passes, but 6 club (14) with anything fails.
        if (!hm.sm.Game.Round.IsTurnWinnerDetected &&
            hm.sm.Game.Round.LastCards != null && hm.sm.Game.Round.LastCards.Count() == 2 &&
            P1CardsPlayed.Count() == 2 &&
            P1CardsPlayed.Any(y => y.Rank <
                                   hm.sm.Game.Round.LastCards.OrderBy(
                                           x => x.Rank)
                                       .LastOrDefault()
                                       .Rank)
            )
        {
            hm.ShowPopUpMessage("Play higher double cards.");
            return;
        }

        // The pair leaves the hand only after both checks above have passed.
        hm.sm.Game.P1.Cards.RemoveAll(P1CardsPlayed.Contains);
        hm.sm.Game.Round.IsDoubleCardPlayed = true;
        hm.sm.Game.Round.IsPlayDoubleCard = true;

        hm.sm.Game.Round.LastPlayer.IsPlayed = true;
        hm.sm.Game.Round.LastCards = P1CardsPlayed;
        SetCardToBoard(P1CardsPlayed.ToArray());

        // Both cards' slots get the "Played" placeholder and the empty sprite.
        GameObject.Find(P1CardsPlayed.FirstOrDefault().UIName).gameObject.
            GetComponent<CardManager>().Card = new Card()
            {
                Name = "Played"
            };

        GameObject.Find(P1CardsPlayed.FirstOrDefault().UIName).gameObject.
            GetComponent<Image>().sprite = hm.EmptyCard.GetComponent<Image>().sprite;

        GameObject.Find(P1CardsPlayed.LastOrDefault().UIName).gameObject.
            GetComponent<CardManager>().Card = new Card()
            {
                Name = "Played"
            };

        GameObject.Find(P1CardsPlayed.LastOrDefault().UIName).gameObject.
            GetComponent<Image>().sprite = hm.EmptyCard.GetComponent<Image>().sprite;

        CardsMarked = new List<Card>();

        DisablePlayedCardsInRow1(P1CardsPlayed.ToArray());

        hm.sm.Game.Round.IsPlayFirstCard = false;
        hm.sm.a.SetTrigger("c");
    }

    /// <summary>
    /// Applies a five-card play with no rank or pattern check here; GoClickHandler has only checked
    /// the count.
    /// </summary>
    public void P1PlayedComboCards()
    {
        hm.sm.Game.P1.Cards.RemoveAll(P1CardsPlayed.Contains);
        hm.sm.Game.Round.IsComboCardPlayed = true;
        hm.sm.Game.Round.IsPlayComboCard = true;

        hm.sm.Game.Round.LastPlayer.IsPlayed = true;
        hm.sm.Game.Round.LastCards = P1CardsPlayed;
        SetCardToBoard(P1CardsPlayed.ToArray());

        if (P1CardsPlayed.Count() == 1)
        {
            GameObject.Find(P1CardsPlayed.FirstOrDefault().UIName).gameObject.
                GetComponent<CardManager>().Card = new Card()
                {
                    Name = "Played"
                };

            GameObject.Find(P1CardsPlayed.FirstOrDefault().UIName).gameObject.
                GetComponent<Image>().sprite = hm.EmptyCard.GetComponent<Image>().sprite;
        }
        else if (P1CardsPlayed.Count() == 2)
        {
            GameObject.Find(P1CardsPlayed.FirstOrDefault().UIName).gameObject.
                GetComponent<CardManager>().Card = new Card()
                {
                    Name = "Played"
                };

            GameObject.Find(P1CardsPlayed.FirstOrDefault().UIName).gameObject.
                GetComponent<Image>().sprite = hm.EmptyCard.GetComponent<Image>().sprite;

            GameObject.Find(P1CardsPlayed.LastOrDefault().UIName).gameObject.
                GetComponent<CardManager>().Card = new Card()
                {
                    Name = "Played"
                };

            GameObject.Find(P1CardsPlayed.LastOrDefault().UIName).gameObject.
                GetComponent<Image>().sprite = hm.EmptyCard.GetComponent<Image>().sprite;
        }
        else if (P1CardsPlayed.Count() == 5)
        {

            // Each of the five slots named by the cards' UIName values gets the "Played"
            // placeholder and the empty sprite.
            GameObject.Find(P1CardsPlayed.Skip(0).Take(1).FirstOrDefault().UIName).gameObject.
                GetComponent<CardManager>().Card = new Card()
                {
                    Name = "Played"
                };

            GameObject.Find(P1CardsPlayed.Skip(0).Take(1).FirstOrDefault().UIName).gameObject.
                GetComponent<Image>().sprite = hm.EmptyCard.GetComponent<Image>().sprite;

            GameObject.Find(P1CardsPlayed.Skip(1).Take(1).FirstOrDefault().UIName).gameObject.
                GetComponent<CardManager>().Card = new Card()
                {
                    Name = "Played"
                };

            GameObject.Find(P1CardsPlayed.Skip(1).Take(1).FirstOrDefault().UIName).gameObject.
                GetComponent<Image>().sprite = hm.EmptyCard.GetComponent<Image>().sprite;

            GameObject.Find(P1CardsPlayed.Skip(2).Take(1).FirstOrDefault().UIName).gameObject.
                GetComponent<CardManager>().Card = new Card()
                {
                    Name = "Played"
                };

            GameObject.Find(P1CardsPlayed.Skip(2).Take(1).FirstOrDefault().UIName).gameObject.
                GetComponent<Image>().sprite = hm.EmptyCard.GetComponent<Image>().sprite;

            GameObject.Find(P1CardsPlayed.Skip(3).Take(1).FirstOrDefault().UIName).gameObject.
                GetComponent<CardManager>().Card = new Card()
                {
                    Name = "Played"
                };

            GameObject.Find(P1CardsPlayed.Skip(3).Take(1).FirstOrDefault().UIName).gameObject.
                GetComponent<Image>().sprite = hm.EmptyCard.GetComponent<Image>().sprite;

            GameObject.Find(P1CardsPlayed.Skip(4).Take(1).FirstOrDefault().UIName).gameObject.
                GetComponent<CardManager>().Card = new Card()
                {
                    Name = "Played"
                };

            GameObject.Find(P1CardsPlayed.Skip(4).Take(1).FirstOrDefault().UIName).gameObject.
                GetComponent<Image>().sprite = hm.EmptyCard.GetComponent<Image>().sprite;
        }

        CardsMarked = new List<Card>();

        DisablePlayedCardsInRow1(P1CardsPlayed.ToArray());

        hm.sm.Game.Round.IsPlayFirstCard = false;
        hm.sm.a.SetTrigger("c");
    }

    /// <summary>
    /// Refused on the round's first play. Otherwise P1 is marked as passed and the Rank -1
    /// placeholder goes through SetCardToBoard, which leaves LastCards and AlreadyPlayedCards
    /// unchanged and draws it on LastPlayer's board if that player still has cards.
    /// </summary>
    public void PassButtonClicked()
    {
        if (hm.sm.Game.Round.IsPlayFirstCard)
        {
            hm.ShowPopUpMessage("Cannot pass in first card play.");
            return;
        }

        hm.sm.Game.P1.IsPass = true;
        List<Card> cards = new List<Card>();
        cards.Add(new Card()
        {
            Name = "back card",
            PlayedByPosition = 1,
            Rank = -1
        });
        SetCardToBoard(cards.ToArray());

        // hm plays the sad reaction before trigger "c" advances the animator to the next step.
        hm.SadStateTriggerButtonClickHandler();
        hm.sm.a.SetTrigger("c");
    }
}
