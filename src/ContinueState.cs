/*
 * Decides what follows each play. Entry runs CheckTurnOver and then CheckGameOver, and branches on
 * the round flags those calls leave behind. Exit clears the board when a turn winner was detected.
 */
using Assets;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class ContinueState : GameStateBase
{
    public ContinueState() : base() { }

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        Initialize();

        CheckTurnOver();
        CheckGameOver();

        // The branches are ordered: game over beats a first-card play, which beats a detected turn
        // winner. Only when none holds does play pass to the next player.
        if (hm.sm.Game.Round.IsGameOver)
            hm.sm.a.SetTrigger("e");
        else if (hm.sm.Game.Round.IsPlayFirstCard)
            TriggerToFirstPlayer();
        else if (hm.sm.Game.Round.IsTurnWinnerDetected)
            ShowCPUAnimation(hm.sm.Game.Round.TurnWinner.Position, hm.sm.Game.Round.TurnWinner, 2);
        else
            TriggerForNextPlayer();
    }

    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {

    }

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // The same flag that chose the winner branch on entry decides here whether ClearBoardOnly
        // runs.
        if (hm.sm.Game.Round.IsTurnWinnerDetected)
            ClearBoardOnly();
    }
}
