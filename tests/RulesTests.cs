/*
 * Tests the game's rules in coding mode, either by clicking through handlers or by calling the
 * state machine's methods after setting hands, passes and the last player directly. Seats are
 * numbered 1 to 4 for P1, CPU1, CPU2 and CPU3 through GetPlayerByPosition. Seat writes IsPass for
 * all four seats and sets the round's LastPlayer, and TurnAfter swaps in a small animator to read
 * which turn trigger a call fires. Hands set directly are redrawn with ShowRow1 before Mark picks
 * slots by number, and the slot numbers then follow the order of the list given.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The rules a round rests on: Go's checks, turns, tricks, game over, scores and the deal.</summary>
public class RulesTests
{
    [Fact]
    public void Go_refuses_out_of_turn_empty_oversized_and_opening_plays_without_diamond_3()
    {
        using var t = new Table(codingMode: true);
        // With nothing marked, Go only shows a pop-up, and six marked cards are refused as more
        // than five.
        t.Do("GoClickHandler");
        Assert.Equal("No Card is Selected to Go.", t.PopUp);
        t.Mark(1, 2, 3, 4, 5, 6);
        t.Do("GoClickHandler");
        Assert.Equal("Please Play upto 5 cards", t.PopUp);

        t.Do("DownClickHandler");
        // Coding mode is switched off mid-round so the opening must include diamond 3; slot 2
        // alone, which is diamond 4, is refused.
        t.Home.IsCodingMode = false;
        t.Mark(2);
        t.Do("GoClickHandler");
        Assert.Equal("First card should have 'Diamond 3'", t.PopUp);

        t.Do("DownClickHandler");
        t.Mark(1);
        t.Do("GoClickHandler");
        // One frame after the opening Go the CPUs' turns are still under way, so a second Go is
        // refused.
        t.Wait(Host.FrameStep);
        t.Do("GoClickHandler");
        Assert.Equal("Wait for your turn", t.PopUp);

        // After the wait it is the player's turn against a single, so the pair of diamond 4 and
        // diamond 5 is refused and the hand stays at 12.
        t.Wait(5);
        t.Mark(2, 3);
        t.Do("GoClickHandler");
        Assert.Equal("Select only 1 card to play.", t.PopUp);
        Assert.Equal(12, t.Sm.Game.P1.Cards.Count);
    }

    [Fact]
    public void Go_refusals_of_marked_cards_leave_them_in_the_hand()
    {
        using var t = new Table(codingMode: true);
        // Three cards are refused as a count, and slots 1 and 2 (diamond 3 and diamond 4) are
        // refused as a pair of unequal values, so nothing leaves the hand.
        t.Mark(1, 2, 3);
        t.Do("GoClickHandler");
        Assert.Equal("Please Play 1, 2 or 5 cards.", t.PopUp);
        t.Do("DownClickHandler");
        t.Mark(1, 2);
        t.Do("GoClickHandler");
        Assert.Equal("Play same value double cards.", t.PopUp);
        Assert.Equal(13, t.Sm.Game.P1.Cards.Count);

        // After diamond 3 the board holds spades 4, above diamond 4.
        t.Do("DownClickHandler");
        t.Mark(1);
        t.Enter("GoClickHandler");
        // Diamond 4 has the same value as spades 4 but a lower suit, so it does not beat it and
        // stays in hand.
        t.Mark(2);
        t.Do("GoClickHandler");
        Assert.Equal("Play a higher 1 card.", t.PopUp);
        Assert.Contains(t.Sm.Game.P1.Cards, c => c.Name == "diamond 4");
        Assert.Equal(12, t.Sm.Game.P1.Cards.Count);

        // A pair of 3s opens, CPU1 answers with 5s and the others pass: 4s are too low.
        using var pairs = new Table(codingMode: true);
        var game = pairs.Sm.Game;
        game.P1.Cards = Table.Cards("diamond 3", "club 3", "diamond 4", "club 4", "heart 9");
        game.CPU1.Cards = Table.Cards("heart 5", "spades 5", "heart 7");
        game.CPU2.Cards = Table.Cards("heart 6", "club 8");
        game.CPU3.Cards = Table.Cards("heart 10", "club J");
        // Redraws Row1 from the new hand so slots 1 to 5 follow the list order.
        pairs.Sm.ShowRow1();
        pairs.Mark(1, 2);
        pairs.Enter("GoClickHandler");
        Assert.Equal(new[] { "heart 5", "spades 5" }, pairs.Shown("B2"));
        // Slots 3 and 4 are the 4s, refused against the 5s, so the hand keeps all three cards.
        pairs.Mark(3, 4);
        pairs.Do("GoClickHandler");
        Assert.Equal("Play higher double cards.", pairs.PopUp);
        Assert.Equal(new[] { "diamond 4", "club 4", "heart 9" }, game.P1.Cards.Select(c => c.Name));
    }

    /// <summary>No CPU holds a pair, so the player wins the trick of the 3s and then that of the Ks.</summary>
    static Table TwoTricksWon()
    {
        var t = new Table(codingMode: true);
        var game = t.Sm.Game;
        game.P1.Cards = Table.Cards("diamond 3", "club 3", "diamond 5", "club 5", "heart K", "spades K", "diamond 7");
        game.CPU1.Cards = Table.Cards("heart 4", "spades 6", "diamond 9", "club J");
        game.CPU2.Cards = Table.Cards("club 4", "heart 6", "club 9", "diamond J");
        game.CPU3.Cards = Table.Cards("spades 4", "diamond 6", "heart 9", "heart J");
        t.Sm.ShowRow1();
        // Slots follow the list order: 1 and 2 are the 3s, 3 and 4 the 5s, 5 and 6 the Ks, and 7
        // is diamond 7.
        t.Mark(1, 2);
        t.Enter("GoClickHandler");
        t.Mark(5, 6);
        t.Enter("GoClickHandler");
        return t;
    }

    [Fact]
    public void The_trick_winner_leads_freely_until_the_lead_is_accepted_then_is_held_to_it()
    {
        using var pairs = TwoTricksWon();
        // With no card left to beat, leading the 5s is accepted, and diamond 7, the last card,
        // ends the game with fat billy as winner.
        pairs.Mark(3, 4);
        pairs.Enter("GoClickHandler");
        Assert.Equal(new[] { "diamond 7" }, pairs.Sm.Game.P1.Cards.Select(c => c.Name));
        pairs.Mark(7);
        pairs.Enter("GoClickHandler");
        Assert.Equal("fat billy", pairs.Sm.winner);

        using var t = TwoTricksWon();
        // Three cards are not a legal lead, and this pop-up's wording differs from the one shown
        // for an answer.
        t.Mark(3, 4, 7);
        t.Do("GoClickHandler");
        Assert.Equal("Please play 1 or 2 or 5 cards.", t.PopUp);
        t.Do("DownClickHandler");
        t.Mark(7);
        // Once diamond 7 leads and heart 9 answers on CPU3's board, the player is held to singles
        // higher than heart 9, so diamond 5 stays in hand.
        t.Enter("GoClickHandler");
        Assert.Equal(new[] { "heart 9" }, t.Shown("B4"));
        t.Mark(3);
        t.Do("GoClickHandler");
        Assert.Equal("Play a higher 1 card.", t.PopUp);
        Assert.Contains(t.Sm.Game.P1.Cards, c => c.Name == "diamond 5");
    }

    /// <summary>The turn trigger that a call sets, read off a small controller of the turn states.</summary>
    static string TurnAfter(Table t, Action call)
    {
        // Builds a throwaway animator whose Continue state moves to P1, CPU1, CPU2 or CPU3 on the
        // triggers p1, cpu1, cpu2 and cpu3. It replaces Sm.a, runs the call, and lets one frame
        // pass so a set trigger takes effect. The state reached is returned, which is still
        // Continue if no trigger fired.
        var turns = new GameObject("Turns").AddComponent<Animator>();
        turns.AddState("Continue");
        foreach (var (state, trigger) in new[] { ("P1", "p1"), ("CPU1", "cpu1"), ("CPU2", "cpu2"), ("CPU3", "cpu3") })
        {
            turns.AddState(state);
            turns.AddTransition("Continue", state, trigger);
        }
        t.Sm.a = turns;
        call();
        t.Wait(Host.FrameStep);
        turns.gameObject.SetActive(false);
        return turns.CurrentState;
    }

    static void Seat(Table t, int last, params int[] passed)
    {
        // Every seat's IsPass is written, so passes left over from an earlier case are cleared.
        foreach (var position in new[] { 1, 2, 3, 4 })
            t.Sm.GetPlayerByPosition(position).IsPass = passed.Contains(position);
        t.Sm.Game.Round.LastPlayer = t.Sm.GetPlayerByPosition(last);
    }

    [Fact]
    public void The_next_turn_follows_the_seats_from_the_last_player_and_skips_those_who_passed()
    {
        using var t = new Table(codingMode: true);
        string Next(int last, params int[] passed)
        {
            Seat(t, last, passed);
            return TurnAfter(t, t.Sm.TriggerForNextPlayer);
        }
        // From seat 1 the next turn is seat 2. Passed seats are skipped and seat 4 wraps to seat
        // 1, and when the three others have passed the turn comes back to the last player itself,
        // as seat 4 with seats 1 to 3 passed gives CPU3.
        Assert.Equal("CPU1", Next(1));
        Assert.Equal("CPU3", Next(1, 2, 3));
        Assert.Equal("P1", Next(2, 3, 4));
        Assert.Equal("CPU1", Next(3, 4, 1));
        Assert.Equal("CPU3", Next(4, 1, 2, 3));
        // When all four seats have passed the call throws, and Assert.Throws demands the exact
        // type Exception, not a subclass.
        Assert.Throws<Exception>(() => Next(2, 1, 2, 3, 4));
    }

    [Fact]
    public void Three_passes_give_the_trick_to_the_fourth_player_and_clear_the_passes()
    {
        using var t = new Table(codingMode: true);
        foreach (var (winner, state) in new[] { (1, "P1"), (2, "CPU1"), (3, "CPU2"), (4, "CPU3") })
        {
            // LastPlayer is seat 2 in every case, and the winner is the one seat not passed,
            // whether or not it is the last player.
            Seat(t, 2, new[] { 1, 2, 3, 4 }.Where(p => p != winner).ToArray());
            var last = t.Sm.Game.Round.LastPlayer;
            Assert.Equal(state, TurnAfter(t, t.Sm.CheckTurnOver));
            var round = t.Sm.Game.Round;
            Assert.True(round.IsTurnWinnerDetected);
            Assert.Same(t.Sm.GetPlayerByPosition(winner), round.TurnWinner);
            Assert.Same(last, round.LastPlayer);
            Assert.DoesNotContain(new[] { 1, 2, 3, 4 }, p => t.Sm.GetPlayerByPosition(p).IsPass);
        }

        // With only two passes CheckTurnOver fires no trigger and clears the winner flag that the
        // loop left true.
        Seat(t, 2, 1, 3);
        Assert.Equal("Continue", TurnAfter(t, t.Sm.CheckTurnOver));
        Assert.False(t.Sm.Game.Round.IsTurnWinnerDetected);
        Seat(t, 2, 1, 3, 4);
        // Three passes without a last player detect no winner either.
        t.Sm.Game.Round.LastPlayer = null;
        t.Sm.CheckTurnOver();
        Assert.False(t.Sm.Game.Round.IsTurnWinnerDetected);
    }

    [Fact]
    public void The_game_is_over_only_when_the_last_player_played_out_the_hand()
    {
        using var t = new Table(codingMode: true);
        var round = t.Sm.Game.Round;
        var cpu2 = t.Sm.Game.CPU2;
        round.LastPlayer = cpu2;
        t.Sm.CheckGameOver();
        Assert.False(round.IsGameOver);
        cpu2.Cards.Clear();
        cpu2.IsPass = true;
        t.Sm.CheckGameOver();
        Assert.False(round.IsGameOver);
        cpu2.IsPass = false;
        // An empty hand with IsPass false ends the game, and the winner is CPU2's character, which
        // is mr plutonian in coding mode.
        t.Sm.CheckGameOver();
        Assert.True(round.IsGameOver);
        Assert.Equal("mr plutonian", t.Sm.winner);
    }

    [Fact]
    public void The_winner_scores_the_ranks_left_in_the_other_hands_and_the_others_lose_theirs()
    {
        using var t = new Table(codingMode: true);
        var game = t.Sm.Game;
        game.P1.Cards.Clear();
        game.CPU1.Cards = Table.Cards("club 3", "heart 3");
        game.CPU2.Cards = Table.Cards("spades 2");
        game.CPU3.Cards = Table.Cards("diamond 4");
        // The saved high score takes its name from UserNameText.
        t.At("UserNameText").GetComponent<Text>().text = "Alice";
        t.Sm.winner = "fat billy";
        // These numbers fit Ranks 1 to 52 running from diamond 3 up to spades 2, ordered by value
        // and then diamond, club, heart, spades. Club 3 and heart 3 are 2 + 3 = 5, diamond 4 is 5
        // and spades 2 is 52, so the winner scores 5 + 52 + 5 = 62.
        t.Sm.GetScore();
        Assert.Equal(new[] { "62", "-5", "-52", "-5" }, new[] { t.Sm.PlayerScore, t.Sm.CPU1Score, t.Sm.CPU2Score, t.Sm.CPU3Score });
        // The whole stored JSON is Alice's single entry.
        Assert.Equal("{\"HighscoresList\":[{\"UserName\":\"Alice\",\"Score\":62}]}", PlayerPrefs.GetString("Highscores"));

        game.P1.Cards = Table.Cards("diamond 4");
        game.CPU2.Cards.Clear();
        // CPU2 now wins with its hand emptied, while P1, CPU1 and CPU3 each hold 5 in Ranks, so
        // CPU2 scores 5 + 5 + 5 = 15.
        t.Sm.winner = "mr plutonian";
        t.Sm.GetScore();
        Assert.Equal(new[] { "-5", "-5", "15", "-5" }, new[] { t.Sm.PlayerScore, t.Sm.CPU1Score, t.Sm.CPU2Score, t.Sm.CPU3Score });
    }

    [Fact]
    public void A_high_score_is_added_only_when_one_of_the_first_two_stored_is_no_higher()
    {
        using var t = new Table();
        // Add stores a score, then reads back the scores of the stored list in stored order.
        long[] Add(long score)
        {
            t.Home.SetHighScore(new HomeManager.HighScore { UserName = "x", Score = score });
            return JsonUtility.FromJson<HomeManager.HighScores>(PlayerPrefs.GetString("Highscores"))
                .HighscoresList.Select(x => x.Score).ToArray();
        }
        // Trace: 50 goes into the empty list; 40 is refused because 50 is higher; 60 is added; 55
        // is added because the first entry, 50, is no higher; 45 is refused because 50 and 60 are
        // both higher.
        Assert.Equal(new long[] { 50 }, Add(50));
        Assert.Equal(new long[] { 50 }, Add(40));
        Assert.Equal(new long[] { 50, 60 }, Add(60));
        Assert.Equal(new long[] { 50, 60, 55 }, Add(55));
        Assert.Equal(new long[] { 50, 60, 55 }, Add(45));
    }

    [Fact]
    public void Shuffling_keeps_52_different_cards_and_coding_mode_keeps_the_fixed_order()
    {
        using var t = new Table(codingMode: true);
        // In coding mode ShuffleCards returns DebugModeCards' order when given a new deck.
        Assert.Equal(GameStateBase.DebugModeCards().Select(c => c.Name),
            t.Sm.ShuffleCards(HomeManager.GetNewDeck()).Select(c => c.Name));
        t.Home.IsCodingMode = false;
        // Without coding mode the result is checked only for its size and for having no duplicate
        // names, not for its order.
        var shuffled = t.Sm.ShuffleCards(HomeManager.GetNewDeck());
        Assert.Equal(52, shuffled.Count);
        Assert.Equal(52, shuffled.Select(c => c.Name).Distinct().Count());
    }

    [Fact]
    public void The_deal_gives_four_hands_of_13_different_cards_numbered_1_to_13()
    {
        using var t = new Table(codingMode: true);
        t.Home.IsCodingMode = false;
        // A real deal: each hand's DisplayPosition runs from 1 to 13 in list order, and no card is
        // in two hands.
        t.Sm.StartGame();
        var game = t.Sm.Game;
        var hands = new[] { game.P1, game.CPU1, game.CPU2, game.CPU3 }.Select(s => s.Cards).ToList();
        Assert.All(hands, h => Assert.Equal(Enumerable.Range(1, 13), h.Select(c => c.DisplayPosition)));
        Assert.Equal(52, hands.SelectMany(h => h).Select(c => c.Name).Distinct().Count());
    }

    static string[] Backs(Table t, string slot)
    {
        // Lists by name which of the first three children of the slot's CardBacks are active.
        var shown = t.At(slot + "/CardBacks").transform;
        return Enumerable.Range(0, 3).Select(shown.GetChild).Where(b => b.gameObject.activeSelf).Select(b => b.name).ToArray();
    }

    [Fact]
    public void A_CPUs_card_backs_shrink_at_two_one_and_no_cards_left()
    {
        foreach (var (left, backs) in new[] { (2, new[] { "Back1", "Back3" }), (1, new[] { "Back2" }), (0, new string[0]) })
        {
            using var t = new Table(codingMode: true);
            // CPU1 gets one more card than the count wanted because it answers diamond 3 with one
            // of them; when none is wanted, heart 3 is its only card.
            t.Sm.Game.CPU1.Cards = Table.Cards("heart 3", "heart 4", "heart 5").Take(left + 1).ToList();
            t.Enter("MarkAsSelectedClickHandler Row1Card1", "GoClickHandler");
            Assert.Equal(backs, Backs(t, "CPU1Slot"));
        }

        // From three cards to two, then to one: the middle back shows again.
        using var each = new Table(codingMode: true);
        var game = each.Sm.Game;
        (game.CPU1.Cards, game.CPU2.Cards, game.CPU3.Cards) = (Table.Cards("club 3", "club 6", "club 9"),
            Table.Cards("heart 3", "heart 6", "heart 9"), Table.Cards("spades 3", "spades 6", "spades 9"));
        // Each CPU answers diamond 3 with its 3, then answers diamond 5 (slot 3) with its 6,
        // leaving one card each.
        each.Enter("MarkAsSelectedClickHandler Row1Card1", "GoClickHandler", "MarkAsSelectedClickHandler Row1Card3", "GoClickHandler");
        Assert.All(new[] { "CPU1Slot", "CPU2Slot", "CPU3Slot" }, slot => Assert.Equal(new[] { "Back2" }, Backs(each, slot)));
    }
}
