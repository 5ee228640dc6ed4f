/*
 * Declares a stats service that loads the signed-in player's lifetime stats as a pending result,
 * and a result type that adds the loaded PlayerStats to the Status every Result carries.
 */
namespace Com.Google.Android.Gms.Games.Stats
{
	public interface Stats
	{
		/// <summary>
		/// Loads the lifetime stats for the currently signed in player.
		/// </summary>
		/// <param name="googleApiClient">The client to use when loading stats.</param>
		/// <param name="forceReload">Indicates whether or not to force a reload of the player stats.</param>
		/// <returns>A pending result.</returns>
		Com.Google.Android.Gms.Common.Api.PendingResult<Stats_LoadPlayerStatsResultObject> loadPlayerStats(Com.Google.Android.Gms.Common.Api.GoogleApiClient googleApiClient, bool forceReload);
	}

	/// <summary>
	/// An implementation must also supply getStatus, through Result.
	/// </summary>
	public interface Stats_LoadPlayerStatsResult : Com.Google.Android.Gms.Common.Api.Result
	{
		/// <summary>
		/// Get the PlayerStats.
		/// </summary>
		PlayerStats getPlayerStats();
	}
}
