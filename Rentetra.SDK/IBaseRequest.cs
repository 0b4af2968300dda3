namespace Rentetra.SDK
{
    /// <summary>
    /// Every request, whatever its response type: the client picks the server address and
    /// builds the HttpClient from it.
    /// </summary>
    public interface IBaseRequest
    {
    }
}
