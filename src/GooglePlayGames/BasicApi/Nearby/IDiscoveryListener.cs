using GooglePlayGames.Native.Cwrapper;
using GooglePlayGames.OurUtils;
namespace GooglePlayGames.BasicApi.Nearby
{
    /// <summary>
    /// Receives discovery events. These events occur when there is a local endpoint in discoverable mode.
    /// </summary>
    public interface IDiscoveryListener
    {
        /// <summary>
        /// The callback invoked after an endpoint is discovered.
        /// </summary>
        /// <param name="discoveredEndpoint">The discovered endpoint.</param>
        void OnEndpointFound(EndpointDetails discoveredEndpoint);

        /// <summary>
        /// The callback invoked after an endpoint has been lost.
        /// </summary>
        /// <remarks>
        /// The endpoint is only returned if it was in an active state. If the endpoint was
        /// in the process of connecting, and failed, its id is not returned to minimize
        /// confusion for the client.
        /// </remarks>
        /// <param name="lostEndpointId">The endpoint that is no longer available for discovery.</param>
        void OnEndpointLost(string lostEndpointId);
    }
}
