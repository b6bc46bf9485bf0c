/*
 * Moves a 2D puppet from the horizontal input axis. A negative axis sets the global control's flip
 * flag and moves, a positive axis clears it and moves, and zero stops the walk animation.
 * AngleLimitNode pairs a Transform with a min and max value, serializable for the inspector.
 */
using UnityEngine;


[System.Serializable]
public class AngleLimitNode
{
    public Transform Transform;
    public float min;
    public float max;
}

public class Puppet2d_AnimatorController : MonoBehaviour
{
    private Animator _animator;
    private Puppet2D_GlobalControl _globalControl;
    private string axisName = "Horizontal";
    public float speed = 1.0f;
    // Use this for initialization
    void Start()
    {
        // Both components are looked up in Start. Update expects them on this same GameObject.
        _animator = gameObject.GetComponent<Animator>();
        _globalControl = gameObject.GetComponent<Puppet2D_GlobalControl>();
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetAxis(axisName) < 0f)
        {
            _globalControl.flip = true;
            _animator.SetFloat("Speed", 1.0f);
            // Moves speed × deltaTime per frame, so speed 1 at 60 fps moves about 0.0167 units.
            // Both directions move along transform.right, and only the flip flag differs.
            transform.position += transform.right * speed * Time.deltaTime;


        }

        else if (Input.GetAxis(axisName) > 0f)
        {
            _animator.SetFloat("Speed", 1.0f);
            _globalControl.flip = false;
            transform.position += transform.right * speed * Time.deltaTime;
        }
        else
        {
            // A zero axis sets Speed to 0 and leaves the flip flag as it was.
            _animator.SetFloat("Speed", 0.0f);
        }
    }
}
