/*
 * Declares the internal hooks that a platform client supplies: building a native configuration and
 * a token client, fetching player stats through a status-coded callback, and setting the gravity
 * for popups.
 */
namespace GooglePlayGames
{
    using System;
    using GooglePlayGames.BasicApi;
    using UnityEngine;

    /// <summary>
    /// The platform implementation needs to implement this interface.
    /// </summary>
    internal interface IClientImpl
    {
        GooglePlayGames.Native.PInvoke.PlatformConfiguration CreatePlatformConfiguration(PlayGamesClientConfiguration clientConfig);
        TokenClient CreateTokenClient(bool reset);

        void GetPlayerStats(System.IntPtr apiClientPtr,
            Action<CommonStatusCodes, GooglePlayGames.BasicApi.PlayerStats> callback);

        void SetGravityForPopups(IntPtr apiClient, Gravity gravity);
    }
}
