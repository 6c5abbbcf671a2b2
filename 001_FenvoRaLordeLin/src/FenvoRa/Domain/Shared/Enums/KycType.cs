/*
 * The kinds of customer a KYC setting is for.
 */
namespace FenvoRa.Domain.Shared.Enums
{
    public enum KycType
    {
        Individual,
        MarginTradingCryptoIndividual,
        Business,
        MarginTradingCryptoBusiness
    }
}
