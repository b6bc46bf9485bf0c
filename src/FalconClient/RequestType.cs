/*
 * Request methods numbered from 1, so the default zero matches neither member.
 */
namespace FalconClient
{
    public enum RequestType
    {
        GET = 1,
        POST = 2,
    }
}
