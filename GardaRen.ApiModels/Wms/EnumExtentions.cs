/*
 * Converts WMS enums to display strings and to and from stored integers, using hand-written tables
 * rather than the enums' own numeric values. ECarrier, EWarehouseSystem and EPackageType go
 * through a Dictionary indexer that is built on each call and throws KeyNotFoundException for a
 * value with no entry. EProductType uses a static dictionary, and document, location, status and
 * item types use properties that build a fresh list on every get; both are scanned with LINQ,
 * which throws InvalidOperationException when nothing matches. Each type's to-int and from-int
 * methods read the same table, so an enum value converted to its integer and back comes back
 * unchanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace GardaRen.ApiModels.Wms
{
    public static class EnumExtentions
    {
        /// <summary>
        /// Covers all three ECarrier members; for example, RoyalMailClickAndDrop gives "Royal Mail
        /// - Click &amp; Drop". A value outside them, such as a cast integer, throws
        /// KeyNotFoundException at the indexer.
        /// </summary>
        public static string ToDisplayName(this ECarrier carrier)
        {
            var mapping =  new Dictionary<ECarrier, string> {
                    { ECarrier.Palletways, "Palletways" },
                    { ECarrier.RoyalMailClickAndDrop, "Royal Mail - Click & Drop" },
                    { ECarrier.UPN, "UPN" }
            };

            return mapping[carrier];

        }

        /// <summary>
        /// Only QuartermasterWms has an entry, so any other EWarehouseSystem value throws
        /// KeyNotFoundException. A new warehouse system needs an entry here before its name can be
        /// shown.
        /// </summary>
        public static string ToDisplayName(this EWarehouseSystem warehouseSystem)
        {
            var mapping = new Dictionary<EWarehouseSystem, string> {
                    { EWarehouseSystem.QuartermasterWms, "Quartermaster Wms" },
                   
            };

            return mapping[warehouseSystem];

        }

        /// <summary>
        /// Covers all ten EPackageType members, mostly by adding spaces and hyphens; for example,
        /// NonStackableHalfPallet gives "Non-Stackable Half Pallet". The dictionary is rebuilt on
        /// every call.
        /// </summary>
        public static string ToDisplayName(this EPackageType packageType)
        {
            var mapping = new Dictionary<EPackageType, string> {
                    { EPackageType.Letter, "Letter" },
                    { EPackageType.LargeLetter, "Large Letter" },
                    { EPackageType.Packet, "Packet" },
                    { EPackageType.Parcel, "Parcel" },
                    { EPackageType.FullPallet, "Full Pallet" },
                    { EPackageType.HalfPallet, "Half Pallet" },
                    { EPackageType.QuarterPallet, "Quarter Pallet" },
                    { EPackageType.NonStackableFullPallet, "Non-Stackable Full Pallet" },
                    { EPackageType.NonStackableHalfPallet, "Non-Stackable Half Pallet" },
                    { EPackageType.NonStackableQuarterPallet, "Non-Stackable Quarter Pallet" },
            };

            return mapping[packageType];

        }

        /// <summary>
        /// Static and built once. The keys run 0 to 10, and both 0 and 3 map to Single. Every other
        /// member's key is its implicit enum value plus one: Container 0 becomes 1, and Unknown 9
        /// becomes 10.
        /// </summary>
        private static Dictionary<int, EProductType> ProductTypes = new Dictionary<int, EProductType>()
        {
            {0, EProductType.Single},
            {1, EProductType.Container},
            {2, EProductType.Inner},
            {3, EProductType.Single},
            {4, EProductType.Carton},
            {5, EProductType.Pale},
            {6, EProductType.Roll},
            {7, EProductType.Cage},
            {8, EProductType.Pallet},
            {9, EProductType.Virtual},
            {10, EProductType.Unknown},
        };

        /// <summary>
        /// Last returns the last key in insertion order whose value matches, so Single becomes 3,
        /// not 0. Throws InvalidOperationException if no entry matches.
        /// </summary>
        public static int ToIntProductType(this EProductType input)
        {
            return ProductTypes.Last(f => f.Value == input).Key;
        }

        /// <summary>
        /// Scans for the key instead of using the indexer, so an unknown integer such as 11 or -1
        /// throws InvalidOperationException rather than KeyNotFoundException. For example, 4 gives
        /// Carton, and both 0 and 3 give Single.
        /// </summary>
        public static EProductType ToEProductType(this int input)
        {
            return ProductTypes.First(f => f.Key == input).Value;
        }

        /// <summary>
        /// Sixteen entries numbered 1 to 16. The getter allocates a new list and sixteen objects on
        /// every access, so each lookup below pays that cost per call. Because First returns the
        /// earliest match, each DatabaseIntValue and each EnumValue must appear only once.
        /// </summary>
        private static List<EDBTypeInfo<EDocumentType>> EDocumentTypeInfoList
        {
            get
            {
                return new List<EDBTypeInfo<EDocumentType>>
                {
                    new EDBTypeInfo<EDocumentType>{DatabaseIntValue = 1, DisplayName="Goods Receipt", EnumValue = EDocumentType.GoodsReceipt},
                    new EDBTypeInfo<EDocumentType>{DatabaseIntValue = 2, DisplayName="Goods Dispatch", EnumValue = EDocumentType.GoodsDispatch},
                    new EDBTypeInfo<EDocumentType>{DatabaseIntValue = 3, DisplayName="Warehouse Movement", EnumValue = EDocumentType.WarehouseMovement},
                    new EDBTypeInfo<EDocumentType>{DatabaseIntValue = 4, DisplayName="Product Assembly", EnumValue = EDocumentType.ProductAssembly},
                    new EDBTypeInfo<EDocumentType>{DatabaseIntValue = 5, DisplayName="De-Allocation", EnumValue = EDocumentType.DeAllocation},
                    new EDBTypeInfo<EDocumentType>{DatabaseIntValue = 6, DisplayName="Customer Return", EnumValue = EDocumentType.CustomerReturn},
                    new EDBTypeInfo<EDocumentType>{DatabaseIntValue = 7, DisplayName="Product Split", EnumValue = EDocumentType.ProductSplit},
                    new EDBTypeInfo<EDocumentType>{DatabaseIntValue = 8, DisplayName="Fast Stock Check", EnumValue = EDocumentType.FastStockCheck},
                    new EDBTypeInfo<EDocumentType>{DatabaseIntValue = 9, DisplayName="Direct Goods Receipt", EnumValue = EDocumentType.DirectGoodsReceipt},
                    new EDBTypeInfo<EDocumentType>{DatabaseIntValue = 10, DisplayName="Direct Goods Dispatch", EnumValue = EDocumentType.DirectGoodsDispatch},
                    new EDBTypeInfo<EDocumentType>{DatabaseIntValue = 11, DisplayName="Transport Request", EnumValue = EDocumentType.TransportRequest},
                    new EDBTypeInfo<EDocumentType>{DatabaseIntValue = 12, DisplayName="Stock Adjustment", EnumValue = EDocumentType.StockAdjustment},
                    new EDBTypeInfo<EDocumentType>{DatabaseIntValue = 13, DisplayName="Purchase Order", EnumValue = EDocumentType.PurchaseOrder},
                    new EDBTypeInfo<EDocumentType>{DatabaseIntValue = 14, DisplayName="Attribute Capture", EnumValue = EDocumentType.AttributeCapture},
                    new EDBTypeInfo<EDocumentType>{DatabaseIntValue = 15, DisplayName="Bonded Goods Receipt", EnumValue = EDocumentType.BondedGoodsReceipt},
                    new EDBTypeInfo<EDocumentType>{DatabaseIntValue = 16, DisplayName="Bonded Goods Release", EnumValue = EDocumentType.BondedGoodsRelease},
                };
            }
        }

        /// <summary>
        /// Returns the stored integer; for example, PurchaseOrder gives 13. A value absent from the
        /// table throws InvalidOperationException.
        /// </summary>
        public static int ToIntDocumentType(this EDocumentType input)
        {
            return EDocumentTypeInfoList.First(f => f.EnumValue == input).DatabaseIntValue;
        }

        public static string ToDisplayName(this EDocumentType input)
        {
            return EDocumentTypeInfoList.First(f => f.EnumValue == input).DisplayName;
        }

        /// <summary>
        /// Reverse lookup by stored integer: 9 gives DirectGoodsReceipt. Zero, negatives and
        /// anything above 16 throw InvalidOperationException, so an unset integer column does not
        /// quietly map to a type.
        /// </summary>
        public static EDocumentType ToEDocumentType(this int input)
        {
            return EDocumentTypeInfoList.First(f => f.DatabaseIntValue == input).EnumValue;
        }

        /// <summary>
        /// Seven location levels stored as 1 to 7, rebuilt on each access like the document type
        /// table.
        /// </summary>
        private static List<EDBTypeInfo<ELocationType>> ELocationTypeInfoList
        {
            get
            {
                return new List<EDBTypeInfo<ELocationType>>
                {
                    new EDBTypeInfo<ELocationType>{DatabaseIntValue = 1, DisplayName="Site", EnumValue = ELocationType.Site},
                    new EDBTypeInfo<ELocationType>{DatabaseIntValue = 2, DisplayName="Yard", EnumValue = ELocationType.Yard},
                    new EDBTypeInfo<ELocationType>{DatabaseIntValue = 3, DisplayName="Warehouse", EnumValue = ELocationType.Warehouse},
                    new EDBTypeInfo<ELocationType>{DatabaseIntValue = 4, DisplayName="Zone", EnumValue = ELocationType.Zone},
                    new EDBTypeInfo<ELocationType>{DatabaseIntValue = 5, DisplayName="Aisle", EnumValue = ELocationType.Aisle},
                    new EDBTypeInfo<ELocationType>{DatabaseIntValue = 6, DisplayName="Bay", EnumValue = ELocationType.Bay},
                    new EDBTypeInfo<ELocationType>{DatabaseIntValue = 7, DisplayName="Location", EnumValue = ELocationType.Location},
                };
            }
        }

        /// <summary>
        /// Returns the stored integer; for example, Aisle gives 5. A value not in the table throws
        /// InvalidOperationException.
        /// </summary>
        public static int ToIntLocationType(this ELocationType input)
        {
            return ELocationTypeInfoList.First(f => f.EnumValue == input).DatabaseIntValue;
        }

        public static string ToDisplayName(this ELocationType input)
        {
            return ELocationTypeInfoList.First(f => f.EnumValue == input).DisplayName;
        }

        /// <summary>
        /// Integers outside 1 to 7 throw InvalidOperationException; 7 gives Location.
        /// </summary>
        public static ELocationType ToELocationType(this int input)
        {
            return ELocationTypeInfoList.First(f => f.DatabaseIntValue == input).EnumValue;
        }

        /// <summary>
        /// Public, unlike the other tables, so callers can read every status with its flag. Each
        /// get returns a new list of new objects, so a caller that edits the result does not change
        /// later lookups. The 28 entries cover every EDocumentStatus member with values 0 to 27.
        /// </summary>
        public static List<EDocumentStatusInfo> EDocumentStatusInfoList
        {
            get
            {
                return new List<EDocumentStatusInfo>
                {
                    new EDocumentStatusInfo{DatabaseIntValue = 0, DisplayName="No Status", EnumValue = EDocumentStatus.NoStatus, AuthToChange = false},
                    new EDocumentStatusInfo{DatabaseIntValue = 1, DisplayName="Provisional", EnumValue = EDocumentStatus.Provisional, AuthToChange = false},
                    new EDocumentStatusInfo{DatabaseIntValue = 2, DisplayName="Pending", EnumValue = EDocumentStatus.Pending, AuthToChange = false},
                    new EDocumentStatusInfo{DatabaseIntValue = 3, DisplayName="Putaway", EnumValue = EDocumentStatus.Putaway, AuthToChange = false},
                    new EDocumentStatusInfo{DatabaseIntValue = 4, DisplayName="Picking", EnumValue = EDocumentStatus.Picking, AuthToChange = false},
                    new EDocumentStatusInfo{DatabaseIntValue = 5, DisplayName="Ready", EnumValue = EDocumentStatus.Ready, AuthToChange = false},
                    new EDocumentStatusInfo{DatabaseIntValue = 6, DisplayName="Loading", EnumValue = EDocumentStatus.Loading, AuthToChange = false},
                    new EDocumentStatusInfo{DatabaseIntValue = 7, DisplayName="Dispatched", EnumValue = EDocumentStatus.Despatched, AuthToChange = false},
                    new EDocumentStatusInfo{DatabaseIntValue = 8, DisplayName="Delivered", EnumValue = EDocumentStatus.Delivered, AuthToChange = false},
                    new EDocumentStatusInfo{DatabaseIntValue = 9, DisplayName="Extension Process", EnumValue = EDocumentStatus.ExtensionProcess, AuthToChange = false},
                    new EDocumentStatusInfo{DatabaseIntValue = 10, DisplayName="Deleted", EnumValue = EDocumentStatus.Deleted, AuthToChange = true},
                    new EDocumentStatusInfo{DatabaseIntValue = 11, DisplayName="Unloading", EnumValue = EDocumentStatus.Unloading, AuthToChange = false},
                    new EDocumentStatusInfo{DatabaseIntValue = 12, DisplayName="In Stock", EnumValue = EDocumentStatus.InStock, AuthToChange = true},
                    new EDocumentStatusInfo{DatabaseIntValue = 13, DisplayName="Allocated", EnumValue = EDocumentStatus.Allocated, AuthToChange = false},
                    new EDocumentStatusInfo{DatabaseIntValue = 14, DisplayName="Not Found", EnumValue = EDocumentStatus.NotFound, AuthToChange = false},
                    new EDocumentStatusInfo{DatabaseIntValue = 15, DisplayName="On Hold", EnumValue = EDocumentStatus.OnHold, AuthToChange = false},
                    new EDocumentStatusInfo{DatabaseIntValue = 16, DisplayName="Completed", EnumValue = EDocumentStatus.Completed, AuthToChange = false},
                    new EDocumentStatusInfo{DatabaseIntValue = 17, DisplayName="Back Order", EnumValue = EDocumentStatus.BackOrder, AuthToChange = false},
                    new EDocumentStatusInfo{DatabaseIntValue = 18, DisplayName="Not Sent", EnumValue = EDocumentStatus.NotSent, AuthToChange = false},
                    new EDocumentStatusInfo{DatabaseIntValue = 19, DisplayName="Assembly Process", EnumValue = EDocumentStatus.AssemblyProcess, AuthToChange = false},
                    new EDocumentStatusInfo{DatabaseIntValue = 20, DisplayName="On Scanner", EnumValue = EDocumentStatus.OnScanner, AuthToChange = false},
                    new EDocumentStatusInfo{DatabaseIntValue = 21, DisplayName="Requires Attributes", EnumValue = EDocumentStatus.RequiresAttributes, AuthToChange = false},
                    new EDocumentStatusInfo{DatabaseIntValue = 22, DisplayName="Bonded In Stock", EnumValue = EDocumentStatus.BondedInStock, AuthToChange = true},
                    new EDocumentStatusInfo{DatabaseIntValue = 23, DisplayName="Bonded On Hold", EnumValue = EDocumentStatus.BondedOnHold, AuthToChange = true},
                    new EDocumentStatusInfo{DatabaseIntValue = 24, DisplayName="Cancelled", EnumValue = EDocumentStatus.Cancelled, AuthToChange = true},
                    new EDocumentStatusInfo{DatabaseIntValue = 25, DisplayName="Partially Dispatched", EnumValue = EDocumentStatus.PartiallyDespatched, AuthToChange = false},
                    new EDocumentStatusInfo{DatabaseIntValue = 26, DisplayName="Cached", EnumValue = EDocumentStatus.Cached, AuthToChange = false},
                    new EDocumentStatusInfo{DatabaseIntValue = 27, DisplayName="Bulk Processed", EnumValue = EDocumentStatus.BulkProcessed, AuthToChange = false},
                };
            }
        }

        /// <summary>
        /// The table numbers follow the member order of EDocumentStatus, so the result currently
        /// equals the plain cast; for example, InStock gives 12.
        /// </summary>
        public static int ToIntStatusType(this EDocumentStatus input)
        {
            return EDocumentStatusInfoList.First(f => f.EnumValue == input).DatabaseIntValue;
        }

        /// <summary>
        /// Display text can differ from the member name: Despatched gives "Dispatched" and
        /// PartiallyDespatched gives "Partially Dispatched".
        /// </summary>
        public static string ToDisplayName(this EDocumentStatus input)
        {
            return EDocumentStatusInfoList.First(f => f.EnumValue == input).DisplayName;
        }

        /// <summary>
        /// Covers 0 to 27, so 0 gives NoStatus instead of failing. 28 or any negative number throws
        /// InvalidOperationException.
        /// </summary>
        public static EDocumentStatus ToEDocumentStatus(this int input)
        {
            return EDocumentStatusInfoList.First(f => f.DatabaseIntValue == input).EnumValue;
        }

        /// <summary>
        /// True only for Deleted, InStock, BondedInStock, BondedOnHold and Cancelled; every other
        /// status returns false.
        /// </summary>
        public static bool AuthToChange(this EDocumentStatus input)
        {
            return EDocumentStatusInfoList.First(f => f.EnumValue == input).AuthToChange;
        }

        /// <summary>
        /// Twelve item types stored as 1 to 12, rebuilt on each access. SingleItem displays as
        /// "Single" and InnerItem as "Inner Item".
        /// </summary>
        private static List<EDBTypeInfo<EItemType>> EItemTypeInfoList
        {
            get
            {
                return new List<EDBTypeInfo<EItemType>>
                {
                    new EDBTypeInfo<EItemType>{DatabaseIntValue = 1, DisplayName="Container", EnumValue = EItemType.Container},
                    new EDBTypeInfo<EItemType>{DatabaseIntValue = 2, DisplayName="Inner Item", EnumValue = EItemType.InnerItem},
                    new EDBTypeInfo<EItemType>{DatabaseIntValue = 3, DisplayName="Single", EnumValue = EItemType.SingleItem},
                    new EDBTypeInfo<EItemType>{DatabaseIntValue = 4, DisplayName="Carton", EnumValue = EItemType.Carton},
                    new EDBTypeInfo<EItemType>{DatabaseIntValue = 5, DisplayName="Drum", EnumValue = EItemType.Drum},
                    new EDBTypeInfo<EItemType>{DatabaseIntValue = 6, DisplayName="Roll", EnumValue = EItemType.Roll},
                    new EDBTypeInfo<EItemType>{DatabaseIntValue = 7, DisplayName="Cage", EnumValue = EItemType.Cage},
                    new EDBTypeInfo<EItemType>{DatabaseIntValue = 8, DisplayName="Pallet", EnumValue = EItemType.Pallet},
                    new EDBTypeInfo<EItemType>{DatabaseIntValue = 9, DisplayName="Virtual", EnumValue = EItemType.Virtual},
                    new EDBTypeInfo<EItemType>{DatabaseIntValue = 10, DisplayName="Crate", EnumValue = EItemType.Crate},
                    new EDBTypeInfo<EItemType>{DatabaseIntValue = 11, DisplayName="Service", EnumValue = EItemType.Service},
                    new EDBTypeInfo<EItemType>{DatabaseIntValue = 12, DisplayName="Bag", EnumValue = EItemType.Bag},
                };
            }
        }

        /// <summary>
        /// This overload of ToIntLocationType is picked because the receiver is an EItemType, and
        /// it returns item numbers, not location numbers. For example, Drum gives 5.
        /// </summary>
        public static int ToIntLocationType(this EItemType input)
        {
            return EItemTypeInfoList.First(f => f.EnumValue == input).DatabaseIntValue;
        }

        public static string ToDisplayName(this EItemType input)
        {
            return EItemTypeInfoList.First(f => f.EnumValue == input).DisplayName;
        }

        /// <summary>
        /// Integers outside 1 to 12 throw InvalidOperationException; 12 gives Bag.
        /// </summary>
        public static EItemType ToEItemType(this int input)
        {
            return EItemTypeInfoList.First(f => f.DatabaseIntValue == input).EnumValue;
        }
    }
}
