/*
 * Names a saved delivery address for a company, pairing a display name with the full Address.
 */
using System;

namespace GardaRen.ApiModels
{
    public class DeliveryAddress
    {
        public Guid Id { get; set; }
        public string DisplayName { get; set; }
        public Company Company { get; set; }
        public Address Address { get; set; }
    }
}
