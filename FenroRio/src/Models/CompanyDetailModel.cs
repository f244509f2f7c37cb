/*
 * Plain holder of a company's display details: name, location, phone, city, description, contact,
 * a square image URI and its media data.
 */
using FenroRio.Core.Data.DataModels;

namespace FenroRio.Models
{
    public class CompanyDetailModel
    {
        public string Id { get; set; }

        public string Name { get; set; }

        public string Location { get; set; }

        public string Phone { get; set; }

        public string Description { get; set; }

        public string Contact { get; set; }

        public string MediaImageDataSquareImageUri { get; set; }

        public string City { get; set; }

        public DataItemMedia Media { get; set; }
    }
}
