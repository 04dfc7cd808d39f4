/*
 * Describes connections to external systems. ExternalAccountSystem maps each EExternalAccounts
 * value to a display name and to an ExternalAccountLayout. ExternalAccount stores the connection
 * values for one company. The layout says which of those fields a given system uses and how to
 * label each one. Every layout starts from the constructor defaults, with all fields off and
 * generic labels, and each dictionary entry turns on and renames only what that system needs.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace GardaRen.ApiModels
{
    public static class ExternalAccountSystem
    {
        /// <summary>
        /// Builds a new dictionary on every read, so a caller that edits the result changes only
        /// its own copy.
        /// </summary>
        public static Dictionary<EExternalAccounts, string> DisplayNames
        {
            get
            {
                return new Dictionary<EExternalAccounts, string>
                {
                    { EExternalAccounts.Shopify, "Shopify" },
                    { EExternalAccounts.LinnworksNetOpenOrders, "Linnworks - Open Orders" },
                    { EExternalAccounts.Magento, "Magento" },
                    { EExternalAccounts.Netsuite, "Netsuite" },
                    { EExternalAccounts.Palletways, "Palletways" },
                    { EExternalAccounts.RoyalMailClickAndDrop, "Royal Mail - Click & Drop" },
                    { EExternalAccounts.UPN, "UPN" },
                    { EExternalAccounts.Parcelhub, "Parcelhub" },
                    { EExternalAccounts.MSystemWms, "M-System WMS" },
                };
            }
        }
        public static string ToDisplayName(this EExternalAccounts externalAccount)
        {
            // Uses the indexer, so a value missing from DisplayNames throws KeyNotFoundException.
            return DisplayNames[externalAccount];
        }
        public static EExternalAccounts FromDisplayName(string externalAccount)
        {
            // Matches exactly and case-sensitively. For example, "Royal Mail - Click & Drop" gives
            // RoyalMailClickAndDrop, while an unknown label or null gives
            // default(EExternalAccounts).
            return DisplayNames.FirstOrDefault(s => s.Value == externalAccount).Key;
        }

        /// <summary>
        /// Object initializers build on the constructor defaults, so any label not set keeps its
        /// generic text. For example, Palletways shows Url as "Url", UserId as "Api Key" and
        /// Additional1 as "Account Number", with Secret off. Netsuite and Parcelhub appear in
        /// DisplayNames but have no entry here, so indexing with either throws
        /// KeyNotFoundException.
        /// </summary>
        public static Dictionary<EExternalAccounts, ExternalAccountLayout> AccountLayouts
        {
            get
            {
                return new Dictionary<EExternalAccounts, ExternalAccountLayout>
                {
                     { EExternalAccounts.Palletways, new ExternalAccountLayout { UseUrl = true, UseUserId = true, UserIdName = "Api Key",
                         UseAdditional1 = true, Additional1Name = "Account Number"} },
                    { EExternalAccounts.RoyalMailClickAndDrop, new ExternalAccountLayout { UseUserId = true, UserIdName = "Access Token"} },
                    { EExternalAccounts.UPN, new ExternalAccountLayout {UseUserId = true, UseSecret = true, SecretName = "Password",
                        UseAdditional1 = true, Additional1Name = "Customer Id", UseAdditional2 = true, Additional2Name = "Depot Number"} },
                    { EExternalAccounts.Shopify, new ExternalAccountLayout {UseUserId = true, UserIdName = "API Key", UseSecret = true,
                        UseUrl = true, UrlName = "Store Url", UseAdditional1 = true, Additional1Name = "Location Id",
                        UseAdditional2 = true, Additional2Name = "Allow Stock Adjustment (true/false)"} },
                    { EExternalAccounts.LinnworksNetOpenOrders, new ExternalAccountLayout {
                        UseUrl = true, UrlName = "API Url", UseSecret = true, SecretName = "Authorization Token",
                        Additional1Name = "Order Search Parameters. Format: FULFILLMENTCENTER=xxx,SEARCHFOLDER=xxx", UseAdditional1 = true,
                        Additional2Name = "Virtual Printer Config. Format: LABEL=xxx,A4=xxx,PRINTONFULFILL=[INVOICE | LABEL | BOTH | NONE]", UseAdditional2 = true } },
                    { EExternalAccounts.Magento, new ExternalAccountLayout {
                        UseUrl = true, UseUserId = true, UseSecret = true, SecretName = "Password",
                        UseAdditional1 = true, Additional1Name = "Processing Status"} },
                    { EExternalAccounts.MSystemWms, new ExternalAccountLayout {
                        UseUrl = true, UseUserId = true, UseSecret = true,
                        UseAdditional1 = true, Additional1Name = "Warehouse Id"} }
                };
            }
        }
    }
    public class ExternalAccount
    {
        public Guid Id { get; set; }            // Internal Id for this connection
        public Guid CompanyId { get; set; }     // The company we're associating the connection to
        /// <summary>
        /// Stored as a string rather than as EExternalAccounts, and nothing here checks that it
        /// names a real member.
        /// </summary>
        public string ExternalSystemCode { get; set; }      // The code representing the external system defined in @EExternalAccounts
        public string Url { get; set; }         // What's the URL for the endpoint we're trying to connect to
        public string DisplayName { get; set; } // Code representing the account (used in display only)
        public string UserId { get; set; }      // User ID to connect with
        public string Secret { get; set; }      // The password or secret to use
        /// <summary>
        /// The meaning of Additional1 to Additional3 depends on the system's layout, for example
        /// "Location Id" for Shopify and "Warehouse Id" for M-System WMS.
        /// </summary>
        public string Additional1 { get; set; } // Additional connection parameter
        public string Additional2 { get; set; } // Additional connection parameter
        public string Additional3 { get; set; } // Additional connection parameter
    }

    /// <summary>
    /// Each Use flag says whether the matching ExternalAccount field applies to a system, and each
    /// Name holds the label for that field.
    /// </summary>
    public class ExternalAccountLayout
    {
        public bool UseUrl { get; set; }
        public string UrlName { get; set; }
        public bool UseUserId { get; set; }
        public string UserIdName { get; set; }
        public bool UseSecret { get; set; }
        public string SecretName { get; set; }
        public bool UseAdditional1 { get; set; }
        public string Additional1Name { get; set; }
        public bool UseAdditional2 { get; set; }
        public string Additional2Name { get; set; }
        public bool UseAdditional3 { get; set; }
        public string Additional3Name { get; set; }
        public bool ExternalLogin { get; set; }
        public string ExternalLoginUrl { get; set; }

        /// <summary>
        /// Turns every field off and gives it a generic label, so a layout entry sets only what
        /// differs; ExternalLoginUrl stays null.
        /// </summary>
        public ExternalAccountLayout()
        {
            UseUrl = false;
            UrlName = "Url";
            UseUserId = false;
            UserIdName = "User Name";
            UseSecret = false;
            SecretName = "Password";
            UseAdditional1 = false;
            Additional1Name = "Additional 1";
            UseAdditional2 = false;
            Additional2Name = "Additional 2";
            UseAdditional3 = false;
            Additional3Name = "Additional 3";
            ExternalLogin = false;
        }
    }
}
