/*
 * Holds the account, server and Exchange version settings for EWS calls. It also turns a server
 * version string into an ExchangeServerVersion value. A text that names an enum member is taken as
 * is. Otherwise a four-part build number is mapped by its major and minor parts. Input that is
 * empty or unreadable falls back to Exchange2007_SP1.
 */
using System;

namespace Branenor.Portable.EWSinterface
{
    public class EWSUserConfig
    {
        /// <summary>
        /// Defaults to Exchange2007_SP1, the same fallback the conversion methods use.
        /// </summary>
        ExchangeServerVersion exchangeVersion = ExchangeServerVersion.Exchange2007_SP1;

        public string EMail { get; set; }
        public string Password { get; set; }
        public string EWSURL { get; set; }
        public string serverName { get; set; }
        public string Domain { get; set; }

        public ExchangeServerVersion ExchangeVersion { get => exchangeVersion; set => exchangeVersion = value; }
        public byte[] serverCertBytes { get; set; }
        public bool IsSimLogin { get; set; }

        public static ExchangeServerVersion ConvertBuildNumberToVersionType(string buildNumber) //Microsoft Exchange Server 的内部版本号"08.03.1834.000"
        {
            ExchangeServerVersion version = ExchangeServerVersion.Exchange2007_SP1;
            if (string.IsNullOrEmpty(buildNumber))
            {
                return version;
            }
            // Build numbers must have exactly four dot-separated parts. Only the first two are
            // read; the last two are never parsed.
            string[] parts = buildNumber.Split('.');
            if (parts.Length != 4)
            {
                return version;
            }

            int major = 0;
            int minor = 0;
            if (!int.TryParse(parts[0], out major)
            || !int.TryParse(parts[1], out minor))
            {
                return version;
            }

            // Example: "08.03.1834.000" gives major 8 and minor 3, which is not 0, so the result
            // is Exchange2007_SP1. "08.00.x.y" gives Exchange2007.
            if (major < 8)
            {
                return version;
            }
            if (major == 8)
            {
                switch (minor)
                {
                    case 0:
                        return ExchangeServerVersion.Exchange2007;
                    default:
                        return ExchangeServerVersion.Exchange2007_SP1;
                }
            }
            else if (major > 8 && major < 14)
            {
                return version;
            }
            else if (major == 14)
            {
                switch (minor)
                {
                    case 1:
                        return ExchangeServerVersion.Exchange2010_SP1;
                    case 2:
                        return ExchangeServerVersion.Exchange2010_SP2;
                    case 0:
                    default:
                        return ExchangeServerVersion.Exchange2010;
                }
            }else if(major == 15)
            {
                switch (minor)
                {
                    case 0:
                        return ExchangeServerVersion.Exchange2013_SP1;
                    case 1:
                        return ExchangeServerVersion.Exchange2016;
                    case 20:
                        return ExchangeServerVersion.V2018_01_08;//branenor365
                    default:
                        return ExchangeServerVersion.Exchange2013_SP1;
                }
            }
            else
            {
                // Every major above 15 maps to Exchange2013_SP1.
                return ExchangeServerVersion.Exchange2013_SP1;//branenor365 //最小支持2013 sp1
            }
        }

        public static ExchangeServerVersion ConvertToVersionType(string versionStringAndBuildNum)
        {
            ExchangeServerVersion version = ExchangeServerVersion.Exchange2007_SP1;
            if(string.IsNullOrEmpty(versionStringAndBuildNum))
            {
                return version;
            }
            // The input may be an enum name, a build number, or both as "name;build".
            var strList = versionStringAndBuildNum.Split(';');
            if(strList.Length == 1)
            {
                // With no ';', the single part is tried first as an enum name and then as a build
                // number.
                if(TryParse(strList[0].Trim(), out version))
                {
                    return version;
                }
                else
                {
                    return ConvertBuildNumberToVersionType(strList[0].Trim());
                }
            }
            else
            {
                // With a ';', the first part is tried as an enum name, and if that fails the
                // second part is read as a build number. Any parts after the second are ignored.
                if(TryParse(strList[0].Trim(), out version))
                {
                    return version;
                }
                else 
                {
                    return ConvertBuildNumberToVersionType(strList[1].Trim());
                }
            }
        }

        private static bool TryParse(string str, out ExchangeServerVersion version)
        {
            version = ExchangeServerVersion.Exchange2007_SP1;
            if (string.IsNullOrEmpty(str))
            {
                return false;
            }
            try
            {
                // Enum.Parse is case-sensitive here and throws on an unknown name, which the catch
                // turns into false. A purely numeric string is accepted as an underlying value,
                // even one that no member defines.
                version = (ExchangeServerVersion)Enum.Parse(typeof(ExchangeServerVersion), str);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

    }

  

   
}
