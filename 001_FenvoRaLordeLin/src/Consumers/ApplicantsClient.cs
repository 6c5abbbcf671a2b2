/*
 * Implements IApplicantsClient with no members, because the interface declares none.
 */
using FenvoRa.LordeLin.Contracts.Consumers;

namespace FenvoRa.LordeLin.Consumers
{
    public class ApplicantsClient : IApplicantsClient
    {
    }
}
