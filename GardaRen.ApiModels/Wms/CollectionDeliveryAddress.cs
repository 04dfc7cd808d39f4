/*
 * Gives an address a display name and its own id, linked to a company through CompanyId.
 */
using System;

namespace GardaRen.ApiModels.Wms
{
    public class CollectionDeliveryAddress
    {
        public Guid Id { get; set; }

        public String DisplayName { get; set; }

        public Guid CompanyId { get; set; }

        public Address Address { get; set; }
    }
}
