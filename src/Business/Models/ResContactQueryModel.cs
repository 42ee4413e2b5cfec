/*
 * Contact listing input: label and reference filters, a sort name with a '-' prefix for
 * descending, a 1-based page number, the page size and the viewing owner.
 */
using System;

namespace GALREVAN.BaseService.Business.Models
{
    public class ResContactQueryModel
    {
        public string Label { get; set; }
        public string Ref { get; set; }
        public string Sort { get; set; }
        public int PageSize { get; set; }
        public int CurrentPage { get; set; }
        public Guid OwnerId { get; set; }
    }
}
