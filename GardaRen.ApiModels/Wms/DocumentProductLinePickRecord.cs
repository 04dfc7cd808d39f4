/*
 * Logs one pick action, with the same fields as the pack record: document item, item, time and
 * user.
 */
using System;

namespace GardaRen.ApiModels.Wms
{
    public class DocumentProductLinePickRecord
    {
        public Guid Id { get; set; }
        public Guid DocumentItemId { get; set; }
        public DateTime TimeStamp { get; set; }
        public Guid ItemId { get; set; }
        public string UserId { get; set; }
    }
}
