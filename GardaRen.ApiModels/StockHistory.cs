/*
 * Captures one stock record at a point in time for a company and product: quantity, price, a
 * can't-sell flag, a picture, batch and expiry text, a document status, and the container and
 * location it sits in.
 */
using System;

namespace GardaRen.ApiModels
{
    public class StockHistory
    {
        public Guid Id { get; set; }

        public Company Company { get; set; }

        public DateTime Created { get; set; }

        /// <summary>
        /// Created and SnapshotTimestamp are separate values, so when a record was stored can
        /// differ from the time it describes.
        /// </summary>
        public DateTime SnapshotTimestamp { get; set; }

        public decimal Quantity { get; set; }

        public Product Product { get; set; }

        public decimal Price { get; set; }

        public bool CantSell { get; set; }

        public string Picture { get; set; }

        public string StockId { get; set; }

        public string BatchInfo { get; set; }

        public string ExpiryInfo { get; set; }

        public EDocumentStatus Status { get; set; }

        public string ContainerId { get; set; }

        public string Location { get; set; }
    }
}
