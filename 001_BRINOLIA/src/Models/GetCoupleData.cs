using System;

namespace BRINOLIA.Models
{
    /// <summary>
    /// A team of the tournament still waiting for a partner.
    /// </summary>
    public class GetCoupleData
    {
        public Guid EquipId { get; set; }
        public string FullName { get; set; }
        public string UserName { get; set; }
    }
}
