// Stand-in for the in-game log viewer package's Reporter component. Its on-screen log window is drawn
// from OnGUIDraw, and nothing is drawn here.
using UnityEngine;

public class Reporter : MonoBehaviour
{
    public void OnGUIDraw() { }
}
