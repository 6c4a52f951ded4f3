// Stand-in for IIS's ASP.NET compatibility mode, which Mono's WCF lacks: an endpoint behavior that,
// where the host gives an operation no HttpContext, builds one from the address the caller used
// (the message's To header) for the length of the call. Where an HttpContext is there, it does nothing.
// Mono skips AfterInvoke when an operation throws, so a context it left behind is replaced, not kept.
using System;
using System.IO;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Configuration;
using System.ServiceModel.Description;
using System.ServiceModel.Dispatcher;
using System.Web;

namespace AspNetCompat
{
    public class HttpContextElement : BehaviorExtensionElement
    {
        public override Type BehaviorType { get { return typeof(HttpContextBehavior); } }

        protected override object CreateBehavior() { return new HttpContextBehavior(); }
    }

    public class HttpContextBehavior : IEndpointBehavior, ICallContextInitializer
    {
        [ThreadStatic]
        static HttpContext built;

        public void ApplyDispatchBehavior(ServiceEndpoint endpoint, EndpointDispatcher endpointDispatcher)
        {
            foreach (DispatchOperation operation in endpointDispatcher.DispatchRuntime.Operations)
                operation.CallContextInitializers.Add(this);
        }

        public void AddBindingParameters(ServiceEndpoint endpoint, BindingParameterCollection bindingParameters) { }

        public void ApplyClientBehavior(ServiceEndpoint endpoint, ClientRuntime clientRuntime) { }

        public void Validate(ServiceEndpoint endpoint) { }

        public object BeforeInvoke(InstanceContext instanceContext, IClientChannel channel, Message message)
        {
            Uri to = message.Headers.To;
            if ((HttpContext.Current != null && HttpContext.Current != built) || to == null)
                return false;
            HttpRequest request = new HttpRequest("", to.GetLeftPart(UriPartial.Path), to.Query.TrimStart('?'));
            HttpContext.Current = built = new HttpContext(request, new HttpResponse(TextWriter.Null));
            return true;
        }

        public void AfterInvoke(object correlationState)
        {
            if ((bool)correlationState)
                HttpContext.Current = built = null;
        }
    }
}
