using System;

namespace BRINOLIA.Models
{
    /// <summary>
    /// One player's points in one stage, as the server lists them for the whole circuit.
    /// </summary>
    public class GlobalRanking
    {
        public Guid UserId { get; set; }
        public string Name { get; set; }
        public int TotalPoints { get; set; }
        public string Category { get; set; }
        public Guid GenreId { get; set; }
    }
}
