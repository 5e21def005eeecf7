/*
 * Entering hides B1, marks player one's hand active and records P1 as the round's last player;
 * exiting clears the flag, calls the default-state handler and returns to the default animation.
 */
using UnityEngine;
using Assets;

public class P1State : GameStateBase {
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
        Initialize();

        hm.B1.gameObject.SetActive(false);
        hm.sm.IsP1HandActive = true;

        hm.sm.Game.Round.LastPlayer = hm.sm.Game.P1;

        var cards = hm.sm.Game.P1.GetCards();
    }

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
        hm.sm.IsP1HandActive = false;
        hm.DefaultStateTriggerButtonClickHandler();
        GoToDefaultAnimation();
    }
}
