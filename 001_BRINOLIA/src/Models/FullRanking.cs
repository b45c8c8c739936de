using System;

namespace BRINOLIA.Models
{
    /// <summary>
    /// A row of the global ranking: points of stages 1 to 5 (TP1-TP5) and the total (TPF).
    /// </summary>
    public class FullRanking
    {
        public Guid UserId { get; set; }
        public string FullName { get; set; }
        public int Position { get; set; }
        public int TP1 { get; set; }
        public int TP2 { get; set; }
        public int TP3 { get; set; }
        public int TP4 { get; set; }
        public int TP5 { get; set; }
        public int TPF { get; set; }
    }
}
