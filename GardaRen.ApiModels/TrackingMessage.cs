/*
 * One tracking event: its own id, when it was raised, a status string and a description.
 */
using System;

namespace GardaRen.ApiModels
{
    public class TrackingMessage
    {
        public Guid Id { get; set; }
        public DateTime Raised { get; set; }
        public string Status { get; set; }
        public string Description { get; set; }
    }
}
