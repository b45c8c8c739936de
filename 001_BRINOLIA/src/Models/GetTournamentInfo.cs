/*
 * Carries only a tournament's Guid id and nothing else.
 */
using System;

namespace BRINOLIA.Models
{
    public class GetTournamentInfo
    {
        public Guid Id { get; set; }
    }
}
