using System;

namespace BRINOLIA.Models.HttpRequest
{
    /// <summary>
    /// What a successful log-in returns: the user's id and a fresh token.
    /// </summary>
    public class UserOnlyInfo
    {
        public Guid Id { get; set; }
        public string Token { get; set; }
    }
}
