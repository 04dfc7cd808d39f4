/*
 * Enumerations shared by the API models: callback events, data formats, document and shipment
 * statuses, external accounts and their types, and package, product and shipment add-on types. No
 * member sets an explicit value, so each member's integer is its position counted from zero.
 * Inserting or reordering members therefore changes the number any cast or numeric serialization
 * produces.
 */
using System;

namespace GardaRen.ApiModels
{
    public enum ECallbackEvents
    {
        TrackingRecieved,
        OrderStatusChanged,
        OrderUpdated
    }

    public enum EDataType
    {
        PDF,
        PNG,
        JPG,
        GIF,
        BMP,
        XML,
        JSON
    }

    /// <summary>
    /// Positions 0 to 27 equal the DatabaseIntValue entries in
    /// EnumExtentions.EDocumentStatusInfoList. A plain cast and ToIntStatusType give the same
    /// number only while this member order stays unchanged.
    /// </summary>
    public enum EDocumentStatus
    {
        NoStatus,
        Provisional,
        Pending,
        Putaway,
        Picking,
        Ready,
        Loading,
        Despatched,
        Delivered,
        ExtensionProcess,
        Deleted,
        Unloading,
        InStock,
        Allocated,
        NotFound,
        OnHold,
        Completed,
        BackOrder,
        NotSent,
        AssemblyProcess,
        OnScanner,
        RequiresAttributes,
        BondedInStock,
        BondedOnHold,
        Cancelled,
        PartiallyDespatched,
        Cached,
        BulkProcessed
    }

    public enum EExternalAccountType
    {
        Merchant,
        Carrier,
        Warehouse
    }

    public enum EExternalAccounts
    {
        Shopify,
        LinnworksNetOpenOrders,
        Magento,
        Netsuite,
        Palletways,
        RoyalMailClickAndDrop,
        UPN,
        Parcelhub,
        MSystemWms
    }

    /// <summary>
    /// EnumExtentions.ToDisplayName has an entry for each of these ten members, so a new member
    /// needs an entry there too or its lookup throws KeyNotFoundException.
    /// </summary>
    public enum EPackageType
    {
        Letter,
        LargeLetter,
        Packet,
        Parcel,
        FullPallet,
        HalfPallet,
        QuarterPallet,
        NonStackableFullPallet,
        NonStackableHalfPallet,
        NonStackableQuarterPallet
    }

    /// <summary>
    /// Implicit values run 0 to 9, one below the integers ToIntProductType stores. For example,
    /// Carton is 3 here but is stored as 4.
    /// </summary>
    public enum EProductType
    {
        Container,
        Inner,
        Single,
        Carton,
        Pale,
        Roll,
        Cage,
        Pallet,
        Virtual,
        Unknown
    }

    public enum EShipmentAddonType
    {
        TailLift,
        Handball,
        BookingIn,
        Insurance
    }
    public enum EShipmentMessageType
    {
        StatusUpdate,
        Warning,
        Error,
        Other
    }
    public enum EShipmentStatus
    {
        Pending,
        Unprocessed,
        Processing,
        Confirmed,
        Rejected,
        Deleted,
        Cancelled,
        Draft,
        Error
    }

    public enum EShipmentType
    {
        Delivery,
        Collection,
        ThirdParty
    }
}
