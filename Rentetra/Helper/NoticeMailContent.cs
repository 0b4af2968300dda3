/*
 * Holds fixed greeting, body and closing strings for a notice mail, one set per language, grouped
 * by culture-style prefixes. Each body string has one {0} placeholder, which receives a website
 * link when the text is passed through string.Format. Within these files,
 * NoticeMailHelper.GetMailContent reads EnUsContent and appends it as a second, English paragraph
 * when the app language is not treated as English-only. The headers and closings have no
 * placeholders and can be used without formatting.
 */
using Branenor.Portable.Business;
using Branenor.Portable.Model;
using Rentetra.Comm;
using Rentetra.Dependencies;

namespace Rentetra.Helper
{
    /// <summary>
    /// Every member is a compile-time constant, so it is referenced through the class name. C#
    /// copies constant values into each assembly that uses them, so changing a value needs those
    /// callers to be rebuilt.
    /// </summary>
    public class NoticeMailContent
    {
        /// <summary>
        /// Greetings open the mail before the body. The ZhCn and ZhTw entries use the same "Hi," as
        /// English.
        /// </summary>
        public const string ZhCnHeader = "Hi,";
        public const string EnUsHeader = "Hi,";
        public const string ZhTwHeader = "Hi,";
        public const string EsEsHeader = "Hola,";
        public const string HiInHeader = "नमस्ते,";
        public const string PtBrHeader = "Oi,";
        public const string RuRuHeader = "Привет,";
        public const string JpJpHeader = "こんにちは、";
        public const string DeDeHeader = "Hallo,";
        public const string ViVnHeader = "Chào,";
        public const string KoKrHeader = "안녕하세요,";
        public const string FrFrHeader = "Salut,";
        public const string TrTrHeader = "Merhaba,";
        public const string ItItHeader = "Ciao,";
        public const string PlPlHeader = "Cześć,";

        #region 邮件内容
        /// <summary>
        /// Each body must keep exactly one {0} and no other braces. GetMailContent formats the
        /// whole assembled mail with a single argument, so a stray brace in an appended body makes
        /// string.Format throw and the notice is not sent.
        /// </summary>
        public const string ZhCnContent = "我使用密信给您发了一封加密邮件，您需要安装密信才能打开，请访问密信官网：{0} 下载安装所需的APP版本，谢谢。";
        public const string EnUsContent = "I have used TelneLia APP to send an encrypted email to you, you need to install this APP to read this important encrypted email. Please visit TelneLia website: {0} to download and install TelneLia APP, thanks.";
        public const string ZhTwContent = "我使用密信給您發了一封加密郵件，您需要安裝密信才能打開，請訪問密信官網：{0} 下載安裝所需的APP版本，謝謝。";
        public const string EsEsContent = "He usado TelneLia para enviarle un correo electrónico cifrado, necesita instalar esta aplicación para leer este importante correo electrónico cifrado. Visite el sitio web de TelneLia: {0} para descargar e instalar la aplicación TelneLia, gracias.";
        public const string HiInContent = "मैंने आपको एक एन्क्रिप्टेड ईमेल भेजने के लिए TelneLia का उपयोग किया है, आपको इस महत्वपूर्ण एन्क्रिप्टेड ईमेल को पढ़ने के लिए इस एप्लिकेशन को इंस्टॉल करना होगा। TelneLia वेबसाइट पर जाएं: {0} डाउनलोड करें और TelneLia एप्लिकेशन इंस्टॉल करें, धन्यवाद।";
        public const string PtBrContent = "Eu usei TelneLia para enviar-lhe um e-mail criptografado, você precisa instalar este aplicativo para ler este importante e-mail criptografado. Visite o site da TelneLia: {0} para baixar e instalar o aplicativo TelneLia, obrigado.";
        public const string RuRuContent = "Я использовал TelneLia для отправки вам зашифрованного письма, вам нужно установить это приложение, чтобы прочитать это важное зашифрованное письмо Посетите сайт TelneLia: {0} , чтобы загрузить и установить приложение TelneLia, спасибо.";
        public const string JpJpContent = "私はあなたに暗号化されたEメールを送るためにMeSignを使いました、あなたはこの重要な暗号化されたEメールを読むためにこのアプリケーションをインストールする必要があります。 MeSignのWebサイト（{0}）にアクセスして、MeSignアプリケーションをダウンロードしてインストールしてください。";
        public const string DeDeContent = "Ich habe TelneLia verwendet, um Ihnen eine verschlüsselte E-Mail zu senden. Sie müssen diese Anwendung installieren, um diese wichtige verschlüsselte E-Mail lesen zu können. Besuchen Sie die TelneLia-Website: {0} , um die TelneLia-Anwendung herunterzuladen und zu installieren. Danke.";
        public const string ViVnContent = "Tôi đã sử dụng TelneLia để gửi cho bạn một email được mã hóa, bạn cần cài đặt ứng dụng này để đọc email được mã hóa quan trọng này. Truy cập trang web TelneLia: {0} để tải xuống và cài đặt ứng dụng TelneLia, cảm ơn.";
        public const string KoKrContent = "MeSign를 사용하여 암호화 된 전자 메일을 보내려면 중요한 암호화 전자 메일을 읽으려면이 응용 프로그램을 설치해야합니다. TelneLia 웹 사이트 ({0})를 방문하여 TelneLia 응용 프로그램을 다운로드하고 설치하십시오.";
        public const string FrFrContent = "J'ai utilisé TelneLia pour vous envoyer un email crypté, vous devez installer cette application pour pouvoir lire cet email crypté important. Visitez le site Web de TelneLia: {0} pour télécharger et installer l'application TelneLia, merci.";
        public const string TrTrContent = "Size şifreli bir e-posta göndermek için TelneLia kullandım, bu önemli şifreli e-postayı okumak için bu uygulamayı yüklemeniz gerekir. TelneLia uygulamasını indirmek ve yüklemek için TelneLia web sitesini ziyaret edin: {0} . Teşekkürler.";
        public const string ItItContent = "Ho usato TelneLia per l'invio di una e-mail crittografata, è necessario installare questa applicazione per leggere questa importante e-mail crittografata. Visita il sito Web di TelneLia: {0} per scaricare e installare l'applicazione TelneLia, grazie.";
        public const string PlPlContent = "Użyłem TelneLia do wysłania Ci zaszyfrowanej wiadomości e-mail, musisz zainstalować tę aplikację, aby przeczytać tę ważną zaszyfrowaną wiadomość e-mail. Odwiedź witrynę TelneLia: {0} , aby pobrać i zainstalować aplikację TelneLia, dzięki.";
        #endregion

        /// <summary>
        /// Closings follow the body. The Chinese entries share "Best Regards," with English.
        /// </summary>
        public const string ZhCnTail = "Best Regards,";
        public const string EnUsTail = "Best Regards,";
        public const string ZhTwTail = "Best Regards,";
        public const string EsEsTail = "Atentamente,";
        public const string HiInTail = "सादर,";
        public const string PtBrTail = "Cumprimentos,";
        public const string RuRuTail = "С уважением,";
        public const string JpJpTail = "宜しくお願いします、";
        public const string DeDeTail = "Freundliche Grüße,";
        public const string ViVnTail = "Trân trọng,";
        public const string KoKrTail = "친애하는,";
        public const string FrFrTail = "Meilleures salutations,";
        public const string TrTrTail = "Saygılarımla,";
        public const string ItItTail = "I migliori saluti,";
        public const string PlPlTail = "Z poważaniem,";
    }
}
