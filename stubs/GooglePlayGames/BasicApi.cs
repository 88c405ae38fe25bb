// Stand-in for Google Play Games (GooglePlayGames.BasicApi): the client configuration and its
// builder.
namespace GooglePlayGames.BasicApi
{
    public struct PlayGamesClientConfiguration
    {
        public bool IsEnablingSavedGames { get; private set; }

        /// <summary>
        /// Only saved games can be set, unlike the library's builder.
        /// </summary>
        public class Builder
        {
            private bool savedGames;

            public Builder EnableSavedGames()
            {
                savedGames = true;
                return this;
            }

            public PlayGamesClientConfiguration Build()
            {
                return new PlayGamesClientConfiguration { IsEnablingSavedGames = savedGames };
            }
        }
    }
}
