/*
 * Outcome of allocating one product line: requested, booked and needed counts, plus flags for
 * located containers and entered attributes.
 */
using System;

namespace GardaRen.ApiModels.Wms
{
    public class DocumentAllocationResultItem
    {
        public Guid DocumentProductLineId { get; set; }

        public Boolean Allocated { get; set; }

        /// <summary>
        /// This class enforces no relation between Requested, Booked and Needed.
        /// </summary>
        public Int32 Requested { get; set; }

        public Int32 Booked { get; set; }

        public Int32 Needed { get; set; }

        public Boolean AllStockContainersLocated { get; set; }

        public Boolean AllAttributesEntered { get; set; }
    }
}
