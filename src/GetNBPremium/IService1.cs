using System.ServiceModel;
using System.ServiceModel.Web;

namespace GetNBPremium
{
    /// <summary>
    /// The service contract: each operation takes its request as the bare JSON body of a POST to
    /// its own name and answers with JSON.
    /// </summary>
    [ServiceContract]
    public interface IService1
    {
        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "Getnbpremium", BodyStyle = WebMessageBodyStyle.Bare,
            RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        string Getnbpremium(Request request);

        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "Pullurl", BodyStyle = WebMessageBodyStyle.Bare,
            RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        string Pullurl(pullurireq request);
    }
}
