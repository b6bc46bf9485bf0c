/*
 * Kinds of current user, with NONE at 0 and TOTAL last at 3.
 */
namespace FalconClient
{
    public enum FalconCurrentUserType
    {
        NONE,
        FACEBOOK,
        GUEST,
        TOTAL
    }
}
