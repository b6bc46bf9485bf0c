/*
 * Drives the machine Animator's IsPlay flag, set either directly or from the controller's onPlay,
 * and fires EndAnimation once play has stopped.
 */
using UnityEngine;

public class KenoMachineAnim : MonoBehaviour
{
    [SerializeField] private Animator anim;

    public void checkisPlay()
    {
        if(KenoHUD.Instance.controller.onPlay)
        {
            anim.SetBool("IsPlay", true);

        }else
        {
            anim.SetBool("IsPlay", false);
            anim.SetTrigger("EndAnimation");
            
        }
    }

    public void SetPlay(bool isplay)
    {
        anim.SetBool("IsPlay", isplay);
    }
}
