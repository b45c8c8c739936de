/*
 * Holds a category's Guid id and name, together with a genre id.
 */
using System;

namespace BRINOLIA.Models
{
    public class Category
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public Guid GenreId { get; set; }
    }
}
