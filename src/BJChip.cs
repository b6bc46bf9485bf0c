/*
 * A component that holds a single private integer id field.
 */
using UnityEngine;

public class BJChip : MonoBehaviour
{
    int id;
}
