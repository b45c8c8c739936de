/*
 * Plain settable fields for a new account: names, contact data, credentials, a genre id and an
 * Instagram user.
 */
using System;

namespace BRINOLIA.DataHelpers
{
    /// <summary>
    /// The new account that RegisterUser sends.
    /// </summary>
    public class UserDTO
    {
        public string UserName { get; set; }
        public string Name { get; set; }
        public string LastName { get; set; }
        public string MaternalLastName { get; set; }
        public string Email { get; set; }
        public string Password { get; set; }
        public string CellPhone { get; set; }
        /// <summary>
        /// If left unset, this is Guid.Empty, not null.
        /// </summary>
        public Guid GenreId { get; set; }
        public string InstagramUser { get; set; }
    }
}
