/*
 * Sends a JSON string to a URL by HTTP POST and returns the outcome as a flag plus one string that
 * combines status and body. Exceptions do not leave the method; they become the message text and a
 * false result.
 */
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
        /// Returns true only when a response was read. responseJson is then
        /// "&lt;status&gt;_&lt;body&gt;", for example "200_{...}"; on any exception it holds only
        /// the exception message.
        /// </summary>
        public bool callApi(string url, string requestJson, ref string responseJson)
        {
            try
            {
                HttpWebRequest POSTREQUEST = (HttpWebRequest)WebRequest.Create(url);
                POSTREQUEST.Method = "POST";
                POSTREQUEST.ProtocolVersion = HttpVersion.Version11;
                POSTREQUEST.ContentType = "application/json";
                // Must be the UTF-8 byte count, not the character count: "é" is one character but
                // two bytes, and a wrong length would cut off or stall the body.
                POSTREQUEST.ContentLength = Encoding.UTF8.GetByteCount(requestJson);
                // 300000 ms is five minutes, which also bounds how long the calling service
                // operation can wait.
                POSTREQUEST.Timeout = 300000;
                // A null proxy sends the request straight to the host, bypassing any
                // system-configured proxy.
                POSTREQUEST.Proxy = null;
                using (Stream requestStream = POSTREQUEST.GetRequestStream())
                {
                    if (requestStream == null)
                        return false;

                    byte[] postBytes = Encoding.UTF8.GetBytes(requestJson);
                    requestStream.Write(postBytes, 0, postBytes.Length);
                    // Closing the stream ends the request body before GetResponse is called.
                    requestStream.Close();
                }

                // HttpWebRequest raises a WebException for 4xx and 5xx replies, so this block is
                // reached mostly for 2xx statuses and the catch handles the rest.
                using (HttpWebResponse response = (HttpWebResponse)POSTREQUEST.GetResponse())
                using (StreamReader reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
                {
                    // The enum is cast to its number, so HttpStatusCode.OK becomes the "200"
                    // prefix.
                    int statusCode = (int)response.StatusCode;
                    string responseData = reader.ReadToEnd();
                    responseJson = statusCode + "_" + responseData;
                    return true;
                }
            }
            catch (Exception ex)
            {
                responseJson = ex.Message;
                return false;
            }
        }
    }
}
