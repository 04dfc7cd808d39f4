/*
 * Records one delivery: when it happened, who signed, where as decimal coordinates, and a copy
 * held as a FileAttachment.
 */
using System;

namespace GardaRen.ApiModels
{
    public class ProofOfDelivery
    {
        public DateTime Delivered { get; set; }

        public string SignatoryName { get; set; }

        public decimal Longitude { get; set; }

        public decimal Lattitude { get; set; }

        public FileAttachment PodCopy { get; set; }
    }
}
