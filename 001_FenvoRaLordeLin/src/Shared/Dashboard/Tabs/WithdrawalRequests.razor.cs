/*
 * Holds three fixed sample withdrawal requests in a private list for the withdrawal tab to show.
 * Each one is a nested WithdrawalRequest with an account number, amount, request date and status
 * text.
 */
using MudBlazor;
using System;
using System.Collections.Generic;

namespace FenvoRa.LordeLin.Shared.Dashboard.Tabs;

public partial class WithdrawalRequests
{
    private List<WithdrawalRequest> withdrawalRequests = new List<WithdrawalRequest>
    {
        new WithdrawalRequest
        {
            AccountNumber = 7, Amount = 1000, RequestedDate = new DateTime(2022, 2, 1), Status = "Pending"
        },
        new WithdrawalRequest
        {
            AccountNumber = 8, Amount = 2000, RequestedDate = new DateTime(2022, 2, 5), Status = "Completed"
        },
        new WithdrawalRequest
        {
            AccountNumber = 9, Amount = 1500, RequestedDate = new DateTime(2022, 2, 10), Status = "Rejected"
        },
    };
    public class WithdrawalRequest
    {
        public int AccountNumber { get; set; }
        /// <summary>
        /// Amount is a decimal, so money values keep exact decimal fractions.
        /// </summary>
        public decimal Amount { get; set; }
        public DateTime RequestedDate { get; set; }
        public string Status { get; set; }
    }
}
