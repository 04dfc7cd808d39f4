/*
 * Describes stock held in containers as three levels. Container carries a barcode, status and
 * location. Each ContainerStock groups a quantity of one product with its dates, batch and serial
 * data. Each StockItem records one item with its product, document line and container ids. The
 * lists start null because no constructor creates them.
 */
using System.Collections.Generic;
using System;

namespace GardaRen.ApiModels
{
    public class Container
    {
        public Guid Id { get; set; }
        /// <summary>
        /// LocationId and the Location text are independent values, and nothing here keeps them
        /// matched.
        /// </summary>
        public Guid LocationId { get; set; }
        public string Barcode { get; set; }
        public EDocumentStatus Status { get; set; }
        public string Location { get; set; }
        public List<ContainerStock> Stock { get; set; }
    }

    public class ContainerStock
    {
        /// <summary>
        /// Set apart from the parent Container.Id, so the two can differ unless they are assigned
        /// together.
        /// </summary>
        public Guid ContainerId { get; set; }
        public Product Product { get; set; }
        public EDocumentStatus Status { get; set; }
        /// <summary>
        /// Qty is a plain int held apart from Items, and nothing here ties it to Items.Count.
        /// </summary>
        public int Qty { get; set; }
        public DateTime? DateReceived { get; set; }
        public DateTime? DateManufactured { get; set; }
        public DateTime? DateExpires { get; set; }
        public string BatchInfo1 { get; set; }
        public string BatchInfo2 { get; set; }
        public string SerialNumber1 { get; set; }
        public string SerialNumber2 { get; set; }
        public List<StockItem> Items { get; set; }
    }

    public class StockItem
    {
        public Guid Id { get; set; }
        public Guid DocumentProductLineId { get; set; }
        public Guid ProductId { get; set; }
        public Guid ContainerId { get; set; }
        public EProductType Type { get; set; }
        /// <summary>
        /// Spelled DateReveived, unlike ContainerStock.DateReceived, so any mapping between the two
        /// must pair these names by hand.
        /// </summary>
        public DateTime? DateReveived { get; set; }
        public DateTime? DateManufactured { get; set; }
        public DateTime? DateExpires { get; set; }
        public string BatchInfo1 { get; set; }
        public string BatchInfo2 { get; set; }
        public string SerialNumber1 { get; set; }
        public string SerialNumber2 { get; set; }
        public bool InnersHandled { get; set; }
        public int InnerQtyPerOuter { get; set; }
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
    }
}
