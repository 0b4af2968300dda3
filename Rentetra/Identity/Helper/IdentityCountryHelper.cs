/*
 * Supplies the country list for identity forms and resolves a code to an entry or a display name.
 * A static list built once holds all entries except the four China-region ones. GetAllCountries
 * builds those four on each call, with an English or Chinese Name chosen by the language flag, and
 * puts them in front of the static list. In English mode the merged list is sorted by Name; in
 * Chinese mode it keeps that order. GetCountryInfo and GetChinaInfo search the English-mode list,
 * and GetDisplayName picks Name or NameCN for one entry.
 */
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Net.Http;

using Branenor.Server.Service;
using Rentetra.SDK.Model;

using Rentetra.Dependencies;

using Xamarin;
using Xamarin.Forms;

namespace Rentetra.Identity.Helper
{
    /// <summary>
    /// Must be static and non-nested because GetDisplayName is an extension method; its only state
    /// is the list that the static initializer builds.
    /// </summary>
    public static class IdentityCountryHelper
    {
        /// <summary>
        /// These four codes are not in _countryList. GetAllCountries builds them and GetDisplayName
        /// tests for them with exact, case-sensitive equality, so "cn" does not match.
        /// </summary>
        public const string CODE_CN = "CN";
        public const string CODE_HK = "HK";
        public const string CODE_MO = "MO";
        public const string CODE_TW = "TW";

