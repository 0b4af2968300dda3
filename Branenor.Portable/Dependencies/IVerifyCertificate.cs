/*
 * Contract that returns whether verification by an authority ID string succeeds.
 */
namespace Branenor.Portable.Dependencies
{
    public interface IVerifyCertificate
    {
        bool VerifyCertificateByAuthrityID(string id);
    }
}
