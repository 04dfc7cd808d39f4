using System;
using System.Collections.Generic;
namespace GardaRen.ApiModels
{
    /// <summary>
    /// A customer order; its dispatches and tracking hang off it.
    /// </summary>
    public class SalesOrder
    {
        public Guid Id { get; set; }           // GardaRen Id
        public string WmsId { get; set; }      // Optional WMS Id  
        public Guid MerchantId { get; set; }   // GardaRen Id for the ste
        public string ExternalId { get; set; }      // Optional External Id
        public Company Company { get; set; }   // GardaRen Id for the company to account the order to
        public EDocumentStatus Status { get; set; }     // Status of this order
        public string ExternalStatus { get; set; }      // Original External Status
        public List<Callback> Callbacks { get; set; }       // Optional callback
        public string Comments { get; set; }    // Free text
        public string CustomerRef { get; set; }
        public string DocumentRef1 { get; set; }
        public string DocumentRef2 { get; set; }
        public string InternalRef { get; set; }

        public DateTime DocumentDate { get; set; }
        /// <summary>
        /// DocumentDate and ShippingDate are non-nullable and default to DateTime.MinValue when not
        /// supplied.
        /// </summary>
        public DateTime ShippingDate { get; set; }

        public List<AttributeItem> Attributes { get; set; }   // Attributes on the Sales Order.
        public Auditing Auditing { get; set; }                // Auditing data
        public Address InvoiceAddress { get; set; }
        public Address DeliveryAddress { get; set; }
        public string DeliveryNoteRequested { get; set; }
        public string CarrierRequested { get; set; }
        public string CarrierServiceRequested { get; set; }
        public List<TrackingMessage> TrackingInfo { get; set; }
        public string CurrencySymbol { get; set; }
        public decimal? MerchandiseValue { get; set; }  // Total of Merchandise Value (Sum of Lines.MerchandiseValue)
        public decimal? Shipping { get; set; }          // Value of Shipping
        public decimal? Tax { get; set; }               // Tax value     
        /// <summary>
        /// Stored, not computed; for example 100 merchandise, 5 shipping and 21 tax give 126.
        /// </summary>
        public decimal? Total { get; set; }             // Sum of above three totals (e.g. Value of order)

        /// <summary>
        /// The payment fields are filled by the portal, not by the sender of the order.
        /// </summary>
        public bool Paid { get; set; }                  // Paid in Full ? (Set by portal on receipt of payment)
        public DateTime? PaidDate { get; set; }         // Date of payment (Set by portal on receipt of payment)
        public DateTime? InvoiceDate { get; set; }      // Invoice Date (Auto populated on issue of Invoice against order)
        public decimal? AmountPaid { get; set; }        // Amount Paid (Set by portal on receipt of payment)
        /// <summary>
        /// Stored; the terms calculation is done elsewhere.
        /// </summary>
        public DateTime? DueDate { get; set; }          // Due Date (Calculated from Invoice Date + 30 days or whatever terms are)
        public string PayMethod { get; set; }           // Optional: How do they want to pay e.g. "Cash On Delivery"

        public List<ProductDocumentLine> Lines { get; set; }  // List of lines on the order
        public List<GoodsDispatch> Dispatches { get; set; }
    }
}
