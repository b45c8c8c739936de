/*
 * Declares an empty class that holds no data or members.
 */
namespace BRINOLIA.Models
{
    public class GlobalRankingGrouping
    {
    }
}
