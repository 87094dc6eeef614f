/*
 * Kinds of click on a return item: plain, or quantity decrease or increase.
 */
namespace Presentation.Activities.RetailPosReturn
{
    public enum ItemClickType
    {
        Normal,
        DecreaseQuantity,
        IncreaseQuantity,
    }
}
