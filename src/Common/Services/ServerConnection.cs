using ServiceStack;

namespace Client.Services
{
    /// <summary>Il collegamento al server ERP: il client JSON del suo indirizzo.</summary>
    public class ServerConnection
    {
        public IServiceClient EncryptedClient { get; }

        public ServerConnection(string serverUrl)
        {
            EncryptedClient = new JsonServiceClient(serverUrl);
        }
    }
}
