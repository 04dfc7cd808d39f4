namespace GardaRen.ApiModels.Wms
{
    /// <summary>
    /// Duplicates GardaRen.ApiModels.ECallbackEvents; code that imports both namespaces must
    /// qualify the name.
    /// </summary>
    public enum ECallbackEvents
    {
        TrackingRecieved,
        OrderStatusChanged,
        OrderUpdated
    }


    public enum ECapabilities
    {
        InnerItemsHandled,
        useWarehouseProductPacks
    }

    /// <summary>
    /// Member order differs from the ToDisplayName mapping; the display lookup goes by key, so
    /// order does not matter there.
    /// </summary>
    public enum ECarrier
    {
        RoyalMailClickAndDrop,
        Palletways,
        UPN,
    }

    /// <summary>
    /// Same members as GardaRen.ApiModels.EDataType but a separate type, so the two do not convert
    /// to each other implicitly.
    /// </summary>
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

    public enum EDocumentPrint
    {
        Allocation,
        DispatchNote,
        BulkAllocation
    }
    
}
