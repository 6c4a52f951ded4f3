using System;
using System.IO;
using System.Net;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Web;

namespace Renewaldropofflink
{
    class APIRequest
    {
        /// <summary>
        /// Returns true only when a response was read. responseXML is then
        /// "&lt;status&gt;_&lt;body&gt;", for example "200_{...}"; on any exception it holds only
        /// the exception message.
        /// </summary>
        public bool callApi(string url, string requestXML, ref string responseXML)
        {
            const Int32 BufferSize = 128;
            try
            {
                HttpWebRequest POSTREQUEST = (HttpWebRequest)WebRequest.Create(url);
                POSTREQUEST.Method = "POST";
                POSTREQUEST.ProtocolVersion = HttpVersion.Version11;
                POSTREQUEST.ContentType = "application/json";
                String reqString = requestXML;
                // ContentLength must equal the UTF-8 byte count and not the character count, or
                // multi-byte characters would make the length mismatch the bytes written.
                POSTREQUEST.ContentLength = Encoding.UTF8.GetByteCount(reqString);
                // Timeout is in milliseconds, so 300000 gives 5 minutes.
                POSTREQUEST.Timeout = 300000;
                // A null proxy sends the request directly, bypassing the system proxy settings.
                POSTREQUEST.Proxy = null;
                using (Stream requestStream = POSTREQUEST.GetRequestStream())
                {
                    if (requestStream == null)
                        return false;

                    byte[] postBytes = Encoding.UTF8.GetBytes(reqString);
                    requestStream.Write(postBytes, 0, postBytes.Length);
                    requestStream.Close();
                }

                // Non-2xx statuses throw WebException here, so in practice the success path only
                // sees 2xx codes.
                using (HttpWebResponse response = (HttpWebResponse)POSTREQUEST.GetResponse())
                using (System.IO.StreamReader reader = new System.IO.StreamReader(response.GetResponseStream(), System.Text.Encoding.UTF8))
                {
                    int statusCode = (int)response.StatusCode;
                    string responseData = reader.ReadToEnd();
                    responseXML = statusCode + "_" + responseData;
                    return true;
                }
            }
            catch (Exception ex)
            {
                responseXML = ex.Message;
                return false;
            }
        }
    }
}
