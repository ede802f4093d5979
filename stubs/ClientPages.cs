// Stand-in for the site's client, a renderer that is not rebuilt here: it answers the pages that
// the image generators photograph with the elements they wait for and capture, showing the ids of
// the path.
using System;
using System.Net;
using System.Text;
using System.Threading;

namespace Common.Stubs
{
    public sealed class ClientPages : IDisposable
    {
        private const string NotePage = "<div class='seo-note-container'><div class='note-card'>{0}</div></div>";
        private const string GlobalNotePage = "<div class='global-container'><div class='category-container'>{0}</div></div>";
        private const string RankingPage = "<div id='ranking-container'><div class='items-container'>{0}</div></div>";
        private const string FullRankingPage = "<div id='global-container'><div class='element-container'>{0}</div></div>";

        private readonly HttpListener _listener = new HttpListener();

        /// <summary>
        /// Serves the pages under prefix, an address such as "http://127.0.0.1:8082/".
        /// </summary>
        public ClientPages(string prefix)
        {
            _listener.Prefixes.Add(prefix);
            _listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        private void Serve()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = _listener.GetContext();
                }
                catch (HttpListenerException)
                {
                    return;
                }
                catch (ObjectDisposedException)
                {
                    return;
                }
                var body = GetBody(context.Request.Url.AbsolutePath.Trim('/').Split('/'));
                context.Response.StatusCode = body == null ? 404 : 200;
                context.Response.ContentType = "text/html; charset=utf-8";
                var bytes = Encoding.UTF8.GetBytes($"<!DOCTYPE html><html><body style='background:#fff'>{body}</body></html>");
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }
        }

        private static string GetBody(string[] path)
        {
            var ids = WebUtility.HtmlEncode(string.Join(" ", path, 1, path.Length - 1));
            switch (path[0])
            {
                case "seo.movie.note":
                case "seo.episode.note":
                    return string.Format(NotePage, ids);
                case "seo.post.movie.global.note":
                case "seo.post.episode.global.note":
                    return string.Format(GlobalNotePage, ids);
                case "seo.user.ranking":
                    return string.Format(path[path.Length - 1] == "full" ? FullRankingPage : RankingPage, ids);
                default:
                    return null;
            }
        }

        public void Dispose()
        {
            _listener.Close();
        }
    }
}
