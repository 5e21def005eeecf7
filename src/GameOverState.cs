using Assets;
using UnityEngine;

public class GameOverState : GameStateBase
{
    // Implement the OnStateEnter() method to handle the start of a new state.
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        Initialize();
        Debug.Log("Game Over. Winner: " + hm.sm.winner);

        ShowGameOver();

        // Needs Round and its LastCards set before this state is entered; a null list throws here,
        // after the end screen has already been shown.
        SetCardToBoardOnly(hm.sm.Game.Round.LastCards.ToArray());
    }
}
