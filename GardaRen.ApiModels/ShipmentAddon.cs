/*
 * Pairs an addon type with its ShipmentAddonInfo entries, held in a list that starts empty.
 */
using System;
using System.Collections.Generic;

namespace GardaRen.ApiModels
{
    public class ShipmentAddon
    {
        public EShipmentAddonType Type { get; set; }

        public List<ShipmentAddonInfo> Info { get; set; } = new List<ShipmentAddonInfo>();
    }
}
