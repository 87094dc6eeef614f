namespace LSRetail.Omni.Domain.DataModel.Pos.Payments.Exception
{
    /// <summary>The tender type does not allow paying less than the balance.</summary>
    public class UndertenderingNotAllowedException : System.Exception
    {
        public UndertenderingNotAllowedException() : base("Undertendering is not allowed for this tender type.") { }
    }

    /// <summary>The tender type does not allow paying more than the balance.</summary>
    public class OvertenderingNotAllowedException : System.Exception
    {
        public OvertenderingNotAllowedException() : base("Overtendering is not allowed for this tender type.") { }
    }

    /// <summary>The change would exceed what the tender type allows.</summary>
    public class OvertenderingExceedsAllowedLimitException : System.Exception
    {
        public OvertenderingExceedsAllowedLimitException() : base("Overtendering exceeds the allowed limit of this tender type.") { }
    }
}
