/*
 * Unity component that makes its client a StormHockeyClient whose connections are built by
 * StormHockeyConnectionCreator. It re-raises each incoming connection through the public
 * OnReceiveConnection delegate.
 */
using System;
using Ru.Mirefen.SocketMessagingV2;
using UnityEngine;

namespace Ru.Mirefen.AirhockeyVR.Networking
{
    public class StormHockeyClientBehaviour : ClientBehaviour
    {
        /// <summary>
        /// Starts as an empty lambda so the forwarder can call it without a null check.
        /// </summary>
        public Action<Connection> OnReceiveConnection = connection => { };

        private StormHockeyConnectionCreator connectionCreator=new StormHockeyConnectionCreator();

        protected override ConnectionCreator GetConnectionCreator()
        {
            return connectionCreator;
        }

        protected override void CreateClient()
        {
            // Passing the creator here is what makes every connection this client produces a
            // StormHockeyConnection.
            Client = new StormHockeyClient(BufferSize, MaxConnections, ServerPort, GetConnectionCreator());
            Client.OnReceiveConnectionCallback += OnReceiveConnectionCallback;
        }

        private void OnReceiveConnectionCallback(Connection connection)
        {
            OnReceiveConnection(connection);
        }

    }
}
