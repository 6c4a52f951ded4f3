// Stand-in for the quote engine, whose pricing can't be had here: it prices nothing. On
// 127.0.0.1:8064, a POST to /quoteEngine/quote whose body is a JSON object gets 200 with that same
// body as its reply; any other body, such as null, gets 400.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Web.Script.Serialization;

class QuoteEngine
{
    static void Main()
    {
        HttpListener listener = new HttpListener();
        listener.Prefixes.Add("http://127.0.0.1:8064/");
        listener.Start();
        while (true)
        {
            HttpListenerContext context = listener.GetContext();
            string body = new StreamReader(context.Request.InputStream, Encoding.UTF8).ReadToEnd();
            object json = null;
            try { json = new JavaScriptSerializer().DeserializeObject(body); }
            catch (ArgumentException) { }
            if (context.Request.HttpMethod != "POST" || context.Request.Url.AbsolutePath != "/quoteEngine/quote")
                context.Response.StatusCode = 404;
            else if (!(json is Dictionary<string, object>))
                context.Response.StatusCode = 400;
            byte[] reply = Encoding.UTF8.GetBytes(context.Response.StatusCode == 200 ? body : "");
            context.Response.ContentType = "application/json";
            context.Response.ContentLength64 = reply.Length;
            context.Response.OutputStream.Write(reply, 0, reply.Length);
            context.Response.Close();
        }
    }
}
