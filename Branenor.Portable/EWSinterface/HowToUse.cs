/*
 * Holds a sample EWSUserConfig and EWS endpoint URI, and a sample autodiscover routine that sets
 * fixed values and returns null. It also declares IResult, the abstract base for request results.
 * IResult's one helper hands back the instance as AutoDiscoverUserResponses when it is one.
 */
using System;
using Xamarin.Forms;
namespace Branenor.Portable.EWSinterface
{
    public class HowToUse
    {

        static public EWSUserConfig config = new EWSUserConfig()
        {
            EMail = "testuser@mailhost.example",
            Password = "<password>",
        };
        static public  Uri uriEWS = new Uri("https://mail.mailhost.example/ews/exchange.asmx");

        public static GetUserSettingsResponseMessageResponseUserResponsesUserResponseUserSetting[] AutoDiscover(string url, string email, EWSUserConfig userConfig)
        {
            userConfig = config;
            url = "https://autodiscover.mailhost.example/autodiscover/autodiscover.svc";
            email = "user2@mailhost.example";
            Uri uri = new Uri(url);

            AutoDiscover autoDiscover = new AutoDiscover();
            autoDiscover.EMail = email;

            return null;
        }
    }

    public abstract class IResult
    {
        public AutoDiscoverUserResponses ASAutoDiscoverUserResponse()
        {
            // Returns null instead of throwing when the result is some other IResult subtype.
            return this is AutoDiscoverUserResponses? this as AutoDiscoverUserResponses:null;
        }

    }
}
