using FalconClient;

/// <summary>
/// Base of the game's plain-class singletons: Create makes the one T, and Instance creates it on
/// first use when nothing created it yet.
/// </summary>
public abstract class NonMonoManager<T> where T : class, new()
{
    /// <summary>
    /// The server result the managers' callbacks compare against.
    /// </summary>
    public static class eReturnType
    {
        public const CallbackType Success = CallbackType.SUCCESS;
    }

    private static T s_instance;

    public static T Instance
    {
        get
        {
            if (s_instance == null)
            {
                Create();
            }
            return s_instance;
        }
    }

    public static void Create()
    {
        if (s_instance == null)
        {
            s_instance = new T();
        }
    }
}
