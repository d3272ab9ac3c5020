using DalroTix;
using System;

namespace ASCOM.DalroTix
{
    /// <summary>
    /// Shares one hub among its clients: the first to connect opens it, the last to leave closes it.
    /// </summary>
    internal interface IConnectionManager
    {
        HubController HubController { get; }

        int ConnectedClientCount { get; }

        void SetHubConnectionEndpoint(string connectionString);

        void SetLedBrightness(int value);

        void ConnectClient(Guid clientId);

        void DisconnectClient(Guid clientId);

        Guid GetNewClientId();

        bool IsClientConnected(Guid clientId);

        void DisconnectAllClients();
    }
}
