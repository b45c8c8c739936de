using System;

namespace BRINOLIA.Models
{
    /// <summary>
    /// A row of the stage ranking: its place, the medal image and the row colour.
    /// </summary>
    public class GlobalRankingDetails
    {
        public int Position { get; set; }
        public string Name { get; set; }
        public int TotalPoints { get; set; }
        public string Category { get; set; }
        public Guid GenreId { get; set; }
        public string Color { get; set; }
        public string Image { get; set; }
    }
}
