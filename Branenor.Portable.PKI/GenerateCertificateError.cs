/*
 * Certificate generation failures; None is 4, so default(GenerateCertificateError) is
 * GenerateKeyFail.
 */
namespace Branenor.Portable.PKI
{
    public enum GenerateCertificateError
    {
        GenerateKeyFail,
        GenerateCertificateFail,
        GenerateAlgFail,
        GeneratePKCS12Fail,

        None
    }
}
