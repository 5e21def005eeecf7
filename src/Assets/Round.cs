using System.Collections.Generic;
using UnityEngine;

namespace Assets
{
    /// <summary>
    /// Per-round state as plain public fields and properties; nothing here enforces that the flags
    /// stay consistent with each other, so callers must keep them in step.
    /// </summary>
    public class Round
    {
        // The Main states.
        public int RoundId;
        public PlayerShort FirstPlayer;

        public int CurrentRow; // Current row for the round.

        public bool IsRoundStarted; // Flag to indicate if the round is started.
        public bool IsRoundReStarted; // Flag to indicate if the round is re started.
        public bool IsPlayFirstCard; // Flag to indicate if the first card is played.

        public bool IsRoundOver; // Flag to indicate if the round is over.
        public bool IsTurnWinnerDetected { get; set; } // Flag to indicate if the turn winner is detected.

        public bool IsGameOver; // Flag to indicate if the game is over.
        public bool IsGamePaused; // Flag to indicate if the game is paused.

        public PlayerShort TurnWinner { get; set; } // Winner of the turn.

        public bool IsPlaySingleCard { get; set; } // Flag to indicate if a single card play is allowed.
        public bool IsPlayDoubleCard { get; set; } // Flag to indicate if a double card play is allowed.
        public bool IsPlayComboCard { get; set; } // Flag to indicate if a combo card play is allowed.

        /// <summary>
        /// Can be null until assigned, since no constructor creates the list.
        /// </summary>
        public List<Card> LastCards { get; set; } // Last card(s) played.

        public bool IsSingleCardPlayed { get; set; } // Flag to indicate if a single card is played.
        public bool IsDoubleCardPlayed { get; set; } // Flag to indicate if a double card is played.
        public bool IsComboCardPlayed { get; set; } // Flag to indicate if a combo card is played.

        public PlayerShort LastPlayer { get; set; } // Player who played the last card.

        // POKER rule.
        public bool IsPokerPlayed { get; set; } // Flag to indicate if a Poker card is played.
        public PlayerShort PokerPlayedBy { get; set; } // Player who played the Poker card.
        public Card PokerPlayed { get; set; } // Poker card played.

        /// <summary>
        /// The over-played and lost sets are separate from the played set, so each needs clearing
        /// on its own between rounds.
        /// </summary>
        public bool IsPokerOverPlayed { get; set; } // Flag to indicate if a Poker card is over played.
        public Card PokerOverPlayed { get; set; } // Poker card over played.
        public PlayerShort PokerOverPlayedBy { get; set; } // Player who played the Poker card over.

        public bool IsPokerLost { get; set; } // Flag to indicate if a Poker card is lost.
        public Card PokerLost { get; set; } // Poker card lost.
        public PlayerShort PokerLostBy { get; set; } // Player who lost the Poker card.
    }

    public class Game
    {
        public string Name;

        public Round Round; // Current round.

        public List<Card> Cards; // Cards collection.

        public PlayerShort P1; // Human player.
        public PlayerShort CPU1; // CPU player 1.
        public PlayerShort CPU2; // CPU player 2.
        public PlayerShort CPU3; // CPU player 3.

        /// <summary>
        /// Returns a new list each call, so adding to or removing from it never changes the
        /// players' hands or the table cards.
        /// </summary>
        public List<Card> CollectCards()
        {
            List<Card> cards = new List<Card>();

            // Each source is skipped when it or its card list is null, so an empty or partly
            // seated game yields a shorter list instead of throwing.
            if (P1 != null && P1.Cards != null) cards.AddRange(P1.Cards);
            if (CPU1 != null && CPU1.Cards != null) cards.AddRange(CPU1.Cards);
            if (CPU2 != null && CPU2.Cards != null) cards.AddRange(CPU2.Cards);
            // Table cards are gathered between CPU2 and CPU3; callers that rely on position in the
            // result depend on this order.
            if (Cards != null) cards.AddRange(Cards);
            if (CPU3 != null && CPU3.Cards != null) cards.AddRange(CPU3.Cards);

            return cards;
        }

        public void SetP1(PlayerShort player)
        {
            P1 = player;
        }

        public void SetCPU1(PlayerShort player)
        {
            CPU1 = player;
        }

        public void SetCPU2(PlayerShort player)
        {
            CPU2 = player;
        }

        public void SetCPU3(PlayerShort player)
        {
            CPU3 = player;
        }
    }
}