        /// <summary>
        /// Built once, when the class is first used, and kept in the order written here, which
        /// Chinese-mode callers see unchanged. The CountryInfo objects are mutable and
        /// GetAllCountries returns them by reference, so changing a property on a returned entry
        /// changes it for every later call.
        /// </summary>
        private static List<CountryInfo> _countryList = new List<CountryInfo>
        {
            CreateCountryInfo("Afghanistan", "Afghanistan", "AF"),
            CreateCountryInfo("Albania", "阿尔巴尼亚", "AL"),
            CreateCountryInfo("Algeria", "阿尔及利亚", "DZ"),
            CreateCountryInfo("American Samoa", "American Samoa", "AS"),
            CreateCountryInfo("Andorra", "Andorra", "AD"),
            CreateCountryInfo("Angola", "Angola", "AO"),
            CreateCountryInfo("Anguilla", "Anguilla", "AI"),
            CreateCountryInfo("Antarctica", "Antarctica", "AQ"),
            CreateCountryInfo("Antigua and Barbuda", "Antigua and Barbuda", "AG"),
            CreateCountryInfo("Argentina", "阿根廷", "AR"),
            CreateCountryInfo("Armenia", "亚美尼亚", "AM"),
            CreateCountryInfo("Aruba", "Aruba", "AW"),
            CreateCountryInfo("Australia", "澳大利亚", "AU"),
            CreateCountryInfo("Austria", "奥地利", "AT"),
            CreateCountryInfo("Azerbaijan", "阿塞拜疆", "AZ"),
            CreateCountryInfo("Bahamas", "巴哈马", "BS"),
            CreateCountryInfo("Bahrain", "Bahrain", "BH"),
            CreateCountryInfo("Bangladesh", "孟加拉国", "BD"),
            CreateCountryInfo("Barbados", "巴巴多斯", "BB"),
            CreateCountryInfo("Belarus", "白俄罗斯", "BY"),
            CreateCountryInfo("Belgium", "比利时", "BE"),
            CreateCountryInfo("Belize", "伯利兹", "BZ"),
            CreateCountryInfo("Benin", "贝宁", "BJ"),
            CreateCountryInfo("Bermuda Is.", "百慕大群岛", "BM"),
            CreateCountryInfo("Bhutan", "Bhutan", "BT"),
            CreateCountryInfo("Bolivia", "Bolivia", "BO"),
            CreateCountryInfo("Bosnia and Herzegovina", "Bosnia and Herzegovina", "BA"),
            CreateCountryInfo("Botswana", "博茨瓦纳", "BW"),
            CreateCountryInfo("Bouvet Island", "Bouvet Island", "BV"),
            CreateCountryInfo("Brazil", "Brazil", "BR"),
            CreateCountryInfo("British Indian Ocean Territory", "British Indian Ocean Territory", "IO"),
            CreateCountryInfo("Brunei", "文莱", "BN"),
            CreateCountryInfo("Bulgaria", "保加利亚", "BG"),
            CreateCountryInfo("Burkina-faso", "布基纳法索", "BF"),
            CreateCountryInfo("Burma", "缅甸", "MM"),
            CreateCountryInfo("Burundi", "布隆迪", "BI"),
            CreateCountryInfo("Cameroon", "喀麦隆", "CM"),
            CreateCountryInfo("Canada", "加拿大", "CA"),
            CreateCountryInfo("Cape Verde", "Cape Verde", "CV"),
            CreateCountryInfo("Cayman Islands", "Cayman Islands", "KY"),
            CreateCountryInfo("Central African Republic", "Central African Republic", "CF"),
            CreateCountryInfo("Chad", "乍得", "TD"),
            CreateCountryInfo("Chile", "智利", "CL"),
            CreateCountryInfo("Christmas Island", "Christmas Island", "CX"),
            CreateCountryInfo("Cocos (Keeling) Islands", "Cocos (Keeling) Islands", "CC"),
            CreateCountryInfo("Colombia", "Colombia", "CO"),
            CreateCountryInfo("Comoros", "Comoros", "KM"),
            CreateCountryInfo("Congo", "刚果", "CG"),
            CreateCountryInfo("Cook Islands", "Cook Islands", "CK"),
            CreateCountryInfo("Costa Rica", "Costa Rica", "CR"),
            CreateCountryInfo("Cote Divoire", "Cote Divoire", "CI"),
            CreateCountryInfo("Croatia", "Croatia", "HR"),
            CreateCountryInfo("Cyprus", "Cyprus", "CY"),
            CreateCountryInfo("CzechRepublic", "捷克", "CZ"),
            CreateCountryInfo("Denmark", "丹麦", "DK"),
            CreateCountryInfo("Djibouti", "吉布提", "DJ"),
            CreateCountryInfo("Dominica", "Dominica", "DM"),
            CreateCountryInfo("DominicaRep.", "多米尼加共和国", "DO"),
            CreateCountryInfo("East Timor", "East Timor", "TP"),
            CreateCountryInfo("Ecuador", "Ecuador", "EC"),
            CreateCountryInfo("Egypt", "Egypt", "EG"),
            CreateCountryInfo("EISalvador", "萨尔瓦多", "SV"),
            CreateCountryInfo("Equatorial Guinea", "Equatorial Guinea", "GQ"),
            CreateCountryInfo("Eritrea", "Eritrea", "ER"),
            CreateCountryInfo("Estonia", "Estonia", "EE"),
            CreateCountryInfo("Ethiopia", "埃塞俄比亚", "ET"),
            CreateCountryInfo("Falkland Islands (Malvinas)", "Falkland Islands (Malvinas)", "FK"),
            CreateCountryInfo("Faroe Islands", "Faroe Islands", "FO"),
            CreateCountryInfo("Fiji", "斐济", "FJ"),
            CreateCountryInfo("Finland", "芬兰", "FI"),
            CreateCountryInfo("France", "法国", "FR"),
            CreateCountryInfo("French Antilles", "French Antilles", "FA"),
            CreateCountryInfo("French Southern Territories", "French Southern Territories", "TF"),
            CreateCountryInfo("FrenchGuiana", "法属圭亚那", "GF"),
            CreateCountryInfo("FrenchPolynesia", "法属玻利尼西亚", "PF"),
            CreateCountryInfo("Gabon", "加蓬", "GA"),
            CreateCountryInfo("Gambia", "冈比亚", "GM"),
            CreateCountryInfo("Georgia", "格鲁吉亚", "GE"),
            CreateCountryInfo("Germany", "德国", "DE"),
            CreateCountryInfo("Ghana", "加纳", "GH"),
            CreateCountryInfo("Gibraltar", "直布罗陀", "GI"),
            CreateCountryInfo("Greece", "希腊", "GR"),
            CreateCountryInfo("Greenland", "Greenland", "GL"),
            CreateCountryInfo("Grenada", "格林纳达", "GD"),
            CreateCountryInfo("Guadeloupe", "Guadeloupe", "GP"),
            CreateCountryInfo("Guam", "关岛", "GU"),
            CreateCountryInfo("Guatemala", "危地马拉", "GT"),
            CreateCountryInfo("Guinea", "几内亚", "GN"),
            CreateCountryInfo("Guinea-Bissau", "Guinea-Bissau", "GW"),
            CreateCountryInfo("Guyana", "圭亚那", "GY"),
            CreateCountryInfo("Haiti", "海地", "HT"),
            CreateCountryInfo("Heard and Mc Donald Islands", "Heard and Mc Donald Islands", "HM"),
            CreateCountryInfo("Holy See (Vatican City)", "Holy See (Vatican City)", "VA"),
            CreateCountryInfo("Honduras", "洪都拉斯", "HN"),
            CreateCountryInfo("Hungary", "匈牙利", "HU"),
            CreateCountryInfo("Iceland", "冰岛", "IS"),
            CreateCountryInfo("India", "印度", "IN"),
            CreateCountryInfo("Indonesia", "印度尼西亚", "ID"),
            CreateCountryInfo("Iraq", "伊拉克", "IQ"),
            CreateCountryInfo("Ireland", "爱尔兰", "IE"),
            CreateCountryInfo("Israel", "以色列", "IL"),
            CreateCountryInfo("Italy", "意大利", "IT"),
            CreateCountryInfo("Jamaica", "牙买加", "JM"),
            CreateCountryInfo("Japan", "日本", "JP"),
            CreateCountryInfo("Jordan", "约旦", "JO"),
            CreateCountryInfo("Kampuchea(Cambodia)", "柬埔寨", "KH"),
            CreateCountryInfo("Kazakstan", "哈萨克斯坦", "KZ"),
            CreateCountryInfo("Kenya", "肯尼亚", "KE"),
            CreateCountryInfo("Kiribati", "Kiribati", "KI"),
            CreateCountryInfo("Korea", "韩国", "KR"),
            CreateCountryInfo("Kuwait", "科威特", "KW"),
            CreateCountryInfo("Kyrgyzstan", "吉尔吉斯坦", "KG"),
            CreateCountryInfo("Laos", "老挝", "LA"),
            CreateCountryInfo("Latvia", "拉脱维亚", "LV"),
            CreateCountryInfo("Lesotho", "莱索托", "LS"),
            CreateCountryInfo("Liberia", "利比里亚", "LR"),
            CreateCountryInfo("Libya", "利比亚", "LY"),
            CreateCountryInfo("Liechtenstein", "列支敦士登", "LI"),
            CreateCountryInfo("Lithuania", "立陶宛", "LT"),
            CreateCountryInfo("Luxembourg", "卢森堡", "LU"),
            CreateCountryInfo("Macedonia", "Macedonia", "MK"),
            CreateCountryInfo("Madagascar", "马达加斯加", "MG"),
            CreateCountryInfo("Malawi", "马拉维", "MW"),
            CreateCountryInfo("Malaysia", "马来西亚", "MY"),
            CreateCountryInfo("Maldives", "马尔代夫", "MV"),
            CreateCountryInfo("Mali", "马里", "ML"),
            CreateCountryInfo("Malta", "马耳他", "MT"),
            CreateCountryInfo("Martinique", "Martinique", "MQ"),
            CreateCountryInfo("Mauritania", "Mauritania", "MR"),
            CreateCountryInfo("Mauritius", "毛里求斯", "MU"),
            CreateCountryInfo("Mayotte", "Mayotte", "YT"),
            CreateCountryInfo("Mexico", "墨西哥", "MX"),
            CreateCountryInfo("Micronesia, Federated States of", "Micronesia, Federated States of", "FM"),
            CreateCountryInfo("Moldova,Republic of", "摩尔多瓦", "MD"),
            CreateCountryInfo("Monaco", "摩纳哥", "MC"),
            CreateCountryInfo("Mongolia", "蒙古", "MN"),
            CreateCountryInfo("Montenegro", "Montenegro", "ME"),
            CreateCountryInfo("MontserratIs", "蒙特塞拉特岛", "MS"),
            CreateCountryInfo("Morocco", "摩洛哥", "MA"),
            CreateCountryInfo("Mozambique", "莫桑比克", "MZ"),
            CreateCountryInfo("Namibia", "纳米比亚", "NA"),
            CreateCountryInfo("Nauru", "瑙鲁", "NR"),
            CreateCountryInfo("Nepal", "尼泊尔", "NP"),
            CreateCountryInfo("Netherlands", "荷兰", "NL"),
            CreateCountryInfo("Netherlands Antilles", "Netherlands Antilles", "AN"),
            CreateCountryInfo("New Caledonia", "New Caledonia", "NC"),
            CreateCountryInfo("NewZealand", "新西兰", "NZ"),
            CreateCountryInfo("Nicaragua", "尼加拉瓜", "NI"),
            CreateCountryInfo("Niger", "尼日尔", "NE"),
            CreateCountryInfo("Nigeria", "尼日利亚", "NG"),
            CreateCountryInfo("Niue", "Niue", "NU"),
            CreateCountryInfo("Norfolk Island", "Norfolk Island", "NF"),
            CreateCountryInfo("Northern Mariana Islands", "Northern Mariana Islands", "MP"),
            CreateCountryInfo("Norway", "挪威", "NO"),
            CreateCountryInfo("Oman", "阿曼", "OM"),
            CreateCountryInfo("Pakistan", "巴基斯坦", "PK"),
            CreateCountryInfo("Palau", "Palau", "PW"),
            CreateCountryInfo("Palestine", "巴勒斯坦", "BL"),
            CreateCountryInfo("Palestinian Administrated Areas", "Palestinian Administrated Areas", "PS"),
            CreateCountryInfo("Panama", "巴拿马", "PA"),
            CreateCountryInfo("PapuaNewCuinea", "巴布亚新几内亚", "PG"),
            CreateCountryInfo("Paraguay", "巴拉圭", "PY"),
            CreateCountryInfo("Peru", "秘鲁", "PE"),
            CreateCountryInfo("Philippines", "菲律宾", "PH"),
            CreateCountryInfo("Pitcairn", "Pitcairn", "PN"),
            CreateCountryInfo("Poland", "波兰", "PL"),
            CreateCountryInfo("Portugal", "葡萄牙", "PT"),
            CreateCountryInfo("PuertoRico", "波多黎各", "PR"),
            CreateCountryInfo("Qatar", "卡塔尔", "QA"),
            CreateCountryInfo("Republic of Ivory Coast", "科特迪瓦共和国", "KT"),
            CreateCountryInfo("Reunion", "Reunion", "RE"),
            CreateCountryInfo("Romania", "罗马尼亚", "RO"),
            CreateCountryInfo("Russia", "俄罗斯", "RU"),
            CreateCountryInfo("Rwanda", "Rwanda", "RW"),
            CreateCountryInfo("Saint Kitts and Nevis", "Saint Kitts and Nevis", "KN"),
            CreateCountryInfo("SaintVincent", "圣文森特岛", "VC"),
            CreateCountryInfo("Samoa", "Samoa", "WS"),
            CreateCountryInfo("SanMarino", "圣马力诺", "SM"),
            CreateCountryInfo("SaoTomeAndPrincipe", "圣多美和普林西比", "ST"),
            CreateCountryInfo("SaudiArabia", "沙特阿拉伯", "SA"),
            CreateCountryInfo("Senegal", "塞内加尔", "SN"),
            CreateCountryInfo("Serbia", "Serbia", "RS"),
            CreateCountryInfo("Seychelles", "塞舌尔", "SC"),
            CreateCountryInfo("SierraLeone", "塞拉利昂", "SL"),
            CreateCountryInfo("Singapore", "新加坡", "SG"),
            CreateCountryInfo("Slovakia", "斯洛伐克", "SK"),
            CreateCountryInfo("Slovenia", "斯洛文尼亚", "SI"),
            CreateCountryInfo("SolomonIs", "所罗门群岛", "SB"),
            CreateCountryInfo("Somali", "索马里", "SO"),
            CreateCountryInfo("South Georgia and the South Sandwich Islands", "South Georgia and the South Sandwich Islands", "GS"),
            CreateCountryInfo("SouthAfrica", "南非", "ZA"),
            CreateCountryInfo("Spain", "西班牙", "ES"),
            CreateCountryInfo("SriLanka", "斯里兰卡", "LK"),
            CreateCountryInfo("St. Helena", "St. Helena", "SH"),
            CreateCountryInfo("St. Pierre and Miquelon", "St. Pierre and Miquelon", "SP"),
            CreateCountryInfo("St.Lucia", "圣卢西亚", "LC"),
            CreateCountryInfo("Suriname", "苏里南", "SR"),
            CreateCountryInfo("Svalbard and Jan Mayen Islands", "Svalbard and Jan Mayen Islands", "SJ"),
            CreateCountryInfo("Swaziland", "斯威士兰", "SZ"),
            CreateCountryInfo("Sweden", "瑞典", "SE"),
            CreateCountryInfo("Switzerland", "瑞士", "CH"),
            CreateCountryInfo("Tajikstan", "塔吉克斯坦", "TJ"),
            CreateCountryInfo("Tanzania", "坦桑尼亚", "TZ"),
            CreateCountryInfo("Thailand", "泰国", "TH"),
            CreateCountryInfo("The Republic of Marshall Islands", "马绍尔群岛共和国", "MH"),
            CreateCountryInfo("Togo", "多哥", "TG"),
            CreateCountryInfo("Tokelau", "Tokelau", "TK"),
            CreateCountryInfo("Tonga", "汤加", "TO"),
            CreateCountryInfo("TrinidadAndTobago", "特立尼达和多巴哥", "TT"),
            CreateCountryInfo("Tunisia", "突尼斯", "TN"),
            CreateCountryInfo("Turkey", "土耳其", "TR"),
            CreateCountryInfo("Turkmenistan", "土库曼斯坦", "TM"),
            CreateCountryInfo("Turks and Caicos Islands", "Turks and Caicos Islands", "TC"),
            CreateCountryInfo("Tuvalu", "Tuvalu", "TV"),
            CreateCountryInfo("Uganda", "乌干达", "UG"),
            CreateCountryInfo("Ukraine", "乌克兰", "UA"),
            CreateCountryInfo("United States", "美国", "US"),
            CreateCountryInfo("United States Minor Outlying Islands", "United States Minor Outlying Islands", "UM"),
            CreateCountryInfo("UnitedArabEmirates", "阿拉伯联合酋长国", "AE"),
            CreateCountryInfo("UnitedKiongdom", "英国", "GB"),
            CreateCountryInfo("Uruguay", "乌拉圭", "UY"),
            CreateCountryInfo("Uzbekistan", "乌兹别克斯坦", "UZ"),
            CreateCountryInfo("Vanuatu", "Vanuatu", "VU"),
            CreateCountryInfo("Venezuela", "委内瑞拉", "VE"),
            CreateCountryInfo("Vietnam", "越南", "VN"),
            CreateCountryInfo("Virgin Islands (British)", "Virgin Islands (British)", "VG"),
            CreateCountryInfo("Virgin Islands (U.S.)", "Virgin Islands (U.S.)", "VI"),
            CreateCountryInfo("Wallis and Futuna Islands", "Wallis and Futuna Islands", "WF"),
            CreateCountryInfo("Western Sahara", "Western Sahara", "EH"),
            CreateCountryInfo("Yemen", "也门", "YE"),
            CreateCountryInfo("Yugoslavia", "南斯拉夫", "YU"),
            CreateCountryInfo("Zaire", "扎伊尔", "ZR"),
            CreateCountryInfo("Zambia", "赞比亚", "ZM"),
            CreateCountryInfo("Zimbabwe", "津巴布韦", "ZW")
        };

