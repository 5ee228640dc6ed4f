namespace GooglePlayGames.BasicApi
{
    using GooglePlayGames.BasicApi.Multiplayer;
    using UnityEngine.SocialPlatforms;

    /// <summary>
    /// A callback for received invitations.
    /// </summary>
    /// @param invitation The received invitation.
    /// @param shouldAutoAccept Whether to automatically accept the invitation without waiting
    ///        for the user to do so.
    public delegate void InvitationReceivedDelegate(Invitation invitation, bool shouldAutoAccept);
}
