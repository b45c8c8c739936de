/*
 * One points entry: category and genre ids, the game date, the points and a type string.
 */
using System;

namespace BRINOLIA.Models
{
    public class HistoryPoints
    {
        public Guid CategoryId { get; set; }
        public DateTime DateGame { get; set; }
        public Guid GenreId { get; set; }
        public int Points { get; set; }
        public string Type { get; set; }
    }
}
