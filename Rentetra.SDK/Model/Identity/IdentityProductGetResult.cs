/*
 * Product list result: a status plus products, each with card type, name, price, currency, month
 * count, explanation and payment code.
 */
using System.Collections.Generic;
namespace Rentetra.SDK.Model.Identity
{
    public class IdentityProductGetResult
    {
        public IdentityProductGetStatus Status { get; set; }        
        public List<IdentityProductMod> ListProduct { get; set; }
    }
    public class IdentityProductMod
    {
        /// <summary>
        /// A string here, not the CardType enum.
        /// </summary>
        public string CardType { get; set; }
        public string ProductName { get; set; }
        public double Price { get; set; }
        public string Currency { get; set; }
        public int Month { get; set; }
        public string Explain { get; set; }
        public string PaymentCode { get; set; }
    }
}
