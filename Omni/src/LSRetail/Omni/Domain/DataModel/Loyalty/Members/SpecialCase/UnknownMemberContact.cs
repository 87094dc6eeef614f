namespace LSRetail.Omni.Domain.DataModel.Loyalty.Members.SpecialCase
{
    /// <summary>A member known by id only (e.g. in a restored sale); the screens fetch the rest.</summary>
    public class UnknownMemberContact : MemberContact
    {
        public UnknownMemberContact() { }
        public UnknownMemberContact(string id) : base(id) { }
    }
}
