// Stand-in for a connection of the native TorsaVia component, which hands it over in
// _ISocketServerEvents.NewConnEvent. Nothing is called on it.
namespace TorsaVia.Stubs
{
    public sealed class Connection : WebSocketConnect
    {
    }
}
