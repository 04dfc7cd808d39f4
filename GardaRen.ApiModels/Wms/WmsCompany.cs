/*
 * A company with its address, two flags, audit details and a CompanyData settings record from the
 * Wws namespace.
 */
using GardaRen.ApiModels.Wws;
using System;

namespace GardaRen.ApiModels.Wms
{
    public class WmsCompany
    {
        public Guid Id { get; set; }

        public String Name { get; set; }

        public Address Address { get; set; }

        public Boolean HasProduct { get; set; }

        public Boolean DeliveryPoint { get; set; }

        public CompanyData CompanyData { get; set; }

        public Auditing Auditing { get; set; }
    }
}
