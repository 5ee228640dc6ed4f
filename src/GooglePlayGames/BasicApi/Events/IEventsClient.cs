namespace GooglePlayGames.BasicApi.Events
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Indicates whether events should be shown on the Play Games UI.
    /// </summary>
    public enum EventVisibility
    {
        /// <summary>
        /// The event should be hidden on the Play Games UI.
        /// </summary>
        Hidden = 1,

        /// <summary>
        /// The event should be shown on the Play Games UI.
        /// </summary>
        Revealed = 2
    }

    /// <summary>
    /// Interface for the Event client.
    /// </summary>
    public interface IEventsClient
    {
        /// <summary>
        /// Retrieves all events for the currently logged in user.
        /// </summary>
        /// <param name="source">Source of data to use when fetching events.</param>
        /// <param name="callback">Callback for returning a list of events if the source
        /// completes successfully.</param>
        void FetchAllEvents(DataSource source, Action<ResponseStatus, List<IEvent>> callback);

        /// <summary>
        /// Retrieves the latest event data associated with the given event id.
        /// </summary>
        /// <param name="source">Source of data to use when fetching events.</param>
        /// <param name="eventId">Event id to load event data for.</param>
        /// <param name="callback">Callback for returning the event and the state of the event.</param>
        void FetchEvent(
            DataSource source,
            string eventId,
            Action<ResponseStatus, IEvent> callback);

        /// <summary>
        /// Increments the specified event by the specified number of steps.
        /// </summary>
        /// <param name="eventId">Identifier of the event to increment.</param>
        /// <param name="stepsToIncrement">Number of steps to increment the event
        /// by.</param>
        void IncrementEvent(string eventId, uint stepsToIncrement);
    }
}
