/// <summary>
/// The avatar overlay's tabs, which are also the shop categories the avatars are loaded from
/// ("avatar_face", "avatar_flag", "avatar_cute"). AvatarOverlay hands its itemType to each item it
/// binds.
/// </summary>
public enum AvatarType
{
    Face,
    Flag,
    Cute
}
