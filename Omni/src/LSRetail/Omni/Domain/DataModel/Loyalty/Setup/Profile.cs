namespace LSRetail.Omni.Domain.DataModel.Loyalty.Setup
{
    /// <summary>A profile (interest) a member has.</summary>
    public class Profile
    {
        public string Id { get; set; }
        public string Description { get; set; }
    }
}
