using System.Collections.Generic;

namespace BRINOLIA.Models
{
    /// <summary>
    /// The user's points of one genre, shown as one group of a grouped CollectionView.
    /// </summary>
    public class PointsByCategoryGroup : List<PointsByCategoryDetail>
    {
        public string GenreName { get; private set; }

        public PointsByCategoryGroup(string genreName, List<PointsByCategoryDetail> rows) : base(rows)
        {
            GenreName = genreName;
        }
    }
}
