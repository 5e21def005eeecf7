/*
 * Drives each player-facing job of the card game end to end through a Table, built fresh in each
 * test and disposed by its using declaration. Each test enters handler names, some followed by an
 * argument such as a character or a stage. It then checks which objects are active, what texts,
 * sprites and board cards show, the states of portrait animators, and fields of Sm, its Game and
 * Home. Coding mode gives fixed seats and a fixed deal, so those tests can name exact cards by
 * slot: Row1Card1 is diamond 3, Row1Card3 diamond 5 and Row1Card13 diamond 2.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>One short test for each job of the game, typed as a player types it.</summary>
public class JobTests
{
    /// <summary>
    /// Kept in alphabetical order so the sorted set of random stage picks can be compared with it
    /// directly; it also filters which background or stage-check children are active.
    /// </summary>
    static readonly string[] Stages = { "africa", "china", "indo", "pluto", "usa" };

    [Fact]
    public void Start_shows_the_start_menu_with_the_characters_and_the_game_state_ready()
    {
        using var t = new Table();
        Assert.True(t.Active("StartMenu"));
        Assert.False(t.Active("MainMenu"));
        // Five characters can be chosen, and later tests use the same list to check portraits and
        // opponent panels.
        Assert.Equal(5, t.Home.CharecterList.Count);
        Assert.Same(t.Home, t.Sm.hm);
        // CanvasState stays Idle here because no round has started, whereas a coding-mode round
        // finds it at P1.
        Assert.Equal("Idle", t.CanvasState);
    }

    [Fact]
    public void Start_in_coding_mode_goes_straight_into_a_round_with_the_fixed_deck()
    {
        using var t = new Table(codingMode: true);
        // Coding mode seats fixed characters: the player is fat billy and CPU1 to CPU3 are hansip,
        // mr plutonian and king kofassa. Later tests use these names in portrait paths such as
        // CPU3Slot/Portraits/king kofassa.
        Assert.Equal(new[] { "fat billy", "hansip", "mr plutonian", "king kofassa" },
            new[] { t.Sm.PlayerName, t.Sm.CPU1, t.Sm.CPU2, t.Sm.CPU3 });
        // Exactly one background is active, china, which is also the stage whose music the restart
        // test expects.
        Assert.Equal(new[] { "china" }, Stages.Where(s => t.Active("BackgroundSlot/" + s)));
        // The player's row shows the first thirteen cards of DebugModeCards in deck order, which
        // is why slot numbers name known cards in the coding-mode tests.
        Assert.Equal(GameStateBase.DebugModeCards().Take(13).Select(c => c.Name), t.Shown("Row1Position"));
        Assert.Equal("P1", t.CanvasState);
    }

    [Fact]
    public void Log_in_shows_the_typed_name_on_the_main_menu_or_Player_when_the_lookup_fails()
    {
        using var t = new Table();
        t.Enter("LogInClickHandler");
        Assert.True(t.Active("LogInMenu"));
        Assert.False(t.Active("StartMenu"));
        t.Enter("type InputField Alice", "SubmitButtonClicked");
        Assert.Equal("Alice", t.Text("UserNameText"));
        Assert.True(t.Active("MainMenu"));
        Assert.False(t.Active("LogInMenu"));

        // With the log-in menu closed there is no InputField to read.
        t.Enter("SubmitButtonClicked");
        // The later submit overwrites Alice rather than keeping her, so the fallback name replaces
        // whatever name was shown.
        Assert.Equal("Player", t.Text("UserNameText"));
    }

    [Fact]
    public void Menus_open_and_close_rules_settings_exit_and_pause()
    {
        // Closing an exit menu opened from the start menu returns to the start menu. Further down,
        // the same close returns to the main menu when the exit menu was opened from there with
        // MainMenu as the argument.
        using var start = new Table();
        start.Enter("ExitButtonClickHandler");
        Assert.True(start.Active("ExitMenu"));
        Assert.False(start.Active("StartMenu"));
        start.Enter("CloseExitPanelClickHandler");
        Assert.False(start.Active("ExitMenu"));
        Assert.True(start.Active("StartMenu"));

        using var t = new Table();
        // Log-in opened straight from the start menu and submitted with no name typed reaches the
        // main menu, where rules and settings can open.
        t.Enter("ShowLogInMenuFromStartMenuClickHandler", "SubmitButtonClicked", "RulesClickHandler");
        Assert.True(t.Active("Rules"));
        t.Enter("DisableRulesClickHandler");
        Assert.False(t.Active("Rules"));
        // Back hides the rules and leaves the main menu showing.
        t.Enter("RulesClickHandler", "BackRulesPanelClickHandler");
        Assert.False(t.Active("Rules"));
        Assert.True(t.Active("MainMenu"));
        t.Enter("SettingsClickHandler");
        Assert.True(t.Active("Setting"));
        t.Enter("DisableSettingsClickHandler");
        Assert.False(t.Active("Setting"));

        t.Enter("ShowExitMenuFromExitButtonClickHandler MainMenu");
        Assert.True(t.Active("ExitMenu"));
        Assert.False(t.Active("MainMenu"));
        t.Enter("CloseExitPanelClickHandler");
        Assert.False(t.Active("ExitMenu"));
        Assert.True(t.Active("MainMenu"));
        // Quit turns true and the test keeps running, so here Application.Exit cannot be the
        // stub's default Environment.Exit.
        t.Enter("ExitGame");
        Assert.True(t.Quit);

        using var game = new Table(codingMode: true);
        game.Enter("PauseButtonClickHandler");
        Assert.True(game.Active("PauseMenu"));
        // Going to the log-in panel from pause ends the round: Game becomes null, and the game UI
        // and pause menu give way to the main menu.
        game.Enter("ShowLoginPanelClickHandler");
        Assert.Null(game.Sm.Game);
        Assert.True(game.Active("MainMenu"));
        Assert.False(game.Active("GameUI"));
        Assert.False(game.Active("PauseMenu"));
    }

    [Fact]
    public void Play_opens_the_room_with_the_players_name()
    {
        using var t = new Table();
        // The name typed at log-in is copied into the room's own UserNameTextInCharecterChoose
        // text.
        t.Enter("LogInClickHandler", "type InputField Alice", "SubmitButtonClicked", "PlayButtonClicked");
        Assert.True(t.Active("RoomMenu"));
        Assert.False(t.Active("MainMenu"));
        Assert.Equal("Alice", t.Text("UserNameTextInCharecterChoose"));
    }

    [Fact]
    public void Character_choice_marks_the_button_and_draws_three_different_opponents()
    {
        using var t = new Table();
        // Submitting with nothing typed is enough to get through to the room and the character
        // menu.
        t.Enter("LogInClickHandler", "SubmitButtonClicked", "PlayButtonClicked", "CharecterSelectClickHandler");
        Assert.True(t.Active("CharacterSelectMenu"));
        // Choosing hansip checks its button, puts its animator in state 1 while fat billy's stays
        // at 0, and sets the button's highlighted colour.
        t.Enter("CharecterChoosen hansip");
        Assert.True(t.Active("hansipButton/Check"));
        Assert.Equal(1, t.State("hansipButton"));
        Assert.Equal(0, t.State("fat billyButton"));
        Assert.Equal(new Color(0, 100, 0), t.At("hansipButton/Button").GetComponent<Button>().colors.highlightedColor);

        // Confirming draws three distinct opponents, none of them the chosen hansip, and shows one
        // portrait each in the room: P2Panel holds CPU1 and P4Panel holds CPU3.
        t.Enter("CharecterSelectButtonClickHandler");
        var cpus = new[] { t.Sm.CPU1, t.Sm.CPU2, t.Sm.CPU3 };
        Assert.Equal(3, cpus.Distinct().Count());
        Assert.DoesNotContain("hansip", cpus);
        Assert.True(t.Active("RoomMenu"));
        Assert.True(t.Active("P1Panel/Portraits/hansip"));
        Assert.Equal(new[] { t.Sm.CPU1 }, t.Home.CharecterList.Select(c => c.Name).Where(n => t.Active("P2Panel/" + n)));
        Assert.Equal(new[] { t.Sm.CPU3 }, t.Home.CharecterList.Select(c => c.Name).Where(n => t.Active("P4Panel/" + n)));

        // Random shows its own text and check mark, and still settles PlayerName on one of the
        // five real characters.
        t.Enter("CharecterSelectClickHandler", "CharecterChoosen Random");
        Assert.True(t.Active("RandomText"));
        Assert.True(t.Active("RandomButton/Check"));
        Assert.Contains(t.Sm.PlayerName, t.Home.CharecterList.Select(c => c.Name));

        // The character menu can be reopened mid-round from the pause menu, which closes the pause
        // menu.
        t.Enter("PauseButtonClickHandler", "ShowCharecterSelectMenu");
        Assert.False(t.Active("PauseMenu"));
        Assert.True(t.Active("CharacterSelectMenu"));
    }

    [Fact]
    public void Stage_choice_defaults_to_usa_and_random_can_give_every_stage()
    {
        using var t = new Table();
        // The stage menu opens with usa as the default stage and the random option present.
        t.Enter("LogInClickHandler", "SubmitButtonClicked", "PlayButtonClicked", "SelectStageClickHandler");
        Assert.True(t.Active("StageMenu"));
        Assert.True(t.Active("RandomStageGM"));
        Assert.Equal("usa", t.Home.StageName);
        t.Enter("StageChoosen indo");
        Assert.Equal("indo", t.Home.StageName);
        // Only the chosen stage's check mark shows, and the random button stays in state 0 until
        // Random is chosen below, when it becomes 1.
        Assert.Equal(new[] { "indo" }, Stages.Where(s => t.Active("Stage" + s + "Button/Check")));
        Assert.Equal(0, t.State("StageRandomButton"));

        // Two hundred Random picks, deduplicated and sorted, must equal Stages exactly. This shows
        // Random can land on each of the five stages and on nothing else, provided 200 draws reach
        // them all.
        var seen = Enumerable.Range(0, 200).Select(_ =>
        {
            t.Do("StageChoosen Random");
            return t.Home.StageName;
        }).Distinct().OrderBy(s => s);
        Assert.Equal(Stages, seen);
        Assert.True(t.Active("StageRandomButton/Check"));
        Assert.Equal(1, t.State("StageRandomButton"));
    }

    [Fact]
    public void Starting_a_game_deals_thirteen_each_and_gives_the_diamond_3_holder_the_first_turn()
    {
        using var t = new Table();
        // Walks the whole menu path with fat billy and china, so the game starts without coding
        // mode and the deal is shuffled.
        t.Enter("LogInClickHandler", "SubmitButtonClicked", "PlayButtonClicked", "CharecterSelectClickHandler",
            "CharecterChoosen fat billy", "CharecterSelectButtonClickHandler", "SelectStageClickHandler",
            "StageChoosen china");
        t.Do("StartGameClickHandler");
        var game = t.Sm.Game;
        var seats = new[] { game.P1, game.CPU1, game.CPU2, game.CPU3 };
        Assert.All(seats, s => Assert.Equal(13, s.Cards.Count));
        Assert.Equal(new[] { "china" }, Stages.Where(s => t.Active("BackgroundSlot/" + s)));
        // Row1 shows the player's whole dealt hand, in the hand's own order.
        Assert.Equal(game.P1.Cards.Select(c => c.Name), t.Shown("Row1Position"));
        Assert.True(t.Active("P1CharacterSlot/Portraits/fat billy"));
        Assert.True(t.Active("CPU2Slot/Portraits/" + t.Sm.CPU2));
        // Single fails on zero or several matches, so exactly one seat holds the Rank 1 card,
        // which is diamond 3 in this game's ranking.
        var holder = seats.Single(s => s.Cards.Any(c => c.Rank == 1));

        // After Wait(5) the round names that seat as FirstPlayer. The canvas is back at P1
        // whichever seat opened, so any CPU turns before the player's have been played by then.
        t.Wait(5);
        Assert.Same(holder, game.Round.FirstPlayer);
        Assert.Equal("P1", t.CanvasState);
    }

    [Fact]
    public void Hand_rows_split_the_hand_by_suit_up_to_four_and_come_back_down()
    {
        using var t = new Table();
        // StartRandomGame deals a shuffled hand, and Suit lists one suit's card names in the order
        // the hand is displayed.
        t.StartRandomGame();
        var hand = t.Sm.Game.P1.Cards.OrderBy(c => c.DisplayPosition).ToList();
        string[] Suit(char sign) => hand.Where(c => c.Sign == sign).Select(c => c.Name).ToArray();

        // Each Up press splits the hand further: after one press the spades sit in Row2, and after
        // four presses rows 1 to 4 hold diamonds, clubs, hearts and spades.
        t.Enter("UpClickHandler");
        Assert.Equal(Suit('S'), t.Shown("Row2Position"));
        t.Enter("UpClickHandler", "UpClickHandler", "UpClickHandler");
        Assert.Equal(Suit('D'), t.Shown("Row1Position"));
        Assert.Equal(Suit('C'), t.Shown("Row2Position"));
        Assert.Equal(Suit('H'), t.Shown("Row3Position"));
        Assert.Equal(Suit('S'), t.Shown("Row4Position"));

        // A single Down press goes from four rows straight back to one row of all 13 cards, with
        // Row2 hidden.
        t.Enter("DownClickHandler");
        Assert.False(t.Active("Row2Position"));
        Assert.Equal(13, t.Shown("Row1Position").Length);

        // Clear drops the mark and leaves the current row at 1.
        t.Enter("MarkAsSelectedClickHandler Row1Card2", "ClearClickHandler");
        Assert.Empty(t.Sm.CardsMarked);
        Assert.Equal(1, t.Sm.Game.Round.CurrentRow);

        // After a play, Clear keeps each card in its slot and the played one empty.
        using var played = new Table(codingMode: true);
        // Diamond 3 is played from slot 1, then slots 2 and 3 are marked and cleared.
        played.Enter("MarkAsSelectedClickHandler Row1Card1", "GoClickHandler", "MarkAsSelectedClickHandler Row1Card2",
            "MarkAsSelectedClickHandler Row1Card3", "ClearClickHandler");
        // Slot 1 shows the empty card and slots 2 to 13 still show deck cards 2 to 13, so the
        // cards are not packed to the left after a play.
        Assert.Equal(new[] { "empty card" }.Concat(GameStateBase.DebugModeCards().Skip(1).Take(12).Select(c => c.Name)),
            played.Shown("Row1Position"));
        Assert.Equal(played.Sm.normalColor, played.At("Row1Card2").GetComponent<Image>().color);
        // The played slot's image is fully transparent, while the cleared slot returns to
        // normalColor.
        Assert.Equal(new Color(0, 0, 0, 0), played.At("Row1Card1").GetComponent<Image>().color);
        // Because slots keep their cards, Row1Card13 is still diamond 2, and Go plays it out of
        // the hand.
        played.Enter("MarkAsSelectedClickHandler Row1Card13", "GoClickHandler");
        Assert.DoesNotContain(played.Sm.Game.P1.Cards, c => c.Name == "diamond 2");

        // A hand of three fills three slots, and the rest show nothing.
        played.Sm.Game.P1.Cards = Table.Cards("diamond 4", "club 4", "heart 9");
        // A hand set directly shows in the row only once ShowRow1 redraws it, as RulesTests also
        // does before marking.
        played.Sm.ShowRow1();
        Assert.Equal(new[] { "diamond 4", "club 4", "heart 9" }, played.Shown("Row1Position"));
    }

    [Fact]
    public void Marking_a_card_fades_it_and_a_second_click_or_a_played_card_leaves_it_unmarked()
    {
        using var t = new Table(codingMode: true);
        var slot = t.At("Row1Card3").GetComponent<Image>();
        // One click fades the slot and adds diamond 5 to CardsMarked, and a second click on the
        // same slot undoes both.
        t.Enter("MarkAsSelectedClickHandler Row1Card3");
        Assert.Equal(t.Sm.fadeColor, slot.color);
        Assert.Equal("diamond 5", Assert.Single(t.Sm.CardsMarked).Name);
        t.Enter("MarkAsSelectedClickHandler Row1Card3");
        Assert.Equal(t.Sm.normalColor, slot.color);
        Assert.Empty(t.Sm.CardsMarked);

        // Clicking a slot whose card has already been played marks nothing.
        t.Enter("MarkAsSelectedClickHandler Row1Card1", "GoClickHandler", "MarkAsSelectedClickHandler Row1Card1");
        Assert.Empty(t.Sm.CardsMarked);
    }

    [Fact]
    public void Go_plays_the_marked_card_on_B1_and_takes_it_from_the_hand()
    {
        using var t = new Table(codingMode: true);
        // Slot 1's diamond 3 goes to the player's board B1, the hand drops to 12, and the slot's
        // sprite becomes the empty card.
        t.Do("MarkAsSelectedClickHandler Row1Card1");
        t.Do("GoClickHandler");
        Assert.Equal(new[] { "diamond 3" }, t.Shown("B1"));
        Assert.Equal(12, t.Sm.Game.P1.Cards.Count);
        Assert.DoesNotContain(t.Sm.Game.P1.Cards, c => c.Name == "diamond 3");
        Assert.Equal("empty card", t.Sprite("Row1Card1"));

        // The marks a refused Go leaves are dropped once a CPU takes the trick.
        t.Wait(5);
        // Slots 2 and 3 hold diamond 4 and diamond 5, a pair, which is refused while a single
        // leads, so the player passes instead.
        t.Mark(2, 3);
        t.Enter("GoClickHandler", "PassClickHandler");
        // Slots 9 to 13 hold diamond J up to diamond 2, which are played as five cards onto B1 in
        // slot order.
        t.Mark(9, 10, 11, 12, 13);
        t.Do("GoClickHandler");
        Assert.Equal(new[] { "diamond J", "diamond Q", "diamond K", "diamond A", "diamond 2" }, t.Shown("B1"));
        t.Wait(5);
        // No one answers the five, so after the wait the player is TurnWinner.
        Assert.Same(t.Sm.Game.P1, t.Sm.Game.Round.TurnWinner);
    }

    [Fact]
    public void Pass_puts_a_back_card_on_B1_and_is_refused_on_the_opening_play()
    {
        using var t = new Table(codingMode: true);
        // The opening play can't be a pass: a pop-up says so and IsPass stays false.
        t.Enter("PassClickHandler");
        Assert.Equal("Cannot pass in first card play.", t.PopUp);
        Assert.False(t.Sm.Game.P1.IsPass);

        t.Enter("MarkAsSelectedClickHandler Row1Card1", "GoClickHandler");
        // Once the player has opened, Pass puts a back card on B1 and sets fat billy's portrait to
        // state 4, the same state the Sad emote gives.
        t.Do("PassClickHandler");
        Assert.Equal(new[] { "back card" }, t.Shown("B1"));
        Assert.Equal(4, t.State("P1CharacterSlot/Portraits/fat billy"));
        Assert.True(t.Sm.Game.P1.IsPass);
    }

    [Fact]
    public void CPU_opponents_answer_in_turn_on_their_boards()
    {
        using var t = new Table(codingMode: true);
        // In coding mode the CPUs answer diamond 3 in turn, each with one card on B2 to B4, and
        // the turn comes back to P1.
        t.Enter("MarkAsSelectedClickHandler Row1Card1", "GoClickHandler");
        Assert.Equal(new[] { "heart 3" }, t.Shown("B2"));
        Assert.Equal(new[] { "spades 3" }, t.Shown("B3"));
        Assert.Equal(new[] { "spades 4" }, t.Shown("B4"));
        Assert.All(new[] { t.Sm.Game.CPU1, t.Sm.Game.CPU2, t.Sm.Game.CPU3 }, s => Assert.Equal(12, s.Cards.Count));
        Assert.Equal("P1", t.CanvasState);
    }

    /// <summary>
    /// Diamond 3 opens, then diamond 2: CPU1 plays heart 2, CPU2 passes, CPU3 plays spades 2 over it.
    /// </summary>
    static Table TwosOnTheBoard()
    {
        var t = new Table(codingMode: true);
        t.Enter("MarkAsSelectedClickHandler Row1Card1", "GoClickHandler",
            "MarkAsSelectedClickHandler Row1Card13", "GoClickHandler");
        return t;
    }

    [Fact]
    public void After_three_passes_the_fourth_player_leads_anything_on_a_cleared_board()
    {
        using var t = TwosOnTheBoard();
        Assert.Equal(new[] { "heart 2" }, t.Shown("B2"));
        Assert.Equal(new[] { "back card" }, t.Shown("B3"));
        Assert.Equal(new[] { "spades 2" }, t.Shown("B4"));

        // P1 and then CPU1 pass as well: CPU3 has won the trick and leads a five.
        t.Enter("PassClickHandler");
        // B2 and B3 are hidden once the trick is over. CPU3 leads a five-card spades run shown
        // highest first, so IsPlayComboCard is set and the turn moves on to P1.
        Assert.False(t.Active("B2"));
        Assert.False(t.Active("B3"));
        Assert.Equal(new[] { "spades 9", "spades 8", "spades 7", "spades 6", "spades 5" }, t.Shown("B4"));
        Assert.True(t.Sm.Game.Round.IsPlayComboCard);
        Assert.Equal("P1", t.CanvasState);
    }

    [Fact]
    public void A_higher_two_over_a_two_plays_the_over_play_and_lost_animations_then_returns_to_0()
    {
        // Samples the twenty frames after the pass, reading the portrait states of CPU3 (king
        // kofassa) and CPU1 (hansip) on each frame.
        using var t = TwosOnTheBoard();
        t.Do("PassClickHandler");
        var states = Enumerable.Range(0, 20).Select(_ =>
        {
            t.Wait(Host.FrameStep);
            return (over: t.State("CPU3Slot/Portraits/king kofassa"), lost: t.State("CPU1Slot/Portraits/hansip"));
        }).ToList();
        // In some frame CPU3 is in state 5, the Taunt number, while CPU1 is in state 3, the Mad
        // number; by the last frame both are back to 0.
        Assert.Contains((5, 3), states);
        Assert.Equal((0, 0), states.Last());
    }

    [Fact]
    public void Emptying_the_hand_ends_the_game_with_the_ending_panel_then_the_scores()
    {
        using var t = new Table(codingMode: true);
        // The player keeps only diamond 3, so the opening Go empties the hand and ends the game.
        t.Sm.Game.P1.Cards.RemoveAll(c => c.Name != "diamond 3");
        t.Do("MarkAsSelectedClickHandler Row1Card1");
        t.Do("GoClickHandler");
        // After one Wait the ending panel shows in state 1 with diamond 3 still on B1. The next
        // Wait hides it, and the scores appear only after three more.
        t.Wait(1);
        Assert.True(t.Active("EndingPanel"));
        Assert.Equal(1, t.State("EndingPanel"));
        Assert.Equal(new[] { "diamond 3" }, t.Shown("B1"));
        t.Wait(1);
        Assert.False(t.Active("EndingPanel"));
        Assert.False(t.Active("ScoresPanel"));

        t.Wait(3);
        Assert.True(t.Active("ScoresPanel"));
        Assert.True(t.Active("ScoresBoard/P1Winner"));
        Assert.False(t.Active("ScoresBoard/CPU1Winner"));
        // 1053 is 351 + 292 + 410: the winner gains exactly the Ranks the three CPUs lose.
        Assert.Equal(new[] { "1053", "-351", "-292", "-410" },
            new[] { "P1ScoreText", "CPU1ScoreText", "CPU2ScoreText", "CPU3ScoreText" }.Select(n => t.Text("ScoresBoard/" + n)));
        // The score is also stored in PlayerPrefs under Highscores, as JSON.
        Assert.Contains("\"Score\":1053", PlayerPrefs.GetString("Highscores"));
    }

    [Fact]
    public void High_scores_list_highest_first_with_names_cut_to_15_and_can_be_reset()
    {
        using var t = new Table();
        // Names are cut to their first 15 characters, so Alexander the Great shows as Alexander
        // the G. Bob is listed first because 80 is the higher score.
        t.Home.SetHighScore(new HomeManager.HighScore { UserName = "Alexander the Great", Score = 50 });
        t.Home.SetHighScore(new HomeManager.HighScore { UserName = "Bob", Score = 80 });
        t.Enter("HighScoreMenuClickHandler");
        Assert.True(t.Active("HighScoreMenu"));
        // Each name and each score is followed by Environment.NewLine, the last one included.
        var nl = Environment.NewLine;
        Assert.Equal("Bob" + nl + "Alexander the G" + nl, t.Text("UserNames"));
        Assert.Equal("80" + nl + "50" + nl, t.Text("Scores"));

        // After ResetHighScore, reopening the menu shows both columns empty.
        t.Enter("ResetHighScore", "HighScoreMenuClickHandler");
        Assert.Equal("", t.Text("UserNames"));
        Assert.Equal("", t.Text("Scores"));
        t.Enter("DisableHighScoreClickHandler");
        Assert.False(t.Active("HighScoreMenu"));
    }

    [Fact]
    public void Restart_deals_again_on_the_same_stage_and_plays_its_music()
    {
        using var t = new Table(codingMode: true);
        // Restarting after one play deals again: the hand and row hold 13 cards, the other boards
        // are hidden, and the round is back at its first play.
        t.Enter("MarkAsSelectedClickHandler Row1Card1", "GoClickHandler", "RestartGameClickHandler");
        Assert.Equal(13, t.Sm.Game.P1.Cards.Count);
        Assert.Equal(13, t.Shown("Row1Position").Length);
        Assert.False(t.Active("B2"));
        Assert.Contains("[audio] china: Play china music", t.Log);
        Assert.True(t.Sm.Game.Round.IsPlayFirstCard);
        Assert.Equal("P1", t.CanvasState);
    }

    [Fact]
    public void Emotes_set_the_player_portraits_state_and_the_smileys_toggle()
    {
        using var t = new Table(codingMode: true);
        foreach (var (emote, state) in new[] { ("Laugh", 2), ("Mad", 3), ("Sad", 4), ("Taunt", 5), ("Default", 0) })
        {
            // Later tests reuse these numbers: a pass gives 4, and the over-play and lost
            // animations give 5 and 3.
            t.Enter(emote + "StateTriggerButtonClickHandler");
            Assert.Equal(state, t.State("P1CharacterSlot/Portraits/fat billy"));
        }
        // The smiley panel flips on each press.
        t.Enter("ToggleSmileyButtonClickHandler");
        Assert.True(t.Active("SmileyButton/Smileys"));
        t.Enter("ToggleSmileyButtonClickHandler");
        Assert.False(t.Active("SmileyButton/Smileys"));
    }

    [Fact]
    public void Sound_effects_called_by_name_play_their_clip_on_their_source()
    {
        using var t = new Table();
        // Each effect handler plays one clip with PlayOneShot on its own audio source, and each
        // log line names the source and the clip.
        t.Enter("BellSFX", "BillyLaughSFX", "KingTauntSFX");
        Assert.Contains("[audio] audioS1: PlayOneShot bellSFX", t.Log);
        Assert.Contains("[audio] audioS2: PlayOneShot billyLaughSFX", t.Log);
        Assert.Contains("[audio] audioS5: PlayOneShot kingTauntSFX", t.Log);
    }

    [Fact]
    public void Master_volume_takes_effect_on_the_next_frame()
    {
        using var t = new Table();
        // The volume does not change during the call: AudioListener.volume stays 1 and becomes
        // 0.25 only after a frame.
        t.Do("SetVolume 0.25");
        Assert.Equal(1f, AudioListener.volume);
        t.Wait(Host.FrameStep);
        Assert.Equal(0.25f, AudioListener.volume);
    }

    [Fact]
    public void Movers_wander_between_their_spots_and_orbit_their_target()
    {
        using var t = new Table();
        // The fixed seed makes the ghost wander the same way on every run.
        UnityEngine.Random.InitState(7);
        var ghost = t.At("Ghost").transform;
        var xs = new System.Collections.Generic.List<float>();
        var facings = new System.Collections.Generic.HashSet<float>();
        for (int i = 0; i < 400; i++)
        {
            var x = ghost.position.x;
            t.Wait(Host.FrameStep);
            xs.Add(ghost.position.x);
            facings.Add(ghost.eulerAngles.y);
            // It faces the way it moves.
            if (ghost.position.x != x)
                Assert.Equal(ghost.position.x < x ? -180f : 0f, ghost.eulerAngles.y);
        }
        Assert.All(xs, x => Assert.InRange(x, 0f, 4f));
        Assert.Contains(0f, xs);
        Assert.Contains(4f, xs);
        Assert.Equal(new[] { -180f, 0f }, facings.OrderBy(f => f));
        Assert.Contains("[audio] Lemurs: Play lemurs", t.Log);

        // 2.5 degrees a frame around the planet at the origin, from (3, 0).
        var moon = t.At("Moon").transform.position;
        // Adds 100 frames the test counts as already run to the loop's 400. 500 × 2.5° = 1250°,
        // which is 170° past three full turns, so the moon sits near (−2.954, 0.521).
        var frames = 100 + 400;
        var angle = frames * 2.5 * Math.PI / 180;
        Assert.Equal(3 * Math.Cos(angle), moon.x, 3);
        Assert.Equal(3 * Math.Sin(angle), moon.y, 3);
    }

    [Fact]
    public void Pixelation_scales_the_texture_by_the_whole_aspect_to_a_power_of_two_and_draws_it()
    {
        using var t = new Table();
        // On the 1920 by 1080 screen the render texture is 512 wide, and the pixelation draws at
        // GUI depth 20.
        Assert.Equal(512, t.At("Main Camera").GetComponent<Pixelation>().renderTexture.width);
        Assert.Equal(20, GUI.depth);

        // A phone held upright, less than half as wide as tall, keeps the texture's width.
        Screen.SetResolution(1080, 2400, true);
        // Screen's resolution is static and outlives this Table, so finally puts back the 1920 by
        // 1080 that the other tests expect.
        try
        {
            using var portrait = new Table();
            Assert.Equal(256, portrait.At("Main Camera").GetComponent<Pixelation>().renderTexture.width);
        }
        finally
        {
            Screen.SetResolution(1920, 1080, true);
        }
    }
}
