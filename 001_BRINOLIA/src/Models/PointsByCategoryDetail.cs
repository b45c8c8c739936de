/*
 * Points for one category and genre: the row type that PointsByCategoryGroup holds in its list.
 */
using System;

namespace BRINOLIA.Models
{
    public class PointsByCategoryDetail
    {
        public string Category { get; set; }
        public int Points { get; set; }
        public Guid GenreId { get; set; }
        public Guid CategoryId { get; set; }
        public string Genre { get; set; }
    }
}
