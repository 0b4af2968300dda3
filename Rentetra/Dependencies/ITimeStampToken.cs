/*
 * Declares sending request bytes to a TSA URL and returning the response bytes.
 */
namespace Rentetra.Dependencies
{
    public interface ITimeStampToken
    {
        byte[] GetTSA(byte[] requestBytes, string tsaUrl);
    }
}
