/*
 * Runs the third computer player's turn through Animator state callbacks, mirroring CPU1State with
 * hm.B4, position 4 and cpu3Slot. Entry hides hm.B4 and runs CPUCardPlayLogic for CPU3. When the
 * round marks a poker as over-played, entry shows animations for both players involved. It then
 * calls CPUPlayed and sets trigger "c". Exit places CardsToSetOnBoard through SetCardToBoard and
 * resets CPU3's card backs. CardsToSetOnBoard is shared between entry and exit, so exit sees the
 * cards chosen on entry.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Assets;

public class CPU3State : GameStateBase
{
    public CPU3State() : base() { }

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        Initialize();

        hm.B4.gameObject.SetActive(false);

        CPUCardPlayLogic(hm.sm.Game.CPU3);

        // Animation codes 5 and 3 go to the over-player and the loser, each at its own stored
        // Position.
        if (hm.sm.Game.Round.IsPokerOverPlayed)
        {
            ShowCPUAnimation(hm.sm.Game.Round.PokerOverPlayedBy.Position, hm.sm.Game.Round.PokerOverPlayedBy, 5);
            ShowCPUAnimation(hm.sm.Game.Round.PokerLostBy.Position, hm.sm.Game.Round.PokerLostBy, 3);
        }

        CPUPlayed(CardsToSetOnBoard, hm.sm.Game.CPU3);

        hm.sm.a.SetTrigger("c");
    }

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // The slot position is fixed at 4 for this player, with animation code 0.
        ShowCPUAnimation(4, hm.sm.Game.CPU3, 0);

        // With no cards to place, the board and card backs are left alone before
        // GoToDefaultAnimation.
        if (CardsToSetOnBoard != null && CardsToSetOnBoard.Any())
        {
            SetCardToBoard(CardsToSetOnBoard);

            Debug.Log("CPU3 cards");
            Debug.Log(hm.sm.Game.CPU3.Cards.Where(x => !x.IsPlayed).Count());

            // Three backs under child 1: two cards left hides back 1, one card left shows back 1
            // alone, none left hides all of them, and any other count shows all three.
            var cardCount = hm.sm.Game.CPU3.Cards.Where(x => !x.IsPlayed).Count();
            // Example: a count of two changes only back 1, leaving backs 0 and 2 as the last
            // refresh set them.
            if (cardCount == 2)
                hm.cpu3Slot.transform.GetChild(1).transform.GetChild(1).gameObject.SetActive(false);
            else if (cardCount == 1)
            {
                hm.cpu3Slot.transform.GetChild(1).transform.GetChild(0).gameObject.SetActive(false);
                hm.cpu3Slot.transform.GetChild(1).transform.GetChild(1).gameObject.SetActive(true);
                hm.cpu3Slot.transform.GetChild(1).transform.GetChild(2).gameObject.SetActive(false);
            }
            else if (cardCount == 0)
            {
                hm.cpu3Slot.transform.GetChild(1).transform.GetChild(0).gameObject.SetActive(false);
                hm.cpu3Slot.transform.GetChild(1).transform.GetChild(1).gameObject.SetActive(false);
                hm.cpu3Slot.transform.GetChild(1).transform.GetChild(2).gameObject.SetActive(false);
            }
            else
            {
                hm.cpu3Slot.transform.GetChild(1).transform.GetChild(0).gameObject.SetActive(true);
                hm.cpu3Slot.transform.GetChild(1).transform.GetChild(1).gameObject.SetActive(true);
                hm.cpu3Slot.transform.GetChild(1).transform.GetChild(2).gameObject.SetActive(true);
            }
        }
        GoToDefaultAnimation();
    }
}
