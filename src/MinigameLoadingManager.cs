/// <summary>
/// The tap-for-coins game on the loading screen: counts the player's taps until the top bar pays
/// them out.
/// </summary>
public class MinigameLoadingManager : NonMonoManager<MinigameLoadingManager>
{
    private int m_counter;

    /// <summary>
    /// Taps not paid out yet.
    /// </summary>
    public int Counter
    {
        get { return m_counter; }
    }

    /// <summary>
    /// Counts one tap on the loading screen.
    /// </summary>
    public void AddTap()
    {
        m_counter++;
    }

    /// <summary>
    /// The taps were paid out; counting starts again from zero.
    /// </summary>
    public void ResolveCounter()
    {
        m_counter = 0;
    }
}
