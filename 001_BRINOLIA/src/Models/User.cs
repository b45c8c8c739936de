/*
 * Declares an empty class; it holds no data or members.
 */
namespace BRINOLIA.Models
{
    public class User
    {
    }
}
