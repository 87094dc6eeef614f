namespace LSRetail.Omni.Domain.DataModel.Base.Setup
{
    public enum TerminalType { MobilePos, Kiosk, OnlineTablet }

    /// <summary>The device the app runs as, with its store and the staff logged in.</summary>
    public class Terminal
    {
        public string Id { get; set; }
        public Store Store { get; set; }
        public Staff Staff { get; set; }
        public TerminalType TerminalType { get; set; }
        public int AutoLogOffAfterMin { get; set; }

        public Terminal()
        {
        }

        public Terminal(string id)
        {
            Id = id;
        }
    }
}
