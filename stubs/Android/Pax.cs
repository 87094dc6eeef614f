// Stand-in for the PAX Neptune DAL binding (Com.Pax.Dal): the interfaces part 004 declares it uses.
// The device itself is a host stand-in; nothing in the app creates these.
namespace Com.Pax.Dal
{
    public interface IDAL
    {
        IDalCommManager CommManager { get; }
    }

    public interface IDalCommManager
    {
        void EnableChannelExclusive(Com.Pax.Dal.Entity.EChannelType channelType, int timeout);
        bool EnableMultiPath();
        IChannel GetChannel(Com.Pax.Dal.Entity.EChannelType channelType);
    }

    public interface IChannel
    {
        bool IsEnabled { get; }
        void Enable();
    }
}

namespace Com.Pax.Dal.Entity
{
    public enum EChannelType { }
}

namespace Com.Pax.Dal.Exceptions
{
    public class ChannelException : System.Exception
    {
        public ChannelException(string message) : base(message) { }
    }
}
