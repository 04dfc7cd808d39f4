/*
 * Records one pick held in ProductDocumentLine.Picks, with its own quantities, money values,
 * picked and packed flags, location, container, and batch and expiry text.
 */
using System;

namespace GardaRen.ApiModels
{
    public class ProductDocumentLinePick
    {
        public Guid Id { get; set; }            // GardaRen internal ID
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
        public string Location { get; set; }
        public string Container { get; set; }
        /// <summary>
        /// BatchInfo and ExpiryInfo are free text, so expiry is not a typed date here, unlike
        /// ContainerStock.DateExpires.
        /// </summary>
        public string BatchInfo { get; set; }
        public string ExpiryInfo { get; set; }
    }
}
