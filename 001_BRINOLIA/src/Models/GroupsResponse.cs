using System.Collections.Generic;

namespace BRINOLIA.Models
{
    /// <summary>
    /// A group (or a knockout round) and its matches, as the server sends them.
    /// </summary>
    public class GroupsResponse
    {
        public string Name { get; set; }
        public List<GetGroupEquipsResponse2> GroupData { get; set; }
    }
}
