/*
 * Describes one parcel within a shipment: its own tracking reference and link, a commodity code, a
 * description of its contents with value and piece count, whole-number weight and dimensions, a
 * package type, and its labels.
 */
using System;
using System.Collections.Generic;
using GardaRen.ApiModels.Wms;

namespace GardaRen.ApiModels
{
    public class ShippingPackage
    {
        public Guid Id { get; set; }

        public string TrackingRef { get; set; }

        public string TrackingUrl { get; set; }

        public string CommodityCode { get; set; }

        public string ContentsDescription { get; set; }

        /// <summary>
        /// ContentsValue is a decimal amount in the currency named by ContentsValueCurrency; this
        /// class does not check that currency string.
        /// </summary>
        public decimal ContentsValue { get; set; }

        public string ContentsValueCurrency { get; set; }

        public long ContentsNoPieces { get; set; }

        public long Weight { get; set; }

        public long Height { get; set; }

        public long Width { get; set; }

        public long Length { get; set; }

        public EPackageType Type { get; set; }

        /// <summary>
        /// FullLabel is a single file, while LabelData is a separate list that starts empty, and
        /// the two can be set independently.
        /// </summary>
        public FileAttachment FullLabel { get; set; }

        public List<FileAttachment> LabelData { get; set; } = new List<FileAttachment>();
    }
}
