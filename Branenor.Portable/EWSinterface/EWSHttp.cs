/*
 * Resolves a platform IEWSHttp object and sends EWS requests through it. GetInstance must run
 * before GetRequest, because GetRequest uses the static field that GetInstance sets.
 */
using System;
using Xamarin.Forms;

namespace Branenor.Portable.EWSinterface
{
    public class EWSHttp
    {
        static IEWSHttp ewsHttp;
        public static IEWSHttp GetInstance()
        {
            // NewInstance makes each call create a fresh object, which then replaces the one every
            // EWSHttp instance shares.
            ewsHttp = DependencyService.Get<IEWSHttp>(DependencyFetchTarget.NewInstance);
            return ewsHttp;
        }
        public IResult GetRequest(Uri uri, EWSUserConfig config, IFunc soapXML, ref byte[] certRaw)
        {
            // If GetInstance has not been called yet, ewsHttp is still null here. certRaw is
            // passed by ref so the platform side can hand back the server certificate bytes.
            return ewsHttp.GetRequest(uri, config, soapXML,ref certRaw);
        }
    }

   
}
