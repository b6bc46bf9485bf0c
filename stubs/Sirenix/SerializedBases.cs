// Stand-in for Odin's serialized base classes (Sirenix.OdinInspector.SerializedMonoBehaviour and
// SerializedScriptableObject). Odin only widens what the editor saves; here the engine stand-in fills
// the fields (scene placeholders, Resources JSON) as for any MonoBehaviour or ScriptableObject.
using UnityEngine;

namespace Sirenix.OdinInspector
{
    public class SerializedMonoBehaviour : MonoBehaviour { }

    public class SerializedScriptableObject : ScriptableObject { }
}
