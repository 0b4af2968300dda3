/*
 * Pairs a domain with one IP address as a plain data holder.
 */
namespace Rentetra.SDK.Model
{
    public class BlackIPModel
    {
        public string Domain { get; set; }
        public string IP { get; set; }
    }
}
