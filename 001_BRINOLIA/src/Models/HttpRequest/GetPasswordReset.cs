using System;

namespace BRINOLIA.Models.HttpRequest
{
    /// <summary>
    /// A password reset request: its id and the user it belongs to.
    /// </summary>
    public class GetPasswordReset
    {
        public Guid Id { get; set; }
        public Guid UserId { get; set; }
    }
}
