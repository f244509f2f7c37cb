/*
 * SQLite row that flattens a catalogue item into one record keyed by the inherited Id. It holds
 * visibility, type, parent and data store ids, an optional final price, title, subtitle, body and
 * characteristics text, two image URIs and an Amount.
 */
using System;

namespace FenroRio.Models.Database
{
    public class DataItemDB : EntityBaseDB
    {
        public string Referency { get; set; }

        public bool Visible { get; set; }

        public string Type { get; set; }

        public string ParentId { get; set; }

        public string DataStoreId { get; set; }

        public decimal? FinalPrice { get; set; }

        public string Title { get; set; }

        public string SubTitle { get; set; }

        public string Body { get; set; }

        public string Characteristics { get; set; }

        public string SquareImageUri { get; set; }

        public string WideImageUri { get; set; }

        public int Amount { get; set; }
    }
}
