/*
 * Declares an empty class with no properties or other members.
 */
namespace BRINOLIA.Models.HttpRequest
{
    public class LoginResponse
    {
    }
}
