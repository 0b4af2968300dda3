/*
 * Holds one shared list of eight 64-character lowercase hex strings for callers to check against;
 * the static constructor fills it once, before the class is first used.
 */
using System.Collections.Generic;

namespace Branenor.Portable.PKI
{
    public class BranenorServerTrustedRoots
    {
        /// <summary>
        /// Does nothing, because the list belongs to the class rather than to each instance.
        /// </summary>
        public BranenorServerTrustedRoots()
        {
        }

        /// <summary>
        /// This field is public, static and not readonly, so every caller shares this single list,
        /// and any change made to it is seen everywhere.
        /// </summary>
        public static List<string> TrustServerIntermediasAuthorityKeys;
        
        /// <summary>
        /// Runs once, before the field is first read or the first instance is made, so readers
        /// never see the list unset.
        /// </summary>
        static BranenorServerTrustedRoots()
        { 
          TrustServerIntermediasAuthorityKeys = new List<string>(){
            "636955051638cd9fc378bc41223b982775097d4bd5b13340fedb073da70e8c89", //"PostSignum QCA 2"
            "1894606af633cd9f62748225806fec8c57e4c97d4ab6efb69657f60ac5bf4430", // "PostSignum Public CA 2",
            "304ce42349a1a0352b3895e27400a1dae9637265074266b1c9243a3c18686315" //"microsec_e-Szigno_Root_CA_2009__1_"
            ,"d2dcd84a074ac8b40b96ce96b05557632d4ebd5a68fcd093b137075a84d32e84"//e-Szigno
            ,"3360782bc82df435cbc4db94586b4523a4f5d526f8b28fc5f0e12fc635e73ea1"// Gov
            ,"72e29d220cc092d1f0f364daf95a5d3271fb3d92559d3519bb63b9f1fec8c17a"
            ,"94d442f51812aaf69e1112ef5ed4c2115ae563b806d58ab5b991e1ff453d2be5"//branenor server
            ,"77528cbb52edec87e7d176cd4f04ab71f804314b44ea61192d43d1097b14b55f"//branenor server
          };
                        
        }
    }
}
