/*
 * Pairs a product Guid with a decimal price, with no JSON name mapping.
 */
namespace Clients.SailPlay.Models
{
    using System;

    public sealed class Gift
    {
        public Guid Sku { get; set; }

        public decimal Price { get; set; }
    }
}
