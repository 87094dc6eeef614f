namespace LSRetail.Omni.Domain.DataModel.Pos.TenderTypes.SpecialCase
{
    /// <summary>A tender type not found locally: only its id is known.</summary>
    public class UnknownTenderType : TenderType
    {
        public UnknownTenderType() { }
        public UnknownTenderType(string id) : base(id) { }
    }
}
