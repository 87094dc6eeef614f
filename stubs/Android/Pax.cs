// Stand-in for the PAX Neptune DAL binding (Com.Pax.Dal, Com.Pax.Neptunelite.Api): the interfaces part
// 004 uses. The device's DAL (its printer) is the host's: it sets NeptuneLiteUser.Device.
namespace Com.Pax.Dal
{
    public interface IDAL
    {
        IDalCommManager CommManager { get; }
        IPrinter Printer { get; }
    }

    /// <summary>The PAX device's printer: lines are queued after Init and printed by Start (0: printed, 2: out of paper).</summary>
    public interface IPrinter
    {
        void Init();
        void SetFontPath(string path);
        void SetTextSize(int size);
        void SetBold(bool bold);
        void PrintStr(string text, string charset);
        void PrintBitmap(Android.Graphics.Bitmap bitmap);
        int Start();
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
        void Disable();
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

namespace Com.Pax.Neptunelite.Api
{
    public class NeptuneLiteUser
    {
        public static NeptuneLiteUser Instance { get; } = new NeptuneLiteUser();

        /// <summary>The device's DAL, set by the host.</summary>
        public static Com.Pax.Dal.IDAL Device { get; set; }

        public Com.Pax.Dal.IDAL GetDal(Android.Content.Context context) => Device;
    }
}
