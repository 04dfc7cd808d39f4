using System;
using System.Collections.Generic;
namespace GardaRen.ApiModels
{
    /// <summary>
    /// A shipment made against a sales order; SalesOrderId is null when the dispatch stands alone.
    /// </summary>
    public class GoodsDispatch
    {
        public Guid Id { get; set; }           // GardaRen Id
        public Guid? SalesOrderId { get; set; }    // GardaRen Id for the prime sales order
        public string WmsId { get; set; }      // Optional WMS Id
        public string ExternalId { get; set; }      // Optional External Id
        public string ExternalStatus { get; set; }      // Original External Status
        public Company Company { get; set; }   // GardaRen Id for the company to account the order to
        public string OrderNo { get; set; }    // Order Number
        public EDocumentStatus Status { get; set; }     // Status of this order
        public List<Callback> Callbacks { get; set; }       // Optional callback
        /// <summary>
        /// The format codes are held as a single comma-separated string and are not checked here.
        /// </summary>
        public string DeliveryNoteFormat { get; set; }      // Comma separated list of invoice formats. Take 1 (Invoice), Take 2 (Delivery Note - No Prices), Take 3 (Delivery Note - Includes prices)
        public List<AttributeItem> Attributes { get; set; }   // Attributes on the Sales Order.
        public Address DeliveryAddress { get; set; }
        public Address LoadingAddress { get; set; }
        public string CustomerRef1 { get; set; }
        public string CustomerRef2 { get; set; }
        public string CustomerRef3 { get; set; }
        public string DispatchNote { get; set; }
        /// <summary>
        /// A non-nullable date that defaults to DateTime.MinValue when not supplied.
        /// </summary>
        public DateTime DispatchDate { get; set; }
        public string CarrierRequested { get; set; }
        public string CarrierServiceRequested { get; set; }
        public string Carrier { get; set; }
        public string Service { get; set; }
        public string TrackingNumber { get; set; }
        public string TrackingUrl { get; set; }
        public List<TrackingMessage> TrackingMessages { get; set; }
        public List<GoodsDispatchLine> Lines { get; set; }  // List of lines on the order
        public Auditing Auditing { get; set; }
    }

    /// <summary>
    /// One product on a dispatch, using the short quantity names QuantO and QuantP.
    /// </summary>
    public class GoodsDispatchLine
    {
        public Guid Id { get; set; }        // GardaRen internal ID
        public string WmsId { get; set; }   // Optional WMS ID
        public List<AttributeItem> Attributes { get; set; }   // Attributes on the Sales Order.
        public string LineRef1 { get; set; }    // Allow customer to supply additional information per order line
        public string LineRef2 { get; set; }    // Allow customer to supply additional information per order line
        public Product Product { get; set; }  // GardaRen Product Id for the stock item
        public List<GoodsDispatchLinePick> Picks { get; set; }
        /// <summary>
        /// Nullable, so an absent quantity is distinct from zero.
        /// </summary>
        public decimal? QuantO { get; set; }       // Quantity Ordered
        public decimal? QuantP { get; set; }       // Quantity Picked
    }
    /// <summary>
    /// Pick detail for a dispatch line; Total is stored as given and is not derived from Merch,
    /// Discount and Tax.
    /// </summary>
    public class GoodsDispatchLinePick
    {
        public Guid Id { get; set; }            // GardaRen internal ID
        public decimal? QuantO { get; set; }       // Quantity Ordered
        public decimal? QuantP { get; set; }       // Quantity Picked
        public decimal? QuantS { get; set; }       // Quantity Sent
        public decimal? Merch { get; set; }        // Value Of Merchandise
        public decimal? Discount { get; set; }     // Value of any discounts
        public decimal? Tax { get; set; }          // Vat Value
        public decimal? Total { get; set; }        // Total
        public bool Picked { get; set; }
        public bool Packed { get; set; }
        /// <summary>
        /// Held as a percentage, so 20.0 means 20%, not 0.2.
        /// </summary>
        public decimal? NTaxRate { get; set; }     // Vat Percentage, e.g 20.0
        public string Location { get; set; }
        public string Container { get; set; }
        public string BatchInfo { get; set; }
        public string ExpiryInfo { get; set; }

    }
}
