// Stand-in for the framework's market-data server line (COM.Model.H5Endpoint): name, address and
// port as the server dialogs enter them.
namespace COM.Model
{
    public partial class H5Endpoint
    {
        public string Name { get; set; }
        public string Address { get; set; }
        public ushort Port { get; set; }
    }
}
