/*
 * Modes for group and subgroup lists: attach to a data-item edit, or navigate.
 */
namespace FenroRio.ViewModels
{
    public enum GroupListParameterMode
    {
        AtachInDataItemEdit,
        NavigateDataItemList
    }

    public enum SubGroupListParameterMode
    {
        AtachInDataItemEdit
    }
}
