using System;
using System.Net;

namespace Common.Core.Files
{
    /// <summary>
    /// Stores and deletes files on the FTP server named by the ftp-host setting (anonymous).
    /// </summary>
    internal static class FtpFileStorage
    {
        /// <summary>
        /// Makes each directory of the chain, those already there included, then stores the file.
        /// </summary>
        public static void Save(string directoryPath, string filePath, byte[] content)
        {
            var directory = new Uri(directoryPath);
            var path = directory.GetLeftPart(UriPartial.Authority);
            foreach (var segment in directory.AbsolutePath.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries))
            {
                path = $"{path}/{segment}";
                try
                {
                    Send(path, WebRequestMethods.Ftp.MakeDirectory, null);
                }
                catch (WebException)
                {
                    // The directory exists already; a server that cannot be reached fails below.
                }
            }
            Send(filePath, WebRequestMethods.Ftp.UploadFile, content);
        }

        public static void Delete(string filePath)
        {
            Send(filePath, WebRequestMethods.Ftp.DeleteFile, null);
        }

        private static void Send(string url, string method, byte[] content)
        {
            var request = (FtpWebRequest) WebRequest.Create(url);
            request.Method = method;
            if (content != null)
            {
                using (var stream = request.GetRequestStream())
                {
                    stream.Write(content, 0, content.Length);
                }
            }
            using (request.GetResponse())
            {
            }
        }
    }
}
