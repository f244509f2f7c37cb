/*
 * Two enums: what opening a data-item list should do (navigate, attach, add to cart, edit or only
 * select) and how its detail page is reached.
 */
namespace FenroRio.ViewModels
{
    public enum DataItemListParameterMode
    {
        NavigateDetail,
        AtachInDataItemEdit,
        AtachInTag,
        AddInCurrentShoppingCart,
        EditItemInCard,
        OnlySelectDataItem
    }

    public enum DataItemDetailNavigationMode
    {
        Default,
        SetOnTag,
        AddInCurrentShoppingCard,
        Booking
    }
}
