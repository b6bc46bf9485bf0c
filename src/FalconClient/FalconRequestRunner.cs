using UnityEngine;

namespace FalconClient
{
    /// <summary>
    /// The object the server requests wait on: created by the first request, it runs their reply
    /// coroutines and is kept across scene loads so a reply still reaches its callback.
    /// </summary>
    public class FalconRequestRunner : MonoManager<FalconRequestRunner>
    {
        protected override void Awake()
        {
            base.Awake();
            DontDestroyOnLoad(gameObject);
        }
    }
}
