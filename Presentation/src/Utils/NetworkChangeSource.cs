/*
 * Names two sources of a connectivity change: the network connection or the server connection.
 */
namespace Presentation.Utils
{
    public enum NetworkChangeSource
    {
        NetworkConnection,
        ServerConnection
    }
}
