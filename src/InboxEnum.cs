/// <summary>
/// The inbox overlay's tabs: the gifts to accept, and the friends to invite. AcceptGifts drops its
/// server answers when the accept tab is no longer the current one.
/// </summary>
public enum InboxEnum
{
    ACCEPT_TAB,
    INVITE_TAB
}
