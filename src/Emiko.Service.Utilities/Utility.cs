using System;
using System.Drawing;
using System.IO;
using System.Net;
using System.Text;

namespace Emiko.Service.Utilities
{
    /// <summary>
    /// String and image helpers shared by the services.
    /// </summary>
    public static class Utility
    {
        public static bool IsNullOrEmpty(this string value)
        {
            return string.IsNullOrEmpty(value);
        }

        /// <summary>
        /// Every character outside ASCII becomes its numeric HTML reference, so "é" gives "&#233;".
        /// </summary>
        public static string ReplaceAccentsByIsoCode(this string value)
        {
            var builder = new StringBuilder();
            foreach (var character in value)
            {
                if (character > 127)
                    builder.Append($"&#{(int) character};");
                else
                    builder.Append(character);
            }
            return builder.ToString();
        }

        /// <summary>
        /// Downloads the image at url; Item1 is its height and Item2 its width.
        /// </summary>
        public static Tuple<int, int> GetHeigthWidthImage(this string url)
        {
            using (var client = new WebClient())
            using (var stream = new MemoryStream(client.DownloadData(url)))
            using (var image = Image.FromStream(stream))
            {
                return Tuple.Create(image.Height, image.Width);
            }
        }
    }
}
