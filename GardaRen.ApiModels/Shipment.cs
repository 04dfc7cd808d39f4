/*
 * Groups everything about one shipment: carrier account and company ids, sender and receiver
 * references, service and tracking details, both addresses, and the orders, packages, labels,
 * proofs of delivery and messages tied to it. Each collection property starts as an empty list, so
 * code can add to or enumerate Addons, AllLabels, Orders, Packages, Pods or Messages straight
 * after construction unless a caller assigns null.
 */
using GardaRen.ApiModels.Wms;
using System;
using System.Collections.Generic;

namespace GardaRen.ApiModels
{
    public class Shipment
    {
        public Guid Id { get; set; }

        public Guid CarrierAccountId { get; set; }

        public string CarrierUniqueId { get; set; }

        public Guid CompanyId { get; set; }

        public string SentByCarrier { get; set; }

        public string ServiceCode { get; set; }

        public string TrackingRef { get; set; }

        public string TrackingUrl { get; set; }

        public string AltId { get; set; }

        public string SendersRef { get; set; }

        public string ReceiversRef { get; set; }

        public EShipmentType Type { get; set; }

        public List<ShipmentAddon> Addons { get; set; } = new List<ShipmentAddon>();

        public List<FileAttachment> AllLabels { get; set; } = new List<FileAttachment>();

        /// <summary>
        /// SystemStatus is a typed enum while DeliveryStatus is free text, and nothing in this
        /// class keeps the two in step.
        /// </summary>
        public EShipmentStatus SystemStatus { get; set; }

        public string DeliveryStatus { get; set; }

        public string BFPO { get; set; }

        /// <summary>
        /// This DateTime is not nullable, so an unset shipping date reads as DateTime.MinValue
        /// rather than null.
        /// </summary>
        public DateTime ShippingDate { get; set; }

        public List<GoodsDispatch> Orders { get; set; } = new List<GoodsDispatch>();

        public List<ShippingPackage> Packages { get; set; } = new List<ShippingPackage>();

        public Address CollectionAddress { get; set; }

        public Address DeliveryAddress { get; set; }

        public string SafePlace { get; set; }

        public string SpecialInstructions { get; set; }

        public List<ProofOfDelivery> Pods { get; set; } = new List<ProofOfDelivery>();

        public List<ShipmentMessage> Messages { get; set; } = new List<ShipmentMessage>();

        public Auditing Auditing { get; set; }
    }
}
