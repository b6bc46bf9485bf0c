// Stand-in for the media player package's MediaPlayerCtrl component (video playback). The game only
// holds a reference to one, so it has no members; nothing is played.
using UnityEngine;

public class MediaPlayerCtrl : MonoBehaviour { }
