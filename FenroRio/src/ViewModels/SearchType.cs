/*
 * Search criteria: default, nearby, best rated, user history, favorites, tag or OData filter.
 */
namespace FenroRio.ViewModels
{
    public enum SearchType
    {
        Default,
        LocationNear,
        BestRating,
        UserRecentRequest,
        UserFavorite,
        Tag,
        ODataFilterParameter
    }
}
