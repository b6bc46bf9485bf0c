/// <summary>
/// The icon a grouped-minigame item hides: four regular icons, then the special one.
/// </summary>
public enum GroupedIconType
{
    FIRST_ICON,
    SECOND_ICON,
    THIRD_ICON,
    FOURTH_ICON,
    SPECIAL_ICON
}
