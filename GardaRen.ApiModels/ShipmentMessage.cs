/*
 * One typed, timestamped text note kept in a shipment's Messages list.
 */
using System;

namespace GardaRen.ApiModels
{
    public class ShipmentMessage
    {
        public EShipmentMessageType Type { get; set; }
        public DateTime Timestamp { get; set; }
        public string Info { get; set; }
    }
}
