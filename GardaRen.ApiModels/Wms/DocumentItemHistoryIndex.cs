/*
 * Marks when a document reached a given status, keyed by document id.
 */
using System;

namespace GardaRen.ApiModels.Wms
{
    public class DocumentItemHistoryIndex
    {
        public Guid DocumentId { get; set; }
        public EDocumentStatus Status { get; set; }
        public DateTime Timestamp { get; set; }
    }
}
