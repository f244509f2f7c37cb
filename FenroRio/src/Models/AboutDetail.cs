/*
 * Plain data holder pairing left, right and centre titles and descriptions with an image, site,
 * phone, Whatsapp and location fields, and an Action<object> callback a view can invoke.
 */
using System;

namespace FenroRio.Models
{
    public class AboutDetail
    {
        public string LeftTitle { get; set; }

        public string LeftDescription { get; set; }

        public string RightTitle { get; set; }

        public string RightDescription { get; set; }

        public string CenterTitle { get; set; }

        public string CenterDescription { get; set; }

        public string Image { get; set; }

        public string Site { get; set; }

        public string Phone { get; set; }

        public string Whatsapp { get; set; }

        public string Location { get; set; }

        public Action<object> Action { get; set; }
    }
}
