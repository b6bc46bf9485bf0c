/*
 * Turns off the GameObject it is attached to when Disable runs.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class ClassicsLightAnimation : MonoBehaviour
{
    private void Disable()
    {
        gameObject.SetActive(false);
    }
}
