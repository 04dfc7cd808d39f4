using System;
using System.Collections.Generic;

namespace GardaRen.ApiModels
{
    /// <summary>
    /// Flattened view of a sales order or dispatch for history screens. Status is held as text, not
    /// as EDocumentStatus.
    /// </summary>
    public class OrderHistory
    {
        public Guid Id { get; set; }           // GardaRen Id
        public string WmsId { get; set; }      // Optional WMS Id
        /// <summary>
        /// Holds SalesOrder or GoodsDispatch; the value is not validated here.
        /// </summary>
        public string Type { get; set; }       // Optional type of order. SalesOrder | GoodsDispatch
        public Company Company { get; set; }   // GardaRen Id for the company to account the order to
        public string OrderNo { get; set; }    // Order Number
        public string Status { get; set; }     // Status of this order
        public List<Callback> Callbacks { get; set; }       // Optional callback
        public Address InvoiceAddress { get; set; }
        public Address DeliveryAddress { get; set; }
        public string CustomerRef1 { get; set; }
        public string CustomerRef2 { get; set; }
        /// <summary>
        /// Non-nullable, so it defaults to DateTime.MinValue when unknown.
        /// </summary>
        public DateTime DeliveryDate { get; set; }
        public string Carrier { get; set; }
        public string Service { get; set; }
        public string TrackingNumber { get; set; }
        public string TrackingUrl { get; set; }
        public List<TrackingMessage> TrackingMessages { get; set; }
        public string CurrencySymbol { get; set; }
        public decimal? Merch { get; set; }        // Value Of Merchandise
        public decimal? Shipping { get; set; }     // Value of Shipping
        public decimal? Tax { get; set; }          // Vat Value
        public decimal? Total { get; set; }        // Total
        public bool Paid { get; set; }
        public DateTime? PaidDate { get; set; }
        public DateTime? InvDate { get; set; }     // Invoice Date
        public decimal? AmtPaid { get; set; }      // Amount Paid
        public DateTime? DueDate { get; set; }
        public string PayMethod { get; set; }
        public List<OrderHistoryLine> Lines { get; set; }
        public Auditing Auditing { get; set; }

        /// <summary>
        /// The lists and Auditing are created up front so readers can add or iterate without null
        /// checks. Callbacks, addresses and Company are still null, and the new Auditing stamps the
        /// current local time.
        /// </summary>
        public OrderHistory()
        {
            Lines = new List<OrderHistoryLine>();
            TrackingMessages = new List<TrackingMessage>();
            Auditing = new Auditing();
        }
    }

    /// <summary>
    /// One page of order search results; Pages and MatchingRecords describe the whole result set,
    /// not this page.
    /// </summary>
    public class OrderSearchResults
    {
        public int Pages { get; set; }
        public int MatchingRecords { get; set; }
        public List<OrderHistory> Orders { get; set; }
    
        public OrderSearchResults()
        {
            Orders = new List<OrderHistory>();
        }
    }

    /// <summary>
    /// A line of order history using the short quantity and value names.
    /// </summary>
    public class OrderHistoryLine
    {
        public Guid Id { get; set; }        // GardaRen internal ID
        public string WmsId { get; set; }      // Optional WMS ID
        public Product Product { get; set; }  // GardaRen Product Id for the stock item
        public List<OrderHistoryLinePick> Picks { get; set; }

        public decimal? QuantO { get; set; }       // Quantity Ordered
        public decimal? QuantP { get; set; }       // Quantity Picked
        public decimal? QuantS { get; set; }       // Quantity Sent
        public decimal? Merch { get; set; }        // Value Of Merchandise
        public decimal? Discount { get; set; }     // Value of any discounts
        public decimal? Tax { get; set; }          // Vat Value
        public decimal? Total { get; set; }        // Total
        public bool Picked { get; set; }
        public bool Packed { get; set; }
        public decimal? NTaxRate { get; set; }     // Vat Percentage, e.g 20.0

        /// <summary>
        /// Picks starts empty rather than null.
        /// </summary>
        public OrderHistoryLine()
        {
            Picks = new List<OrderHistoryLinePick>();
        }
    }
    /// <summary>
    /// Where a history line was picked from, with its own values.
    /// </summary>
    public class OrderHistoryLinePick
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
        public decimal? NTaxRate { get; set; }     // Vat Percentage, e.g 20.0
        public string Location { get; set; }
        public string Container { get; set; }
        public string BatchInfo { get; set; }
        public string ExpiryInfo { get; set; }

    }

}
