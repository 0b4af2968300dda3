/*
 * Pairs each supported interface language's native display name with its culture code, as const
 * strings. Each pair shares a stem; for example, ZhCn holds the display name and ZhCnShort holds
 * "zh-CN". Display names are in their own scripts, so a match on them needs the exact characters.
 */
namespace Branenor.Portable.ComConst
{
    public class LanguageConst
    {
        public const string ZhCn = "简体中文";
        public const string ZhCnShort = "zh-CN";

        public const string EnUs = "English";
        public const string EnUsShort = "en-US";

        public const string ZhTw = "繁体中文";
        public const string ZhTwShort = "zh-TW";

        public const string EsEs = "Español";
        public const string EsEsShort = "es-ES";

        public const string HiIn = "हिन्दी";
        public const string HiInShort = "hi-IN";

        public const string PtBr = "Português";
        public const string PtBrShort = "pt-BR";

        public const string RuRu = "Русский";
        public const string RuRuShort = "ru-RU";

        /// <summary>
        /// The code is ja-JP, not jp-JP: ja is the ISO 639 code for Japanese, and JP is the
        /// country.
        /// </summary>
        public const string JpJp = "日本語";
        public const string JpJpShort = "ja-JP";

        public const string DeDe = "Deutsch";
        public const string DeDeShort = "de-DE";

        public const string ViVn = "Tiếng Việt";
        public const string ViVnShort = "vi-VN";

        public const string KoKr = "한국어";
        public const string KoKrShort = "ko-KR";

        public const string FrFr = "Français";
        public const string FrFrShort = "fr-FR";

        public const string TrTr = "Türkçe";
        public const string TrTrShort = "tr-TR";


        public const string ItIt = "Italiano";
        public const string ItItShort = "it-IT";

        public const string PlPl = "Polski";
        public const string PlPlShort = "pl-PL";
    }
}
