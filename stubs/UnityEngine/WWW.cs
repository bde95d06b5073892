// Stand-in for the Unity engine: WWW and WWWForm, over real HTTP (System.Net.Http); a coroutine yielding a WWW waits until isDone.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW
    {
        /// <summary>
        /// Requests give up after 15 seconds with the exception's message as error, unlike Unity's
        /// WWW, which sets no timeout of its own.
        /// </summary>
        static readonly HttpClient http = new HttpClient { Timeout = TimeSpan.FromSeconds(15) };
        volatile bool done;
        byte[] data = new byte[0];

        public bool isDone => done;
        public string error { get; private set; }
        public string text => System.Text.Encoding.UTF8.GetString(data);

        public WWW(string url) { Run(() => http.GetAsync(url)); }
        public WWW(string url, WWWForm form) { Run(() => http.PostAsync(url, form.Content())); }

        void Run(Func<Task<HttpResponseMessage>> send) => Task.Run(async () =>
        {
            try
            {
                using var r = await send();
                data = await r.Content.ReadAsByteArrayAsync();
                if (!r.IsSuccessStatusCode) error = (int)r.StatusCode + " " + r.ReasonPhrase;
            }
            catch (Exception e) { error = e.Message; }
            done = true;
        });
    }

    /// <summary>Sent as multipart/form-data.</summary>
    public class WWWForm
    {
        readonly List<Func<MultipartFormDataContent, bool>> parts = new List<Func<MultipartFormDataContent, bool>>();

        /// <summary>
        /// Text fields also go out as multipart here, whereas Unity's WWWForm sends
        /// application/x-www-form-urlencoded when no binary data was added.
        /// </summary>
        public void AddField(string fieldName, string value) => parts.Add(m => { m.Add(Named(new StringContent(value ?? ""), fieldName, null)); return true; });

        public void AddBinaryData(string fieldName, byte[] contents, string fileName = "file.dat", string mimeType = "application/octet-stream") =>
            parts.Add(m =>
            {
                var c = new ByteArrayContent(contents);
                c.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue(mimeType ?? "application/octet-stream");
                m.Add(Named(c, fieldName, fileName ?? "file.dat"));
                return true;
            });

        // Field and file names are quoted, as Unity's WWWForm writes them.
        static HttpContent Named(HttpContent c, string name, string file)
        {
            c.Headers.ContentDisposition = new System.Net.Http.Headers.ContentDispositionHeaderValue("form-data") { Name = "\"" + name + "\"", FileName = file == null ? null : "\"" + file + "\"" };
            return c;
        }

        internal HttpContent Content()
        {
            var m = new MultipartFormDataContent();
            foreach (var p in parts) p(m);
            return m;
        }
    }
}
