/*
 * Describes one line of a product document: a product with status, references, ordered, picked and
 * sent quantities, money values and audit data, split further into ProductDocumentLinePick rows.
 */
using System;
using System.Collections.Generic;

namespace GardaRen.ApiModels
{
    public class ProductDocumentLine
    {
        public Guid Id { get; set; }            // GardaRen internal ID
        public string WmsId { get; set; }       // Optional WMS ID
        public string ExternalId { get; set; }  // Optional source of truth messaging system Id
        public Auditing Auditing { get; set; }  // Auditing data
        /// <summary>
        /// This flag is separate from Auditing.Deleted, and nothing here keeps the two in step.
        /// </summary>
        public bool Deleted { get; set; }       // Have we decided to remove this element?
        public EDocumentStatus Status { get; set; }
        /// <summary>
        /// Free text held next to the enum Status; nothing here keeps the two consistent.
        /// </summary>
        public string ExternalStatus { get; set; }
        public string Comments { get; set; }
        public Product Product { get; set; }
        public string LineRef1 { get; set; }
        public string LineRef2 { get; set; }
        public List<ProductDocumentLinePick> Picks { get; set; }
        /// <summary>
        /// Quantities and values are nullable, so null means not set and is distinct from zero.
        /// Nothing here derives TotalValue from MerchandiseValue, Discount and Tax, or sums the
        /// picks into the line.
        /// </summary>
        public decimal? QuantityOrdered { get; set; }
        public decimal? QuantityPicked { get; set; }
        public decimal? QuantitySent { get; set; }
        public decimal? MerchandiseValue { get; set; }
        public decimal? Discount { get; set; }
        public decimal? Tax { get; set; }
        public decimal? TaxRate { get; set; }
        public decimal? TotalValue { get; set; }
        public bool Picked { get; set; }
        public bool Packed { get; set; }
    }
}
