/*
 * On entry, sets the round's IsPlayFirstCard flag and then trigger "c" on hm.sm.a; the update and
 * exit hooks do nothing.
 */
using UnityEngine;
using Assets;

public class StartGameState : GameStateBase {
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
        Initialize();

        hm.sm.Game.Round.IsPlayFirstCard = true;
        hm.sm.a.SetTrigger("c");
    }

    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
    }

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
        
    }
}
