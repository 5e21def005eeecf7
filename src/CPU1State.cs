/*
 * Runs the first computer player's turn through Animator state callbacks. On entry it hides hm.B2
 * and runs CPUCardPlayLogic for CPU1. If the round marks a poker as over-played, it shows
 * animations for the over-player and the loser. It then calls CPUPlayed and sets trigger "c". On
 * exit it passes CardsToSetOnBoard to SetCardToBoard and refreshes CPU1's card backs from its
 * unplayed count. CardsToSetOnBoard is read on entry and again on exit, so it must still hold this
 * turn's cards when the state exits.
 */
using Assets;
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class CPU1State : GameStateBase
{
    public CPU1State() : base() { }

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        Initialize();

        hm.B2.gameObject.SetActive(false);

        CPUCardPlayLogic(hm.sm.Game.CPU1);

        // Both animations take their position from the involved player's own Position, not from a
        // fixed value.
        if (hm.sm.Game.Round.IsPokerOverPlayed)
        {
            ShowCPUAnimation(hm.sm.Game.Round.PokerOverPlayedBy.Position, hm.sm.Game.Round.PokerOverPlayedBy, 5);
            ShowCPUAnimation(hm.sm.Game.Round.PokerLostBy.Position, hm.sm.Game.Round.PokerLostBy, 3);
        }

        CPUPlayed(CardsToSetOnBoard, hm.sm.Game.CPU1);

        hm.sm.a.SetTrigger("c");
    }

    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {

    }

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // The position is hard-coded to 2 here, where CPU2State and CPU3State pass 3 and 4.
        ShowCPUAnimation(2, hm.sm.Game.CPU1, 0);

        // A null or empty set skips board placement and the back refresh, but GoToDefaultAnimation
        // still runs.
        if (CardsToSetOnBoard != null && CardsToSetOnBoard.Any())
        {
            SetCardToBoard(CardsToSetOnBoard);

            Debug.Log("CPU1 cards");
            Debug.Log(hm.sm.Game.CPU1.Cards.Where(x => !x.IsPlayed).Count());

            // The hand display has three card backs under child 1 of the slot; with two cards left
            // the middle one is hidden, with one left only the middle one shows, and with none left
            // all three are hidden.
            var cardCount = hm.sm.Game.CPU1.Cards.Where(x => !x.IsPlayed).Count();
            // Example: with two unplayed cards only back 1 is changed, so backs 0 and 2 keep their
            // earlier state. Three or more unplayed cards fall to the else branch and show all
            // three backs.
            if (cardCount == 2)
                hm.cpu1Slot.transform.GetChild(1).transform.GetChild(1).gameObject.SetActive(false);
            else if (cardCount == 1)
            {
                hm.cpu1Slot.transform.GetChild(1).transform.GetChild(0).gameObject.SetActive(false);
                hm.cpu1Slot.transform.GetChild(1).transform.GetChild(1).gameObject.SetActive(true);
                hm.cpu1Slot.transform.GetChild(1).transform.GetChild(2).gameObject.SetActive(false);
            }
            else if (cardCount == 0)
            {
                hm.cpu1Slot.transform.GetChild(1).transform.GetChild(0).gameObject.SetActive(false);
                hm.cpu1Slot.transform.GetChild(1).transform.GetChild(1).gameObject.SetActive(false);
                hm.cpu1Slot.transform.GetChild(1).transform.GetChild(2).gameObject.SetActive(false);
            }
            else
            {
                hm.cpu1Slot.transform.GetChild(1).transform.GetChild(0).gameObject.SetActive(true);
                hm.cpu1Slot.transform.GetChild(1).transform.GetChild(1).gameObject.SetActive(true);
                hm.cpu1Slot.transform.GetChild(1).transform.GetChild(2).gameObject.SetActive(true);
            }
        }
        GoToDefaultAnimation();
    }
}
