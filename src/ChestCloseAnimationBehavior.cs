/*
 * Animator state hook that does nothing when its state exits.
 */
using UnityEngine;

public class ChestCloseAnimationBehavior : StateMachineBehaviour
{
  public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
  {
  }
}
