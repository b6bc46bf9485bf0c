/*
 * Caches the sibling Reporter in Awake and forwards every OnGUI call to its OnGUIDraw.
 */
using UnityEngine;

public class ReporterGUI : MonoBehaviour
{
    private Reporter reporter;

    private void Awake()
    {
        reporter = GetComponent<Reporter>();
    }


    private void OnGUI()
    {
        reporter.OnGUIDraw();
    }
}
