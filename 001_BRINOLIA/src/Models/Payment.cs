/*
 * Declares an empty class that has no members at all.
 */
namespace BRINOLIA.Models
{
    public class Payment
    {
    }
}
