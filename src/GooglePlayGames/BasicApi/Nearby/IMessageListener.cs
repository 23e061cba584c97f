namespace GooglePlayGames.BasicApi.Nearby
{
    /// <summary>
    /// Communication event receiver. This receiver is used to handle communication event sent by
    /// a remote endpoint.
    /// </summary>
    public interface IMessageListener
    {
        /// <summary>
        /// Called when a message from a remote endpoint is received.
        /// </summary>
        /// <param name="remoteEndpointId">Remote endpoint id.</param>
        /// <param name="data">The data received. </param>
        /// <param name="isReliableMessage">True if the data is received in reliable
        /// message channel, false if the data is received in unreliable message
        /// channel.</param>
        void OnMessageReceived(string remoteEndpointId, byte[] data,
                               bool isReliableMessage);

        /// <summary>
        /// Called when a remote endpoint is disconnected with or without notification.</summary>
        /// This event can be received for multiple times for an endpoint
        /// since even without connection, endpoint will be trying to
        /// reconnect for certain grace period.
        /// <param name="remoteEndpointId">Remote endpoint id.</param>
        void OnRemoteEndpointDisconnected(string remoteEndpointId);
    }
}
