/*
 * Per-company switches for always splitting packs and recording serial numbers on dispatch, linked
 * through CompanyId.
 */
using System;

namespace GardaRen.ApiModels.Wws
{
    public class CompanyData
    {
        public Guid Id { get; set; }

        public Guid CompanyId { get; set; }

        public bool AlwaysSplitPacks { get; set; }

        public bool SerialNumbersOnDispatch { get; set; }
    }
}
