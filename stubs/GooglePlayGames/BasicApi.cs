// Stand-in for the Google Play Games plugin's BasicApi types: the client configuration and its
// Builder (nothing to configure), and Achievement (a plain record the platform keeps in memory).
namespace GooglePlayGames.BasicApi
{
    public class PlayGamesClientConfiguration
    {
        private PlayGamesClientConfiguration() { }

        public class Builder
        {
            public PlayGamesClientConfiguration Build() { return new PlayGamesClientConfiguration(); }
        }
    }

    public class Achievement
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public bool IsIncremental { get; set; }
        /// <summary>The steps added by PlayGamesPlatform.IncrementAchievement.</summary>
        public int CurrentSteps { get; set; }
    }
}
