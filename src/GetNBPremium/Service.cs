/*
 * Plain data shapes with public settable properties, which JavaScriptSerializer turns into JSON
 * objects whose keys are exactly these property names, casing included. Request holds name/value
 * lists of basic details, members with their details and covers, a product code and a flag.
 * pullurireq wraps PullURIRequest, which wraps DocDetails. Response1 mirrors a quote result with a
 * premium breakdown, members and a status block.
 */
using System;
using System.Collections.Generic;
using System.Web;

namespace GetNBPremium
{
    /// <summary>
    /// Every member is a string, so each value is serialized as a JSON string exactly as the caller
    /// sent it.
    /// </summary>
    public class DocDetails
    {
        public string DocType { get; set; }
        public string UID { get; set; }
        public string FullName { get; set; }
        public string DOB { get; set; }
        public string GENDER { get; set; }
        public string Photo { get; set; }
        public string FTNAME { get; set; }
        public string DigiLockerId { get; set; }
        public string String { get; set; }
    }

    public class PullURIRequest
    {
        public DocDetails DocDetails { get; set; }
    }

    /// <summary>
    /// Outermost type that Service1.Pullurl serializes, so its JSON nests as
    /// {"PullURIRequest":{"DocDetails":{...}}}.
    /// </summary>
    public class pullurireq
    {
        public PullURIRequest PullURIRequest { get; set; }
    }

    public class BasicDetail
    {
        /// <summary>
        /// Typed as object, so the serializer writes whatever runtime value it holds, whether
        /// scalar, array or nested object.
        /// </summary>
        public object multisetAttribute { get; set; }
        public string name { get; set; }
        public string value { get; set; }
    }

    public class Cover
    {
        public string coverCode { get; set; }
        public object coverName { get; set; }
        public List<CoverAttribute> coverAttribute { get; set; }
    }

    public class CoverAttribute
    {
        public string name { get; set; }
        public string value { get; set; }
    }

    public class Member
    {
        public List<MemberDetail> memberDetails { get; set; }
        public List<Cover> covers { get; set; }
    }

    public class MemberDetail
    {
        public object multisetAttribute { get; set; }
        public string name { get; set; }
        public string value { get; set; }
    }

    /// <summary>
    /// Body of Service1.Getnbpremium, serialized whole; every field here appears both in the posted
    /// JSON and in the stored log text.
    /// </summary>
    public class Request
    {
        public List<BasicDetail> basicDetails { get; set; }
        public string flag { get; set; }
        public List<Member> members { get; set; }
        public string productCode { get; set; }
        /// <summary>
        /// Typed as object rather than string, so a caller may send a number or null here and it is
        /// passed on in that form.
        /// </summary>
        public object quoteNumber { get; set; }
    }

    /// <summary>
    /// Same shape as Cover except that coverName is a string; Member1 and so Response1 use this
    /// variant.
    /// </summary>
    public class Cover1
    {
        public string coverCode { get; set; }
        public string coverName { get; set; }
        public List<CoverAttribute1> coverAttribute { get; set; }
    }

    public class CoverAttribute1
    {
        public string name { get; set; }
        public string value { get; set; }
    }

    public class Member1
    {
        public List<MemberDetail1> memberDetails { get; set; }
        public List<Cover1> covers { get; set; }
    }

    /// <summary>
    /// Unlike MemberDetail, it has no multisetAttribute.
    /// </summary>
    public class MemberDetail1
    {
        public string name { get; set; }
        public string value { get; set; }
    }

    /// <summary>
    /// All amounts are strings, so nothing in this type parses or checks them as numbers.
    /// </summary>
    public class QuotePremiumDetails
    {
        public string basePremium { get; set; }
        public string discount { get; set; }
        public string premiumAfterDiscount { get; set; }
        public string loading { get; set; }
        public string premiumAfterLoading { get; set; }
        public string tax { get; set; }
        public string premiumAfterTax { get; set; }
    }

    public class Response
    {
        public string responseCode { get; set; }
        public object responseMessage { get; set; }
        public object messages { get; set; }
    }

    /// <summary>
    /// Top-level quote result; its status code and messages sit in the nested response object.
    /// </summary>
    public class Response1
    {
        public string productCode { get; set; }
        public object productName { get; set; }
        public object quoteNumber { get; set; }
        public string sourceName { get; set; }
        public string quoteStartDate { get; set; }
        public string policyTenure { get; set; }
        public object policyStatus { get; set; }
        public object planCode { get; set; }
        public QuotePremiumDetails quotePremiumDetails { get; set; }
        public List<Member1> members { get; set; }
        public Response response { get; set; }
    }
}
