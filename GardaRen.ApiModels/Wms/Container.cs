/*
 * A barcoded container at a location, holding a list of stock lines that starts empty.
 */
using System;
using System.Collections.Generic;

namespace GardaRen.ApiModels.Wms
{
    public class Container
    {
        public Guid Id { get; set; }

        /// <summary>
        /// LocationId and the Location object are set separately, and this class does not keep them
        /// matching.
        /// </summary>
        public Guid LocationId { get; set; }

        public string Barcode { get; set; }

        public EDocumentStatus Status { get; set; }

        public Location Location { get; set; }

        public List<ContainerStock> Stock { get; set; } = new List<ContainerStock>();
    }
}
