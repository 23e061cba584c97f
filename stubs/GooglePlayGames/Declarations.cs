// Stand-in for the declarations of the Play Games plug-in that its files under src/ name and no
// file holds. Nothing in the game calls them, so each is bare; a namespace that only a using
// directive names is an empty block.
namespace GooglePlayGames
{
    public interface TokenClient { }
}

namespace GooglePlayGames.BasicApi
{
    public enum ResponseStatus { }

    public enum CommonStatusCodes { }

    public class PlayGamesClientConfiguration { }

    public class PlayerStats { }
}

namespace GooglePlayGames.BasicApi.Events
{
    public interface IEvent { }
}

namespace GooglePlayGames.BasicApi.Multiplayer
{
    public class Invitation { }

    public class TurnBasedMatch { }
}

namespace GooglePlayGames.BasicApi.Nearby
{
    public class EndpointDetails { }
}

namespace GooglePlayGames.BasicApi.Quests { }

namespace GooglePlayGames.BasicApi.SavedGame
{
    public enum SavedGameRequestStatus { }

    public enum SelectUIStatus { }

    public interface ISavedGameMetadata { }

    public class SavedGameMetadataUpdate { }
}

namespace GooglePlayGames.Native.Cwrapper { }

namespace GooglePlayGames.Native.PInvoke
{
    public class PlatformConfiguration { }
}

namespace GooglePlayGames.OurUtils { }

namespace Com.Google.Android.Gms.Common.Api
{
    public class Status { }

    public class GoogleApiClient { }

    public interface PendingResult<R> { }
}

namespace Com.Google.Android.Gms.Games.Stats
{
    public class PlayerStats { }

    public class Stats_LoadPlayerStatsResultObject { }
}
