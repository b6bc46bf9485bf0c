/*
 * Holds a compile-time package name constant in the RenvoRia namespace.
 */
namespace RenvoRia
{
public static class GPGSIds {
    public const string package_name = "com.misanix.renvoria1";
}
}
