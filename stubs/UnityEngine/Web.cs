// Stand-in for Unity's WWW and WWWForm: the form is posted for real over HTTP (HttpClient) as
// application/x-www-form-urlencoded, and a coroutine that yields the WWW waits until it is done.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

        public void AddField(string fieldName, string value)
        {
            fields.Add(new KeyValuePair<string, string>(fieldName, value));
        }
    }

    public class WWW : IDisposable
    {
        static readonly HttpClient client = new HttpClient();

        readonly Task request;
        byte[] body;
        string failure;

        /// <summary>Starts a GET of url; the answer arrives in the background.</summary>
        public WWW(string url) : this(url, null)
        {
        }

        /// <summary>Starts posting the form to url (a GET without a form); the answer arrives in the background.</summary>
        public WWW(string url, WWWForm form)
        {
            request = Send(url, form);
        }

        async Task Send(string url, WWWForm form)
        {
            try
            {
                using (HttpResponseMessage response = form == null
                    ? await client.GetAsync(url).ConfigureAwait(false)
                    : await client.PostAsync(url, new FormUrlEncodedContent(form.fields)).ConfigureAwait(false))
                {
                    body = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                    if (!response.IsSuccessStatusCode)
                    {
                        failure = (int)response.StatusCode + " " + response.ReasonPhrase;
                    }
                }
            }
            catch (Exception e)
            {
                failure = e.GetBaseException().Message;
            }
        }

        public bool isDone => request.IsCompleted;

        /// <summary>The response body once done.</summary>
        public byte[] bytes => isDone && body != null ? body : new byte[0];

        /// <summary>The response body as UTF-8 text once done.</summary>
        public string text => Encoding.UTF8.GetString(bytes);

        /// <summary>Null on success; the transport failure or the HTTP status otherwise.</summary>
        public string error => isDone ? failure : null;

        public void Dispose()
        {
        }

        /// <summary>
        /// Escapes s for a URL as Unity does: UTF-8, letters and digits and -_.~ kept, a space as '+',
        /// every other byte as %xx in lower case.
        /// </summary>
        public static string EscapeURL(string s)
        {
            if (s == null)
            {
                return null;
            }
            var escaped = new StringBuilder();
            foreach (byte b in Encoding.UTF8.GetBytes(s))
            {
                char c = (char)b;
                if ((c >= 'a' && c <= 'z') || (c >= 'A' && c <= 'Z') || (c >= '0' && c <= '9') || c == '-' || c == '_' || c == '.' || c == '~')
                {
                    escaped.Append(c);
                }
                else if (c == ' ')
                {
                    escaped.Append('+');
                }
                else
                {
                    escaped.Append('%').Append(b.ToString("x2"));
                }
            }
            return escaped.ToString();
        }
    }
}
