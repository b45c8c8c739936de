using System.Collections.Generic;

namespace BRINOLIA.Models
{
    /// <summary>
    /// A named list of match rows, shown as one group of a grouped CollectionView.
    /// </summary>
    public class GroupsInfo : List<GetGroupEquipsResponse2>
    {
        public string Name { get; private set; }

        public GroupsInfo(string name, List<GetGroupEquipsResponse2> rows) : base(rows)
        {
            Name = name;
        }
    }
}
