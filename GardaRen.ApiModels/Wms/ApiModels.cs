/*
 * Data-transfer classes for the warehouse API, with no behaviour of their own. Product nests
 * Dimensions, Auditing and a list of ProductScanData, and StockOuter, StockOverviewLineItem and
 * Supplier embed whole related objects rather than just ids. EDBTypeInfo and EDocumentStatusInfo
 * are the row shapes EnumExtentions builds to map enums to stored integers and display names. No
 * property has an initializer, so lists and nested objects are null, and non-nullable enums hold
 * their zero member, until a caller sets them.
 */
using GardaRen.ApiModels.System;
using System;
using System.Collections.Generic;

namespace GardaRen.ApiModels.Wms
{
    /// <summary>
    /// The struct, IConvertible constraint admits enum types. DatabaseIntValue is the integer
    /// stored for EnumValue and need not equal the enum's own numeric value.
    /// </summary>
    public class EDBTypeInfo<T> where T : struct, IConvertible
    {
        public int DatabaseIntValue { get; set; }
        public T EnumValue { get; set; }
        public string DisplayName { get; set; }
    }

    /// <summary>
    /// Same shape as EDBTypeInfo&lt;EDocumentStatus&gt; plus AuthToChange, which the AuthToChange
    /// extension in EnumExtentions reads; that table sets it true for five statuses.
    /// </summary>
    public class EDocumentStatusInfo
    {
        public int DatabaseIntValue { get; set; }
        public EDocumentStatus EnumValue { get; set; }
        public string DisplayName { get; set; }
        public bool AuthToChange { get; set; }
    }

    /// <summary>
    /// Non-generic string pair. It differs in arity from
    /// System.Collections.Generic.KeyValuePair&lt;TKey,TValue&gt;, so both can be named in this
    /// file without qualification.
    /// </summary>
    public class KeyValuePair
    {
        public string Key { get; set; }
        public string Value { get; set; }
    }

    public class Location
    {
        public Guid Id { get; set; }
        public Guid ParentLocationId { get; set; }
        /// <summary>
        /// Converts to a stored integer from 1 to 7 through ToIntLocationType and back through
        /// ToELocationType.
        /// </summary>
        public ELocationType Type { get; set; }
        public string LocationId { get; set; }
        public string Description { get; set; }
        public int XPos { get; set; }
        public int YPos { get; set; }
        public int ZPos { get; set; }
        public string FullLocationString { get; set; }
    }

    public class Product
    {
        public Guid Id { get; set; }
        public Guid CompanyId { get; set; }
        public Guid SupplierId { get; set; }
        public string SKU { get; set; }
        public string Barcode { get; set; }
        public bool BarcodeRequired { get; set; }
        public string Description { get; set; }
        /// <summary>
        /// Nullable here, unlike StockItem.Type, so pass Type.Value to ToIntProductType, which
        /// stores Container as 1 rather than 0.
        /// </summary>
        public EProductType? Type { get; set; }
        public Dimensions Dimensions { get; set; }
        public long Min { get; set; }
        public long Max { get; set; }
        public bool IsAssembly { get; set; }
        /// <summary>
        /// Null until assigned, because no initializer creates the list.
        /// </summary>
        public List<ProductScanData> ScanningData { get; set; }
        public Auditing Auditing { get; set; }
    }


    public class ProductScanData
    {
        public Guid Id { get; set; }
        public Guid ProductId { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public bool HasScanMask { get; set; }
        public string Scanmask { get; set; }
        public bool ScanMaskHasProduct { get; set; }
        public bool ScanMaskHasBatch { get; set; }
        public bool ScanMaskHasSerial { get; set; }
        public bool ScanMaskHasExpiry { get; set; }
        public string OuterBarcode { get; set; }
        public int OuterBarcodeProductQty { get; set; }
        public string BarcodeEAN { get; set; }
        public string BarcodeUPC { get; set; }
    }



    /// <summary>
    /// ContainerId always holds a Guid (Guid.Empty when unset), while OuterId can be null.
    /// </summary>
    public class StockItem
    {
        public Guid Id { get; set; }
        public Guid DocumentProductLineId { get; set; }
        public Guid ProductId { get; set; }
        public Guid ContainerId { get; set; }
        public Guid? OuterId { get; set; }
        /// <summary>
        /// Not nullable, so an item whose type was never set reads as Container, the zero member of
        /// EProductType.
        /// </summary>
        public EProductType Type { get; set; }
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


    public class StockOuter
    {
        public Guid Id { get; set; }
        public int OriginalQty { get; set; }
        public bool MixedProduct { get; set; }
        public Product Product { get; set; }
        public string Barcode { get; set; }
        public Auditing Auditing { get; set; }
    }

    /// <summary>
    /// The nullable ids, status and string filters can be left null. EStockOverviewDetailLevel is
    /// not nullable, so an unset instance carries that enum's zero member.
    /// </summary>
    public class StockOverviewParameters
    {
        public Guid? CompanyId { get; set; }
        public Guid? ProductId { get; set; }
        public EDocumentStatus? EDocumentStatus { get; set; }
        public EStockOverviewDetailLevel EStockOverviewDetailLevel { get; set; }
        public string DocRef1Search { get; set; }
        public string DocRef2Search { get; set; }
        public string DocRef3Search { get; set; }
        public string ContainerSearch { get; set; }
        public string LocationSearch { get; set; }
        public string BatchInfo1Search { get; set; }
        public string BatchInfo2Search { get; set; }
        public string SerialNoSearch { get; set; }
    }

    public class StockOverviewLineItem
    {
        public WmsCompany Company { get; set; }
        public Product Product { get; set; }
        /// <summary>
        /// Nullable, unlike the two EItemType properties below; their stored numbers come from the
        /// EItemType overload of ToIntLocationType.
        /// </summary>
        public EDocumentStatus? Status { get; set; }
        public Guid? ComtainerId { get; set; }
        public string Container { get; set; }
        public Guid? LocationId { get; set; }
        public string Location { get; set; }
        public string DocumentId { get; set; }
        public string DocumentProductLineId { get; set; }
        public string DocumentDate { get; set; }
        public string DocRef1 { get; set; }
        public string DocRef2 { get; set; }
        public string DocRef3 { get; set; }
        public string DestinationCompany { get; set; }
        public string DestinationName { get; set; }
        public string BatchInfo1 { get; set; }
        public string BatchInfo2 { get; set; }
        public string SerialNo { get; set; }
        public string LineRef1 { get; set; }
        public string LineRef2 { get; set; }
        public string LineRef3 { get; set; }
        public int Qty { get; set; }
        public int PackQty { get; set; }
        public EItemType PackType { get; set; }
        public int Total { get; set; }
        public EItemType ItemType { get; set; }
    }


    public class Supplier
    {
        public Guid Id { get; set; }
        public WmsCompany Company { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
    }
}
