// Stand-in for the Puppet2D rigging package's Puppet2D_GlobalControl component: keeps whether the rig
// is flipped; nothing is posed.
using UnityEngine;

public class Puppet2D_GlobalControl : MonoBehaviour
{
    public bool flip;
}
