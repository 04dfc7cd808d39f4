/*
 * Carries one product line of a document: the product and an inner item product, the pack
 * settings, the requested, allocated and packed counts, ten free reference strings and a status of
 * its own. It also carries the line's pack records and the containers holding stock allocated to
 * it. Both lists start empty, so code may add to them without a null check.
 */
using System;
using System.Collections.Generic;

namespace GardaRen.ApiModels.Wms
{
    /// <summary>
    /// One product on a document: the quantities requested, allocated and packed, and the stock
    /// allocated to it.
    /// </summary>
    public class DocumentProductLine
    {
        public Guid Id { get; set; }

        /// <summary>
        /// Links the line back to its Document by id only; the line holds no reference to the
        /// document object.
        /// </summary>
        public Guid DocumentId { get; set; }

        public Product Product { get; set; }

        public Product InnerItemProduct { get; set; }

        public EProductType ProductType { get; set; }

        public Boolean SplitPacks { get; set; }

        public int PackQty { get; set; }

        public int QtyRequested { get; set; }

        public int QtyAllocated { get; set; }

        public int QtyPacked { get; set; }

        public string Ref1 { get; set; }
        public string Ref2 { get; set; }
        public string Ref3 { get; set; }
        public string Ref4 { get; set; }
        public string Ref5 { get; set; }
        public string Ref6 { get; set; }
        public string Ref7 { get; set; }
        public string Ref8 { get; set; }
        public string Ref9 { get; set; }
        public string Ref10 { get; set; }

        public EDocumentStatus Status { get; set; }

        public List<DocumentProductLinePackRecord> PackingRecords { get; set; } = new List<DocumentProductLinePackRecord>();

        public List<Container> AllocatedStockContainers { get; set; } = new List<Container>();
    }
}
