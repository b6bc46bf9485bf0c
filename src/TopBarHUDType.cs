/// <summary>
/// Top bar HUD modes, valued Stack 0 through Loading 8.
/// </summary>
public enum TopBarHUDType
{
    Stack,
    Transition,
    Title,
    Home,
    InGame,
    InGameOverlay,
    Pause,
    NoBack,
    Loading
}
