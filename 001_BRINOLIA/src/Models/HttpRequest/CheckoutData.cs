/*
 * Holds one string, Url, for a checkout and nothing else.
 */
namespace BRINOLIA.Models.HttpRequest
{
    public class CheckoutData
    {
        public string Url { get; set; }
    }
}
