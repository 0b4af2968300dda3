/*
 * Holds a fixed consent notice shown before face-liveness identity verification.
 */
namespace Rentetra.Identity.Agreement
{
	public class AgreementConst
	{
        public static readonly string Baidu_FaceLiveness_Agreement = "密信将调用百度人脸识别验证系统验证您的真实身份，如果您选择继续表示您已经同意百度和密信的隐私保护条款。您可以选择放弃，则采用其他方式完成身份认证。";
	}
}
