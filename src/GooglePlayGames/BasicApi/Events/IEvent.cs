using System.Collections.Generic;
using System;

namespace GooglePlayGames.BasicApi.Events
{
    /// <summary>
    /// Indicates whether an event is visible to the player.
    /// </summary>
    public enum EventVisibility
    {
        /// <summary>
        /// The event is not presented to the player.
        /// </summary>
        Hidden = 1,

        /// <summary>
        /// The event is presented to the player.
        /// </summary>
        Revealed,
    }

    /// <summary>
    /// An interface for retrieving data from Google Play Games Events.
    /// </summary>
    public interface IEventsClient
    {
        /// <summary>
        /// Number of steps to increment.
        /// </summary>
        /// <param name="eventId">The event ID to increment.</param>
        /// <param name="stepsToIncrement"> The number of steps by which to increment the event.</param>
        void IncrementEvent(string eventId, uint stepsToIncrement);

        /// <summary>
        /// Fetchs all events for the authenticated player.
        /// </summary>
        /// <param name="source">The source of the events.</param>
        /// <param name="callback">The callback called when events are loaded.</param>
        void FetchAllEvents(DataSource source, Action<ResponseStatus, List<IEvent>> callback);

        /// <summary>
        /// Retrieves the event metadata from the server, for the currently authenticated
        /// player, only if the metadata has changed.
        /// </summary>
        /// <param name="source">The source of the events.</param>
        /// <param name="eventId">The event ID to fetch.</param>
        /// <param name="callback">The callback called when the event is fetched.</param>
        void FetchEvent(DataSource source, string eventId, Action<ResponseStatus, IEvent> callback);
    }

}
