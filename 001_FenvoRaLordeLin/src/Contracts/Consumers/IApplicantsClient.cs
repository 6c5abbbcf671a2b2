/*
 * The applicants consumer the plan, broker, KYC and verification pages inject; none calls it.
 */
namespace FenvoRa.LordeLin.Contracts.Consumers
{
    public interface IApplicantsClient
    {
    }
}
