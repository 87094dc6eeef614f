namespace Presentation.Helpers
{
    /// <summary>The kinds of rows of the sale list: a sale line or the attached contact.</summary>
    public enum RetailPosRowType
    {
        SaleLine,
        Contact
    }

    /// <summary>The kinds of rows of the sale screen's drawer.</summary>
    public enum RetailPosDrawerRowType
    {
        Header,
        Action
    }
}
