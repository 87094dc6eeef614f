namespace LSRetail.Omni.Domain.DataModel.Base.Setup.SpecialCase
{
    /// <summary>A terminal not found locally: only its id is known.</summary>
    public class UnknownTerminal : Terminal
    {
        public UnknownTerminal() { }
        public UnknownTerminal(string id) : base(id) { }
    }

    /// <summary>A store not found locally: only its id is known.</summary>
    public class UnknownStore : Store
    {
        public UnknownStore() { }
        public UnknownStore(string id) : base(id) { }
    }

    /// <summary>No staff logged in, or one not found locally.</summary>
    public class UnknownStaff : Staff
    {
        public UnknownStaff() { }
        public UnknownStaff(string id) : base(id) { }
    }
}
