using Branenor.Portable.Common;


#if IOS
using MimeKit;
#else
#endif


using System.Collections.Generic;
using Branenor.Portable.Model;

namespace Branenor.Portable.PKI
{
    public partial class BranenorClientRoots
    {
        public static List<string> BranenorIssueIntermediasAuthorityKeys = new List<string>()
        {

        };






        public static List<string> TrustClientIntermediasAuthorityKeysByBranenor = new List<string>()
       {
       };




        public static List<string> TrustPartClientIntermediasAuthorityKeysByBranenor = new List<string>()
        {

        };


        public static List<string> TrustClientIntermediaKeyIDBySystem = new List<string>()
        {
          
        };

        public static List<string> TrustClientIntermediasAuthorityKeysBySystem = new List<string>()
        {
          
        };




    }

}
