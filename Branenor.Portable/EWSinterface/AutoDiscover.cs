/*
 * Builds an Autodiscover GetUserSettings SOAP envelope for the address in EMail and turns the
 * reply into objects. Set EMail before calling ToSOAPXML, because the endpoint in the envelope
 * comes from its domain. The reply text is then given to Resolve, which takes the first element
 * inside the SOAP Body and reads it with XmlSerializer into GetUserSettingsResponseMessage. The
 * classes after AutoDiscover only mirror that reply's XML shape for the serializer. The one piece
 * of state is EMail, which ToSOAPXML reads and Resolve ignores.
 */
using System;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Serialization;

namespace Branenor.Portable.EWSinterface
{
    /// <summary>
    /// Builds an Exchange Autodiscover GetUserSettings SOAP request for EMail and parses the reply.
    /// </summary>
    public class AutoDiscover: IFunc
    {
        /// <summary>
        /// A null value makes ToSOAPXML throw, and so does a value with no '@', because Split then
        /// yields one part and index 1 is out of range.
        /// </summary>
        public string EMail { get; set; }
        

        /// <summary>
        /// Returns only the nested UserResponses as IResult, so the outer Response.ErrorCode and
        /// ErrorMessage never reach the caller. If the reply has no Response element, that property
        /// stays null and the return line throws NullReferenceException.
        /// </summary>
        public IResult Resolve(string soapResponseXML)
        {
            // The i:type attribute is stripped before parsing so the serializer does not look for
            // a derived type named StringSetting.
            soapResponseXML = soapResponseXML.Replace("i:type=\"StringSetting\"", "");
            // Malformed XML throws XmlException here, and nothing in this method catches it.
            XDocument document = XDocument.Parse(soapResponseXML);
            // This is the SOAP 1.1 envelope namespace, so a Body in any other namespace is not
            // found.
            XNamespace xmlns = "http://schemas.xmlsoap.org/soap/envelope/";
            // The first child of the SOAP Body is taken as the response message. A reply with no
            // Body makes First throw.
            XNode xnode = document.Descendants(xmlns + "Body").First().FirstNode;

            // The serializer expects the GetUserSettingsResponseMessage root in the Autodiscover
            // namespace. Any other element first in the Body, such as a SOAP Fault, makes
            // Deserialize throw InvalidOperationException.
            GetUserSettingsResponseMessage responseMessage = (GetUserSettingsResponseMessage)new XmlSerializer(typeof(GetUserSettingsResponseMessage)).Deserialize(xnode.CreateReader());//反序列化 

            // The result may be null when the reply carries no UserResponses element.
            return responseMessage.Response.UserResponses;
        }

       
        /// <summary>
        /// Requests four settings for one mailbox, which is why the reply classes hold a single
        /// UserResponse.
        /// </summary>
        public string ToSOAPXML()
        {
            string url = string.Format("https://autodiscover.{0}/autodiscover/autodiscover.svc", EMail.Split('@')[1]);
            // Placeholder {0} is the mailbox and {1} the endpoint for the WS-Addressing To header.
            // The email is inserted without XML escaping.
            return string.Format("<?xml version=\"1.0\" encoding=\"utf-8\"?>" +
                "<soap:Envelope xmlns:a=\"http://schemas.microsoft.com/exchange/2010/Autodiscover\" " +
                "xmlns:wsa=\"http://www.w3.org/2005/08/addressing\" " +
                "xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" " +
                "xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\">" +
                "       <soap:Header>" +
                "            <a:RequestedServerVersion>Exchange2010_SP2</a:RequestedServerVersion>" +
                "                 <wsa:Action>http://schemas.microsoft.com/exchange/2010/Autodiscover/Autodiscover/GetUserSettings</wsa:Action>" +
                "<wsa:To>{1}</wsa:To></soap:Header> " +
                "<soap:Body> " +
                "<a:GetUserSettingsRequestMessage xmlns:a=\"http://schemas.microsoft.com/exchange/2010/Autodiscover\">" +
                "<a:Request> " +
                "<a:Users> " +
                "<a:User> " +
                "<a:Mailbox>{0}</a:Mailbox></a:User></a:Users>" +
                "<a:RequestedSettings>" +
                "<a:Setting>InternalEwsUrl</a:Setting>" +
                "<a:Setting>ExternalEwsUrl</a:Setting>" +
                "<a:Setting>ExternalMailboxServer</a:Setting>" +
                "<a:Setting>ExternalMailboxServerRequiresSSL</a:Setting>" +
                "</a:RequestedSettings>" +
                "</a:Request>" +
                "</a:GetUserSettingsRequestMessage></soap:Body> </soap:Envelope> ", EMail,url);
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace = "http://schemas.microsoft.com/exchange/2010/Autodiscover", IsNullable = false)]
    public partial class GetUserSettingsResponseMessage: IResult
    {

