using System;

namespace FenroRio.Models
{
     public class Video
    {
        /// <summary>
        /// videourl is used as the video id in both the thumbnail and embed addresses. rel=0 is
        /// appended to the embed address.
        /// </summary>
        public Video(string title, string videourl,string key)
        {
            Title = title;
            Thumbnail = new Uri($"http://img.youtube.com/vi/{videourl}/maxresdefault.jpg").ToString();
            VideoUrl = $"https://www.youtube.com/embed/" + videourl + "?rel=0";
            VideoId = videourl;
            Key = key;
        }
        /// <summary>
        /// The title of the video.
        /// </summary>
        public string Title { get; set; }

        /// <summary>
        /// The thumbnail URL of the video.
        /// </summary>
        public string Thumbnail { get; set; }

        /// <summary>
        /// The embed URL of the video. 
        /// </summary>
        public string VideoUrl { get; set; }

        public string VideoId { get; set; }

        public string Key { get; set; }
    }
}
