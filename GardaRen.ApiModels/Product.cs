using System;

namespace GardaRen.ApiModels
{
    /// <summary>
    /// A stock item owned by one company.
    /// </summary>
    public class Product
    {
        public Guid Id { get; set; }            // GardaRen internal ID
        public string WmsId { get; set; }       // Optional WMS ID
        public Company Company { get; set; }    // GardaRen Company ID as owner of product
        public string SKU { get; set; }         // Product SKU as stored in the GardaRen
        public string Barcode { get; set; }     // Product Barcode as stored in the GardaRen
        public bool BarcodeRequired { get; set; } // Require scanner to read barcode for this product, default to N
        public string Description { get; set; } // Product Description as stored in the GardaRen
        /// <summary>
        /// Nullable: null means no product-specific type is set.
        /// </summary>
        public EProductType? Type { get; set; }           // Product will override the normal account management
        public Dimensions Dimensions { get; set; }  // Physical Dimension for this product
        /// <summary>
        /// Min and Max are not checked against each other here, so Min can exceed Max.
        /// </summary>
        public long Min { get; set; }           // Always have at least this amount on hand (used in assisted buying)
        public long Max { get; set; }           // Don't have more than this amount on hand (used in assisted buying)
        public Wms.Supplier Supplier { get; set; }  // Current preferred supplier (used in assisted buying)
    }
}
