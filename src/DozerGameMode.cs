/// <summary>
/// The coin dozer's state: Playing, or ViewMenu while the info window is open. Playing is 0, so
/// the dozer plays unless a menu is up.
/// </summary>
public enum DozerGameMode
{
    Playing,
    ViewMenu
}
