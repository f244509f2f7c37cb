/*
 * Kinds of dashboard entry: publication, group, rating or tag.
 */
namespace FenroRio.Converters
{
    public enum DashboardItemType
    {
        Publication,
        Group,
        Rating,
        Tag
    }
}
