using Branenor.Portable.PKI;
using System;

namespace Branenor.Portable.EWSinterface
{
    /// <summary>
    /// EWSHttp
    /// </summary>
    public interface IEWSHttp
    {
        /// <summary>
        /// Raw bytes of the server certificate seen on the last request.
        /// </summary>
        byte[] CertBytes { get; }

        /// <summary>
        /// Result of validating that certificate, read after GetRequest.
        /// </summary>
        ValidationResult _validationResults { get; set; }

        /// <summary>
        /// EWS GET METHOD
        /// </summary>
        /// <param name="uri"></param>
        /// <param name="soapXML"></param>
        /// <param name="certRaw"></param>
        /// <returns></returns>
        IResult GetRequest(Uri uri, EWSUserConfig config, IFunc soapXML, ref byte[] certRaw);
    }

    /// <summary>
    /// IFunc
    /// </summary>
    public interface IFunc
    {
        /// <summary>
        /// 将请求转换为SOAP结构
        /// </summary>
        /// <returns></returns>
        string ToSOAPXML();

        /// <summary>
        /// 对响应做分析处理
        /// </summary>
        /// <param name="soapResponseXML"></param>
        /// <returns></returns>
        IResult Resolve(string soapResponseXML);
    }
}
