/*
 * Issues synchronous HTTP calls through HttpWebRequest and returns either a response body or a
 * redirect target. The credentials sit in static fields set by the constructor, so every instance
 * shares the last pair given. GetRequest and PostRequest store the response's Location header in a
 * public field, and GetRequest also stores its Set-Cookie header, for callers to read after the
 * call. A captured cookie string can be passed to PostRequest's cookies argument. All three
 * request methods turn off automatic redirects, so a 3xx reply's Location is read instead of
 * followed.
 */
using UnityEngine;
using System.Net;
using System.Net.Security;
using System.IO;
using System.Text;

namespace SoundCloud
{
    public class SoundCloudRequest : MonoBehaviour
    {
        public static string clientId;
        public static string clientSecret;
        /// <summary>
        /// Overwrites the shared static credentials, so creating a second instance changes what
        /// every existing instance sends.
        /// </summary>
        public SoundCloudRequest(string clientId, string clientSecret)
        {
            SoundCloudRequest.clientId = clientId;
            SoundCloudRequest.clientSecret = clientSecret;
        }
        public string ResponseCookies = string.Empty;
        public string ResponseLocation = string.Empty;
        public string GetStreamUrl(string streamUrl)
        {
            if (string.IsNullOrEmpty(streamUrl))
                return string.Empty;
            // Replaces the process-wide ServicePointManager callback with one that accepts a
            // certificate only when no policy errors were reported. This affects every later
            // request in the process, not just this one.
            if (streamUrl.Contains("https"))
                ServicePointManager.ServerCertificateValidationCallback =
                    (sender, certificate, chain, sslPolicyErrors) => sslPolicyErrors == SslPolicyErrors.None;
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(streamUrl + "?client_id=" + clientId);
            request.UserAgent = "Mozilla/5.0 Firefox/1.0.7";
            request.Timeout = 10000;
            request.AllowAutoRedirect = false;
            string s = string.Empty;
            try
            {
                // Only the Location header is kept and the body is ignored. On a WebException the
                // message is logged as a warning and an empty string is returned.
                using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                    s = response.GetResponseHeader("Location");
            }
            catch (WebException ex)
            {
                Debug.LogWarning(ex.Message);
            }
            return s;
        }
        public string GetRequest(string url, string urlParams)
        {
            if (url.Contains("https"))
                ServicePointManager.ServerCertificateValidationCallback =
                    (sender, certificate, chain, sslPolicyErrors) => sslPolicyErrors == SslPolicyErrors.None;
            // urlParams must already be encoded and joined with '&'. The '?' is added even when
            // urlParams is empty.
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url + "?" + urlParams);
            request.UserAgent = "Mozilla/5.0 Firefox/1.0.7";
            request.Timeout = 10000;
            request.AllowAutoRedirect = false;
            string s = string.Empty;
            try
            {
                HttpWebResponse response = (HttpWebResponse)request.GetResponse();
                // Headers.Get returns null when no Set-Cookie header is sent, so ResponseCookies
                // can become null after a call.
                ResponseCookies = response.Headers.Get("Set-Cookie");
                Stream streamResponse = response.GetResponseStream();
                StreamReader sr = new StreamReader(streamResponse, Encoding.UTF8);
                ResponseLocation = response.GetResponseHeader("Location");
                s = sr.ReadToEnd();
                sr.Close();
            }
            catch (WebException ex)
            {
                Debug.LogWarning(ex.Message);
            }
            return s;
        }
        public string PostRequest(string url, string postData, string cookies = "")
        {
            if (url.Contains("https"))
                ServicePointManager.ServerCertificateValidationCallback =
                    (sender, certificate, chain, sslPolicyErrors) => sslPolicyErrors == SslPolicyErrors.None;
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
            var data = Encoding.Default.GetBytes(postData);

            request.Method = "POST";
            request.ContentType = "application/x-www-form-urlencoded";
            request.UserAgent = "Mozilla/5.0 Firefox/1.0.7";
            // ContentLength comes from the encoded byte array, not the string length, so it always
            // matches what is written to the request stream.
            request.ContentLength = data.Length;
            request.Timeout = 10000;
            request.AllowAutoRedirect = false;
            request.Referer = "https://soundcloud.com/connect?client_id=" + clientId + "&redirect_uri=http://redirect.example/&state=SoundCloud_Dialog_4c36f&response_type=token&scope=non-expiring&display=popup";
            request.Headers.Set(HttpRequestHeader.Cookie, cookies);
            using (var stream = request.GetRequestStream())
            {
                stream.Write(data, 0, data.Length);
            }
            // Unlike the other two methods, no exception is caught here: an error status or a
            // timeout reaches the caller as a WebException.
            using (var response = (HttpWebResponse)request.GetResponse())
            using (var reader = new StreamReader(response.GetResponseStream()))
            {
                ResponseLocation = response.GetResponseHeader("Location");
                return reader.ReadToEnd();
            }
        }

        public void Print()
        {
            Debug.Log(clientId);
        }
    }
}
