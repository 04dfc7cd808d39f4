/*
 * One stock line inside a container: a product quantity with its status, outer pack and source
 * document, receipt, manufacture and expiry dates, two batch and two serial fields, and a list of
 * items that starts empty.
 */
using System;
using System.Collections.Generic;

namespace GardaRen.ApiModels.Wms
{
    public class ContainerStock
    {
        public Guid ContainerId { get; set; }

        public Product Product { get; set; }

        public EDocumentStatus Status { get; set; }

        public StockOuter Outer { get; set; }

        public int Qty { get; set; }

        public Guid DocumentId { get; set; }

        /// <summary>
        /// These dates are nullable, unlike most DateTime fields in these models, so an unknown
        /// date is null rather than DateTime.MinValue.
        /// </summary>
        public DateTime? DateReceived { get; set; }

        public DateTime? DateManufactured { get; set; }

        public DateTime? DateExpires { get; set; }

        public string BatchInfo1 { get; set; }

        public string BatchInfo2 { get; set; }

        public string SerialNumber1 { get; set; }

        public string SerialNumber2 { get; set; }

        public List<StockItem> Items { get; set; } = new List<StockItem>();

    }
}
