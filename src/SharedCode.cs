/*
 * Static helpers for pages: the current request's ASP.NET session ID, Base64 of a string's UTF-8
 * bytes, and a synchronous POST of a dictionary as URL-encoded form fields.
 */
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Net;
using System.Text;
using System.Web;

namespace ElsaRa
{
    /// <summary>
    /// Spolecny kod stranek: ID session, Base64 a odesilani logu
    /// </summary>
    public static class SharedCode
    {
        public static string GetSessionID()
        {
            return HttpContext.Current.Session.SessionID;
        }

        public static string Convert2Base64(string text)
        {
            return System.Convert.ToBase64String(Encoding.UTF8.GetBytes(text));
        }

        public static void HttpPost(string url, Dictionary<string, string> data)
        {
            NameValueCollection form = new NameValueCollection();
            foreach (KeyValuePair<string, string> item in data)
                form.Add(item.Key, item.Value);
            // The server's reply is discarded, and failures reach the caller as exceptions.
            using (WebClient client = new WebClient())
                client.UploadValues(url, "POST", form);
        }
    }
}
