/*
 * Holds a warehouse document's id, owning company, type, status, two reference strings, audit data
 * and its product lines. The line list starts empty rather than null, so lines can be added at
 * once.
 */
using System;
using System.Collections.Generic;

namespace GardaRen.ApiModels.Wms
{
    /// <summary>
    /// A warehouse document (receipt, dispatch, ...) with its product lines.
    /// </summary>
    public class Document
    {
        public Guid Id { get; set; }

        public Guid CompanyId { get; set; }

        public EDocumentType Type { get; set; }

        public EDocumentStatus Status { get; set; }

        public string Ref1 { get; set; }

        public string Ref2 { get; set; }

        public Auditing Auditing { get; set; }

        public List<DocumentProductLine> ProductLines { get; set; } = new List<DocumentProductLine>();
    }
}