        /// <summary>
        /// Used both by the static initializer and by GetAllCountries. It sets only the three
        /// properties and checks nothing, so null or empty arguments are stored as given.
        /// </summary>
        static CountryInfo CreateCountryInfo(string name, string nameCN, string countryCode)
        {
            return new CountryInfo { Name = name, NameCN = nameCN, CountryCode = countryCode };
        }

        /// <summary>
        /// Returns a new list on every call. With isChineseLang false, the China entry gets Name
        /// "China" and the sort places it between "Chile" and "Christmas Island". With true, it
        /// gets Name "中国" and stays first, followed by HK, MO, TW and then _countryList in its
        /// written order.
        /// </summary>
        public static List<CountryInfo> GetAllCountries(bool isChineseLang)
        {
            // Only these four entries change with the language. Name switches between Chinese and
            // English while NameCN stays Chinese, which lets GetDisplayName return NameCN for them
            // in Chinese mode.
            var chinaInfo = new List<CountryInfo>
            {
                CreateCountryInfo(isChineseLang ? "中国" : "China", "中国", CODE_CN),
                CreateCountryInfo(isChineseLang ? "中国香港" : "Hong Kong, China", "中国香港", CODE_HK),
                CreateCountryInfo(isChineseLang ? "中国澳门" : "Macao, China", "中国澳门", CODE_MO),
                CreateCountryInfo(isChineseLang ? "中国台湾" : "Taiwan, China", "中国台湾", CODE_TW),
            };
            // AddRange copies references into the new list, so the shared static objects appear in
            // the result while _countryList itself is left unchanged.
            chinaInfo.AddRange(_countryList);
            if (!isChineseLang)
            {
                // OrderBy is stable and uses the current culture's default string comparison. The
                // China-region entries move to their alphabetical places; for example, "Hong Kong,
                // China" falls between "Honduras" and "Hungary".
                return chinaInfo.OrderBy(c => c.Name).ToList();
            }

            // No sort is done in Chinese mode. The China-region entries stay on top and the rest
            // keep their written order, since their Name values are still English.
            return chinaInfo;
        }

