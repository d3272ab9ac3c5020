/*
 * Reference-counts the clients of one hub connection: the hub is opened and its configuration read
 * when the first client connects, and it is closed when the last client leaves. Client ids are
 * Guids kept in a list without duplicates. A client counts as connected only while it is listed
 * and the hub is open. SetHubConnectionEndpoint replaces the channel and reopens the hub only if
 * clients remain.
 */
using DalroTix;
using System;
using System.Collections.Generic;

namespace ASCOM.DalroTix
{
    internal class HubConnectionManager : IConnectionManager
    {
        private readonly HubController hub;

        /// <summary>
        /// Holds each connected id once; ConnectClient skips ids already present, and
        /// ConnectedClients exposes this same list.
        /// </summary>
        private readonly List<Guid> clients = new List<Guid>();


        public HubConnectionManager(HubController hub)
        {
            this.hub = hub;
        }

        public HubController HubController
        {
            get
            {
                return hub;
            }
        }

        public ICollection<Guid> ConnectedClients
        {
            get { return clients; }
        }

        #region Generic Access

        internal int LedBrightness
        {
            get
            {
                    return hub.HubConfiguration.LedBrightness;
            }

            set
            {
                    hub.SetLedBrightness(value);
            }
        }

        public void SetHubConnectionEndpoint(string connectionString)
        {
            // The hub is closed before the channel is swapped so that the new channel is what gets
            // opened.
            hub.Close();

            var channel = CommunicationsChannelFactory.FromConnectionString(connectionString);
            hub.SetCommunicationsChannel(channel);

            // With no clients, the hub stays closed until the next ConnectClient opens it on the
            // new channel.
            if (ConnectedClientCount > 0)
                hub.Open();
        }

        public void SetLedBrightness(int value)
        {
            hub.SetLedBrightness(value);
        }

        public void ConnectClient(Guid clientId)
        {
            // The first client opens the hub and reads its configuration; later clients reuse the
            // open connection. A failed read closes the hub again, so the next client retries both.
            if (!hub.IsOpen)
            {
                try
                {
                    hub.Open();
                    hub.GetConfiguration();
                }
                catch
                {
                    hub.Close();
                    throw;
                }
            }

            // Reconnecting an id already in the list leaves it as a single entry.
            if (!clients.Contains(clientId))
            {
                clients.Add(clientId);
            }

        }

        public void DisconnectClient(Guid clientId)
        {
            if (clients.Contains(clientId))
            {
                clients.Remove(clientId);
            }

            // Removing an id that is not in the list still closes an open hub when no clients
            // remain.
            if (hub.IsOpen && clients.Count == 0)
            {
                hub.Close();
            }
        }

        public Guid GetNewClientId()
        {
            return Guid.NewGuid();
        }

        public bool IsClientConnected(Guid clientId)
        {
            // Requires both list membership and an open hub, so after a failed open no client
            // reads as connected.
            return clients.Contains(clientId) && hub.IsOpen;
        }
        #endregion

        public void DisconnectAllClients()
        {
            // Clearing first means the DisconnectClient call below finds no clients and closes the
            // hub if it is open.
            clients.Clear();

            // Have a fake client to fool the hub
            DisconnectClient(Guid.NewGuid());
        }

        public int ConnectedClientCount
        {
            get { return clients.Count; }
        }

    }
}
