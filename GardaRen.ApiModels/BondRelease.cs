/*
 * Models a bond release as a three-level tree. The BondRelease header holds company, status,
 * references, addresses and audit data. Each BondReleaseLine names a product with ordered, picked
 * and sent quantities, and each BondReleaseLinePick records the location, container, batch and
 * expiry for part of that line. Quantities are nullable decimals at both levels, so null means not
 * set and is distinct from zero. Nothing here keeps a line's quantities in step with the sum of
 * its picks.
 */
using System;
using System.Collections.Generic;

namespace GardaRen.ApiModels
{
    public class BondRelease
    {
        public Guid Id { get; set; }           // GardaRen Id
        public Guid WarehouseId { get; set; }  // GardaRen Id for the fulfilment centre
        public Company Company { get; set; }
        public EDocumentStatus Status { get; set; }
        public string CustomerRef { get; set; }
        public string DocumentRef1 { get; set; }
        public string DocumentRef2 { get; set; }
        public DateTime DocumentDate { get; set; }
        public Auditing Auditing { get; set; }
        public Address InvoiceAddress { get; set; }
        public Address DeliveryAddress { get; set; }
        public List<BondReleaseLine> Lines { get; set; }
    }
    public class BondReleaseLine
    {
        public Guid Id { get; set; }          // GardaRen internal ID
        public Product Product { get; set; }
        public List<BondReleaseLinePick> Picks { get; set; }
        public decimal? QuantityOrdered { get; set; }
        public decimal? QuantityPicked { get; set; }
        public decimal? QuantitySent { get; set; }
        public Auditing Auditing { get; set; }
        /// <summary>
        /// This flag is separate from Auditing.Deleted, and nothing here keeps the two in step.
        /// </summary>
        public bool Deleted { get; set; }
    }
    public class BondReleaseLinePick
    {
        public Guid Id { get; set; }            // GardaRen internal ID
        public decimal? QuantityOrdered { get; set; }
        public decimal? QuantityPicked { get; set; }
        public decimal? QuantitySent { get; set; }
        public string Location { get; set; }
        public string Container { get; set; }
        public string DocumentRef { get; set; }
        public string BatchInfo { get; set; }
        public string ExpiryInfo { get; set; }
    }
}
