using System.Net.Http;
using System.Net.Http.Headers;
using Branenor.Server.Common;
using Branenor.Server.KM;
using Branenor.Server.PKI;
using Rentetra.SDK;
using Newtonsoft.Json;

namespace Branenor.Server.Common
{
    /// <summary>
    /// Contract for building clients and posting requests; Client.DoExecute relies on GetHttpClient
    /// and DoExecute here for the actual send.
    /// </summary>
    public interface IHttpClientHelper
    {
        /// <summary>
        /// 获取 HttpClient
        /// </summary>
        /// <param name="request"></param>
        /// <param name="ApiBaseAddress"></param>
        /// <returns></returns>
        HttpClient GetHttpClient(IBaseRequest request, string ApiBaseAddress);
        /// <summary>
        /// 执行语法
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="request"></param>
        /// <param name="ApiBaseAddress"></param>
        /// <returns></returns>
		T DoExecute<T>(BaseRequest<T> request, string ApiBaseAddress);
        /// <summary>
        /// post到pki服务器
        /// </summary>
        /// <param name="url"></param>
        /// <param name="pkiRequest"></param>
        /// <param name="errorMsg"></param>
        /// <returns></returns>
        string PostToPKI(string url, PKIRequest pkiRequest, ref string errorMsg);

        /// <summary>
        /// post到km服务器
        /// </summary>
        /// <param name="url"></param>
        /// <param name="kmRequest"></param>
        /// <param name="errorMsg"></param>
        /// <returns></returns>
        string PostToKM(string url, PrivateKmRequest kmRequest, ref string errorMsg);

        /// <summary>
        /// Unlike PostToKM, this takes an already prepared request object and a type parameter, and
        /// reports failure through errorMsg.
        /// </summary>
        string PostToPrivateKM<T>(string url, object kmRequestStr, ref string errorMsg);
    }

}