        /// <summary>
        /// Finds one entry by exact code. Each call rebuilds and sorts the whole English-mode list,
        /// so China-region results carry English names; GetCountryInfo("HK").Name is "Hong Kong,
        /// China". If a code appeared twice, the first one in sorted order would be returned.
        /// </summary>
        public static CountryInfo GetCountryInfo(string countryCode)
        {
            // Null and empty codes return null here, without building or sorting the list.
            if (string.IsNullOrEmpty(countryCode))
                return null;

            // The == comparison is ordinal and case-sensitive, so "cn", " CN" or an unknown code
            // yields null rather than an entry.
            return GetAllCountries(false).FirstOrDefault(c => c.CountryCode == countryCode);
        }

        /// <summary>
        /// Returns a newly built entry on each call, with Name "China" and NameCN "中国", because the
        /// lookup searches the English-mode list.
        /// </summary>
        public static CountryInfo GetChinaInfo()
        {
            return GetCountryInfo(CODE_CN);
        }

        /// <summary>
        /// Extension method on CountryInfo. Called on null, it throws NullReferenceException in
        /// both modes: from reading CountryCode when isChineseLang is true, or Name when it is
        /// false.
        /// </summary>
        public static string GetDisplayName(this CountryInfo countryInfo, bool isChineseLang)
        {
            if (isChineseLang)
            {
                // Only the four China-region codes get the Chinese name. Every other entry returns
                // Name even in Chinese mode, so Japan gives "Japan" rather than "日本".
                if (countryInfo.CountryCode == CODE_CN
                     || countryInfo.CountryCode == CODE_HK
                     || countryInfo.CountryCode == CODE_MO
                     || countryInfo.CountryCode == CODE_TW)
                {
                    return countryInfo.NameCN;
                }
            }

            // Reached in English mode and for all codes outside the four China-region ones. Name
            // is returned as stored, so a China-region entry taken from GetAllCountries(true)
            // already holds Chinese here.
            return countryInfo.Name;
        }
    }

    /// <summary>
    /// Plain mutable holder with no validation and no equality override, so two entries with the
    /// same code are still different objects.
    /// </summary>
    public class CountryInfo
    {
        /// <summary>
        /// English text for entries from _countryList; for the China-region entries, English or
        /// Chinese depending on the flag they were built with.
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// Chinese name. Some entries hold English text here instead, for example "Bhutan".
        /// </summary>
        public string NameCN { get; set; }
        /// <summary>
        /// Two-letter code, matched exactly by GetCountryInfo and GetDisplayName.
        /// </summary>
        public string CountryCode { get; set; }
    }
}
