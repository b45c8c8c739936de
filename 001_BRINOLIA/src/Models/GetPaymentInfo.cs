/*
 * Payment state: whether it is paid, and when; PaidDate may be null.
 */
using System;

namespace BRINOLIA.Models
{
    public class GetPaymentInfo
    {
        public bool IsPaid { get; set; }
        public DateTime? PaidDate { get; set; }
    }
}
