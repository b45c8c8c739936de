/*
 * Points for one genre and category, given both by name string and by Guid id.
 */
using System;

namespace BRINOLIA.Models
{
    public class PointsByCategory
    {
        public string Genre { get; set; }
        public string Category { get; set; }
        public int Points { get; set; }
        public Guid genereId { get; set; }
        public Guid CategoryId { get; set; }
    }
}
