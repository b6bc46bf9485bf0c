// Stand-in for the Google Play services Java binding types (Com.Google.Android.Gms.*) that the game's
// own Stats and Result interfaces name: nothing of them is used, so they hold nothing.
namespace Com.Google.Android.Gms.Common.Api
{
    public class GoogleApiClient
    {
    }

    public class PendingResult<T>
    {
    }

    public class Status
    {
    }
}

namespace Com.Google.Android.Gms.Games.Stats
{
    public class Stats_LoadPlayerStatsResultObject
    {
    }
}
