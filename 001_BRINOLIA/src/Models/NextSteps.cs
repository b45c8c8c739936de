/*
 * A name and a date range, both kept as plain strings.
 */
namespace BRINOLIA.Models
{
    public class NextSteps
    {
        public string Name { get; set; }
        public string DateRange { get; set; }
    }
}
