/*
 * Reports the outcome of allocating stock to a document: a fully-allocated flag, text messages, an
 * error flag with its message, and one result per product line.
 */
using System;
using System.Collections.Generic;

namespace GardaRen.ApiModels.Wms
{
    public class DocumentAllocationResult
    {
        public Document Document { get; set; }

        public Boolean FullyAllocated { get; set; }

        /// <summary>
        /// This list and AllocationResults both start empty, so callers can add to them straight
        /// away.
        /// </summary>
        public List<string> AllocationMessages { get; set; } = new List<string>();

        public Boolean AllocationError { get; set; }
        public string AllocationErrorMessage { get; set; }

        public List<DocumentAllocationResultItem> AllocationResults { get; set; } = new List<DocumentAllocationResultItem>();
    }
}
