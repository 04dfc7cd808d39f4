using System;

namespace GardaRen.ApiModels.Wms
{
    /// <summary>
    /// A document as it was when its status changed.
    /// </summary>
    public class DocumentItemHistory
    {
        public Guid DocumentId { get; set; }
        public EDocumentStatus Status { get; set; }
        public DateTime Timestamp { get; set; }
        public Document Document { get; set; }
    }
}
