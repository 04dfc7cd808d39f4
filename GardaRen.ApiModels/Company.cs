using System;

namespace GardaRen.ApiModels
{
    /// <summary>
    /// Owner that orders, products and connections are accounted to.
    /// </summary>
    public class Company
    {
        public Guid Id { get; set; }            // GardaRen internal ID
        public string Name { get; set; }        // Dual use name field, this field should uniquely identify a company and also be displayable
        public string WmsId { get; set; }       // Optional field holding the alternate wms internal Id
        public string WmsDataPath { get; set; } // Optional field defining the basic wms data folder
        public Auditing Auditing { get; set; }  // Auditing data
    }
}