        /// <summary>
        /// Null until the serializer finds a Response element.
        /// </summary>
        private GetUserSettingsResponseMessageResponse responseField;

        /// <remarks/>
        public GetUserSettingsResponseMessageResponse Response
        {
            get
            {
                return this.responseField;
            }
            set
            {
                this.responseField = value;
            }
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public partial class GetUserSettingsResponseMessageResponse
    {

        /// <summary>
        /// Outer error fields report on the request as a whole. The per-mailbox error code sits in
        /// the UserResponse class.
        /// </summary>
        private string errorCodeField;

        private object errorMessageField;

        /// <summary>
        /// Holds the object that Resolve returns to its caller.
        /// </summary>
        private AutoDiscoverUserResponses userResponsesField;

        /// <remarks/>
        public string ErrorCode
        {
            get
            {
                return this.errorCodeField;
            }
            set
            {
                this.errorCodeField = value;
            }
        }

        /// <remarks/>
        public object ErrorMessage
        {
            get
            {
                return this.errorMessageField;
            }
            set
            {
                this.errorMessageField = value;
            }
        }

        /// <remarks/>
        public AutoDiscoverUserResponses UserResponses
        {
            get
            {
                return this.userResponsesField;
            }
            set
            {
                this.userResponsesField = value;
            }
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public partial class AutoDiscoverUserResponses: IResult
    {

        /// <summary>
        /// A single element, not an array, so only one user response is modelled.
        /// </summary>
        private GetUserSettingsResponseMessageResponseUserResponsesUserResponse userResponseField;

        /// <remarks/>
        public GetUserSettingsResponseMessageResponseUserResponsesUserResponse UserResponse
        {
            get
            {
                return this.userResponseField;
            }
            set
            {
                this.userResponseField = value;
            }
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public partial class GetUserSettingsResponseMessageResponseUserResponsesUserResponse
    {

        /// <summary>
        /// Per-mailbox error code. The caller reaches it through the object Resolve returns, via
        /// UserResponse.
        /// </summary>
        private string errorCodeField;

        private string errorMessageField;

        /// <summary>
        /// IsNullable lets an xsi:nil RedirectTarget element deserialize to null without an error.
        /// </summary>
        private object redirectTargetField;

        private object userSettingErrorsField;

        /// <summary>
        /// Each array item is read from a UserSetting element. A missing UserSettings element
        /// leaves this null, so check for null before iterating.
        /// </summary>
        private GetUserSettingsResponseMessageResponseUserResponsesUserResponseUserSetting[] userSettingsField;

        /// <remarks/>
        public string ErrorCode
        {
            get
            {
                return this.errorCodeField;
            }
            set
            {
                this.errorCodeField = value;
            }
        }

        /// <remarks/>
        public string ErrorMessage
        {
            get
            {
                return this.errorMessageField;
            }
            set
            {
                this.errorMessageField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public object RedirectTarget
        {
            get
            {
                return this.redirectTargetField;
            }
            set
            {
                this.redirectTargetField = value;
            }
        }

        /// <remarks/>
        public object UserSettingErrors
        {
            get
            {
                return this.userSettingErrorsField;
            }
            set
            {
                this.userSettingErrorsField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("UserSetting", IsNullable = false)]
        public GetUserSettingsResponseMessageResponseUserResponsesUserResponseUserSetting[] UserSettings
        {
            get
            {
                return this.userSettingsField;
            }
            set
            {
                this.userSettingsField = value;
            }
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public partial class GetUserSettingsResponseMessageResponseUserResponsesUserResponseUserSetting
    {

        /// <summary>
        /// Holds the setting name as sent back, matching one of the names requested in ToSOAPXML,
        /// such as ExternalEwsUrl.
        /// </summary>
        private string nameField;

        /// <summary>
        /// Read as plain text. That works because Resolve strips the i:type attribute from each
        /// setting before parsing.
        /// </summary>
        private string valueField;

        /// <remarks/>
        public string Name
        {
            get
            {
                return this.nameField;
            }
            set
            {
                this.nameField = value;
            }
        }

        /// <remarks/>
        public string Value
        {
            get
            {
                return this.valueField;
            }
            set
            {
                this.valueField = value;
            }
        }
    }
}
