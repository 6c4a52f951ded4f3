/*
 * Two WCF operations that run the same sequence: serialize the request to JSON, insert two log
 * rows, post the JSON to the configured QuoteEngineUrl through APIRequest.callApi, remove the
 * "200_" marker, write the result onto both rows and return it as the reply body. The two log rows
 * differ only in their URI: one records the incoming request URL, the other the outbound endpoint.
 * Each row's id from the insert is needed for the later update, so the inserts must come before
 * the call. The operations differ only in their request type, so both post to the same endpoint.
 */
using Renewaldropofflink;
using System;
using System.Collections;
using System.Configuration;
using System.Net;
using System.ServiceModel;
using System.ServiceModel.Web;
using System.Web;
using System.Web.Script.Serialization;

namespace GetNBPremium
{
    public class Service1 : IService1
    {
        public string Getnbpremium(Request request)
        {
            string req = string.Empty;
            string res = string.Empty;
            string url = ConfigurationManager.AppSettings["QuoteEngineUrl"];

            APIRequest apiRequest = new APIRequest();
            // One table is reused for all four stored procedure calls, so it is cleared before
            // each one; otherwise a second Add of the same key would throw.
            Hashtable hashtable = new Hashtable();
            DAL objDAL = new DAL();
            try
            {

                req = (new JavaScriptSerializer()).Serialize(request);

                hashtable.Clear();
                // HttpContext.Current is set only when the service runs with ASP.NET
                // compatibility; if it is null this line throws, and the catch below rethrows it.
                hashtable.Add("@RequestUri", HttpContext.Current.Request.Url.ToString());
                hashtable.Add("@RequestMessage", req);
                // The returned id is kept so that SP_UpdateLogs can attach the response to this
                // same row.
                int id = objDAL.execute_sprc_with_return("sp_TPA_InsertServiceLog", hashtable);

                hashtable.Clear();
                hashtable.Add("@RequestUri", url);
                hashtable.Add("@RequestMessage", req);
                int id1 = objDAL.execute_sprc_with_return("sp_TPA_InsertServiceLog", hashtable);

                // On failure callApi puts the exception message into res and returns false. That
                // text is then logged on both rows and returned to the caller with status 502.
                bool called = apiRequest.callApi(url, req, ref res);
                // Replace removes every "200_", not just the leading one; "200_{\"a\":\"200_b\"}"
                // becomes "{\"a\":\"b\"}", while a "201_{}" reply keeps its prefix.
                res = res.Replace("200_", "");

                hashtable.Clear();
                hashtable.Add("@Id", id);
                hashtable.Add("@ResMessage", res);
                objDAL.execute_sprc("SP_UpdateLogs", hashtable);

                hashtable.Clear();
                hashtable.Add("@Id", id1);
                hashtable.Add("@ResMessage", res);
                objDAL.execute_sprc("SP_UpdateLogs", hashtable);
                // Success leaves the status at its default, so only a failed call changes what the
                // client sees.
                if (!called)
                    WebOperationContext.Current.OutgoingResponse.StatusCode = HttpStatusCode.BadGateway;
            }
            catch (Exception e)
            {
                // A failure of serialization or logging reaches the caller as a fault, not as an
                // empty or partial reply.
                e.Message.ToString();
                // A bare throw keeps the original stack trace when the fault reaches WCF.
                throw;
            }
            return res;
        }
        /// <summary>
        /// Same steps as Getnbpremium: it posts to the same QuoteEngineUrl, logs two rows and
        /// returns 502 with the error text on failure.
        /// </summary>
        public string Pullurl(pullurireq request)
        {
            string req = string.Empty;
            string res = string.Empty;
            string url = ConfigurationManager.AppSettings["QuoteEngineUrl"];

            APIRequest apiRequest = new APIRequest();
            Hashtable hashtable = new Hashtable();
            DAL objDAL = new DAL();
            try
            {

                req = (new JavaScriptSerializer()).Serialize(request);

                hashtable.Clear();
                hashtable.Add("@RequestUri", HttpContext.Current.Request.Url.ToString());
                hashtable.Add("@RequestMessage", req);
                int id = objDAL.execute_sprc_with_return("sp_TPA_InsertServiceLog", hashtable);

                hashtable.Clear();
                hashtable.Add("@RequestUri", url);
                hashtable.Add("@RequestMessage", req);
                int id1 = objDAL.execute_sprc_with_return("sp_TPA_InsertServiceLog", hashtable);

                bool called = apiRequest.callApi(url, req, ref res);
                // Uses the same "200_" removal, so it has the same effect on any matching text
                // inside the body.
                res = res.Replace("200_", "");

                hashtable.Clear();
                hashtable.Add("@Id", id);
                hashtable.Add("@ResMessage", res);
                objDAL.execute_sprc("SP_UpdateLogs", hashtable);

                hashtable.Clear();
                hashtable.Add("@Id", id1);
                hashtable.Add("@ResMessage", res);
                objDAL.execute_sprc("SP_UpdateLogs", hashtable);
                if (!called)
                    WebOperationContext.Current.OutgoingResponse.StatusCode = HttpStatusCode.BadGateway;
            }
            catch (Exception e)
            {
                e.Message.ToString();
                throw;
            }
            return res;
        }


    }
}
