/*
 * Drives the running service over HTTP and checks both its reply and the ServiceLog rows it
 * writes. Each test goes through AssertCall, which notes the highest log Id, posts a JSON body,
 * compares the status and the reply string, then reads every newer row in Id order. It expects
 * exactly two rows: one under the service's own address and one under the engine's, both holding
 * the request as the service re-serialized it plus the reply. Because the database and service are
 * shared, rows from any concurrent call would break that two-row match.
 */
using MySqlConnector;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Text.Json;
using System.Xml.Linq;
using Xunit;

namespace GetNBPremium.Tests
{
    /// <summary>
    /// Calls the service that the README's start command runs, as its callers do, and reads the two
    /// ServiceLog rows that each call writes.
    /// </summary>
    public class ServiceTests
    {
        const string Service = "http://127.0.0.1:8080/Service1.svc/";
        const string Engine = "http://127.0.0.1:8064/quoteEngine/quote";
        static readonly HttpClient client = new HttpClient();
        /// <summary>
        /// Web.config is read from the test's working directory, and Single throws unless exactly
        /// one ServiceLog entry exists.
        /// </summary>
        static readonly string connectionString = XDocument.Load("Web.config").Descendants("connectionStrings")
            .Elements("add").Single(add => (string)add.Attribute("name") == "ServiceLog").Attribute("connectionString").Value;

        /// <summary>
        /// Posts body to the operation; the reply must come with status and be request as the engine
        /// stand-in echoes it, or its error text, and both new rows must hold request and that reply.
        /// </summary>
        static void AssertCall(string operation, string body, string request, string reply, HttpStatusCode status = HttpStatusCode.OK)
        {
            using MySqlConnection con = new MySqlConnection(connectionString);
            con.Open();
            // COALESCE turns an empty table into 0, so every row this call writes has an Id above
            // last.
            object last = new MySqlCommand("SELECT COALESCE(MAX(Id), 0) FROM ServiceLog", con).ExecuteScalar();

            HttpResponseMessage response = client.PostAsync(Service + operation, new StringContent(body, Encoding.UTF8, "application/json")).Result;
            Assert.Equal(status, response.StatusCode);
            // The operations return a string that goes out JSON-encoded, so the body is decoded
            // back to a plain string before comparing.
            Assert.Equal(reply, JsonSerializer.Deserialize<string>(response.Content.ReadAsStringAsync().Result));

            MySqlCommand select = new MySqlCommand("SELECT RequestUri, RequestMessage, ResMessage FROM ServiceLog WHERE Id > @last ORDER BY Id", con);
            select.Parameters.AddWithValue("@last", last);
            List<string[]> rows = new List<string[]>();
            using (MySqlDataReader reader = select.ExecuteReader())
                while (reader.Read())
                    rows.Add(new[] { reader.GetString(0), reader.GetString(1), reader.IsDBNull(2) ? null : reader.GetString(2) });
            // Comparing lists of arrays checks both the count and the order, so the service row
            // must come before the engine row.
            Assert.Equal(new[] { new[] { Service + operation, request, reply }, new[] { Engine, request, reply } }, rows);
        }

        [Fact]
        public void Getnbpremium_returns_the_engine_reply_and_logs_both_hops()
        {
            // The expected request carries absent fields as null and a key order that differs from
            // the posted body.
            string request = "{\"basicDetails\":[{\"multisetAttribute\":null,\"name\":\"age\",\"value\":\"30\"}],\"flag\":\"Q\",\"members\":null,\"productCode\":\"P1\",\"quoteNumber\":null}";
            AssertCall("Getnbpremium", "{\"productCode\":\"P1\",\"flag\":\"Q\",\"basicDetails\":[{\"name\":\"age\",\"value\":\"30\"}]}", request, request);
        }

        [Fact]
        public void Pullurl_returns_the_engine_reply_and_logs_both_hops()
        {
            string request = "{\"PullURIRequest\":{\"DocDetails\":{\"DocType\":\"AADHAAR\",\"UID\":\"123412341234\",\"FullName\":\"Asha Rao\","
                + "\"DOB\":\"01-01-1990\",\"GENDER\":\"F\",\"Photo\":null,\"FTNAME\":null,\"DigiLockerId\":null,\"String\":null}}}";
            AssertCall("Pullurl", "{\"PullURIRequest\":{\"DocDetails\":{\"DocType\":\"AADHAAR\",\"UID\":\"123412341234\",\"FullName\":\"Asha Rao\",\"DOB\":\"01-01-1990\",\"GENDER\":\"F\"}}}", request, request);
        }

        [Fact]
        public void An_engine_error_is_logged_and_returned_as_a_bad_gateway()
        {
            // The literal body null reaches the engine as "null", which it rejects with 400; that
            // error text is returned with 502 and logged as ResMessage in both rows.
            AssertCall("Getnbpremium", "null", "null", "The remote server returned an error: (400) Bad Request.", HttpStatusCode.BadGateway);
        }
    }
}
