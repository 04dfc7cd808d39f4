/*
 * Maps EPackageType and EDocumentStatus values to readable labels, and document status labels back
 * to values. Each lookup builds a new dictionary on every call, so calls share no state. The
 * forward lookups index the dictionary directly, while the reverse lookup scans the labels one by
 * one.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace GardaRen.ApiModels
{
    public static class EnumExtentions
    {
        public static string ToDisplayName(this EPackageType packageType)
        {
            // For example, EPackageType.NonStackableHalfPallet returns "Non-Stackable Half
            // Pallet". A value with no entry throws KeyNotFoundException at the indexer below.
            var enumDisplayNameMapping = new Dictionary<EPackageType, string> {
                { EPackageType.Letter, "Letter" },
                { EPackageType.LargeLetter, "Large Letter" },
                { EPackageType.Packet, "Packet" },
                { EPackageType.Parcel, "Parcel" },
                { EPackageType.FullPallet , "Full Pallet" },
                { EPackageType.HalfPallet, "Half Pallet" },
                { EPackageType.QuarterPallet, "Quarter Pallet" },
                { EPackageType.NonStackableFullPallet, "Non-Stackable Full Pallet" },
                { EPackageType.NonStackableHalfPallet, "Non-Stackable Half Pallet" },
                { EPackageType.NonStackableQuarterPallet, "Non-Stackable Quarter Pallet" },
            };
            return enumDisplayNameMapping[packageType];
        }
        /// <summary>
        /// Returns a fresh dictionary on each read, so a caller that edits it changes only its own
        /// copy.
        /// </summary>
        private static Dictionary<EDocumentStatus, string> DocumentStatusDisplayNames
        {
            get
            {
                // This must contain an entry for every EDocumentStatus member or things will break down the line
                return new Dictionary<EDocumentStatus, string> {
                    { EDocumentStatus.NoStatus, "No Status" },
                    { EDocumentStatus.Provisional, "Provisional" },
                    { EDocumentStatus.Pending, "Pending" },
                    { EDocumentStatus.Putaway, "Putaway" },
                    { EDocumentStatus.Picking, "Picking" },
                    { EDocumentStatus.Ready, "Ready" },
                    { EDocumentStatus.Loading, "Loading" },
                    { EDocumentStatus.Despatched, "Despatched" },
                    { EDocumentStatus.Delivered , "Delivered" },
                    { EDocumentStatus.ExtensionProcess, "Extension Process" },
                    { EDocumentStatus.Deleted, "Deleted" },
                    { EDocumentStatus.Unloading, "Unloading" },
                    { EDocumentStatus.InStock, "In Stock" },
                    { EDocumentStatus.Allocated, "Allocated" },
                    { EDocumentStatus.NotFound, "Not Found" },
                    { EDocumentStatus.OnHold, "On Hold" },
                    { EDocumentStatus.Completed, "Completed" },
                    { EDocumentStatus.BackOrder, "Back Order" },
                    { EDocumentStatus.NotSent, "Not Sent" },
                    { EDocumentStatus.AssemblyProcess, "Assembly Process" },
                    { EDocumentStatus.OnScanner, "On Scanner" },
                    { EDocumentStatus.RequiresAttributes, "Requires Attributes" },
                    { EDocumentStatus.BondedInStock, "Bonded In Stock" },
                    { EDocumentStatus.BondedOnHold, "Bonded On Hold" },
                    { EDocumentStatus.PartiallyDespatched, "Partially Dispatched" },
                };
            }
        }
        public static string ToDisplayName(this EDocumentStatus docStatus)
        {
            // Uses the indexer, so a status with no entry throws KeyNotFoundException rather than
            // returning null.
            return DocumentStatusDisplayNames[docStatus];
        }
        public static EDocumentStatus FromDisplayName(string docStatus)
        {
            // Matches exactly and case-sensitively. An unknown label, or null, gives the default
            // pair, whose Key is default(EDocumentStatus). PartiallyDespatched maps to "Partially
            // Dispatched", so the text "Partially Despatched" finds no match.
            return DocumentStatusDisplayNames.FirstOrDefault(s => s.Value == docStatus).Key;            
        }
         
    }
}
