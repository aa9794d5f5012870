namespace Client.Services
{
    /// <summary>
    /// Le chiamate del client al server ERP, all'indirizzo che il chiamante passa.
    /// </summary>
    public partial class Service
    {
        private readonly ServerConnection _service;

        public Service(string serverUrl)
        {
            _service = new ServerConnection(serverUrl);
        }
    }
}
