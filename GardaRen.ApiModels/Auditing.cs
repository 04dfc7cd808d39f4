/*
 * Records who created, edited and deleted a record and when, plus separate deleted and disabled
 * flags.
 */
using System;

namespace GardaRen.ApiModels
{
    public class Auditing
    {
        public Auditing()
        {
            // Both timestamps take local time when the object is built, so a new instance already
            // reads as created and edited now.
            CreatedTimestamp = DateTime.Now;
            EditedTimestamp = DateTime.Now;
            // Starts at 1 January 2000 rather than null, so a record that was never deleted still
            // has a value here; only the Deleted flag tells the two cases apart.
            DeletedTimestamp = new DateTime(2000, 1, 1);
        }
        public DateTime CreatedTimestamp { get; set; }
        public string CreatedUser { get; set; }
        public DateTime EditedTimestamp { get; set; }
        public string EditedUser { get; set; }
        public DateTime? DeletedTimestamp { get; set; }
        public string DeletedUser { get; set; }
        public bool Deleted { get; set; }
        public bool Disabled { get; set; }
    }
}
