/*
 * Client names kept as constants so every use spells them identically.
 */
namespace FenvoRa.LordeLin.Models
{
    public class HttpClientType
    {
        public const string DefaultClient = "DefaultClient";
        public const string ExternalAuthClient = "ExternalAuthClient";
    }

}
