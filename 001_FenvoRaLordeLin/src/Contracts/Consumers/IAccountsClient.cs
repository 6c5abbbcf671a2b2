/*
 * Declares the five sign-in calls that AccountsClient implements as POSTs to Account/ routes. Each
 * returns an ApiResponseWrapper, and the forgot, reset and register pages check its
 * IsSuccessStatusCode before reading Payload or ApiErrorResponse.
 */
using FenvoRa.LordeLin.Features.Identity.Account.Commands.ConfirmEmail;
using FenvoRa.LordeLin.Features.Identity.Account.Commands.ForgotPassword;
using FenvoRa.LordeLin.Features.Identity.Account.Commands.Login;
using FenvoRa.LordeLin.Features.Identity.Account.Commands.Register;
using FenvoRa.LordeLin.Features.Identity.Account.Commands.ResetPassword;
using FenvoRa.LordeLin.Models;

namespace FenvoRa.LordeLin.Contracts.Consumers
{
    public interface IAccountsClient
    {
        /// <summary>
        /// Only Login carries a typed payload. The rest return the server's message text.
        /// </summary>
        Task<ApiResponseWrapper<LoginResponse>> Login(LoginCommand request);

        Task<ApiResponseWrapper<string>> Register(RegisterCommand request);

        Task<ApiResponseWrapper<string>> ConfirmEmail(ConfirmEmailCommand request);

        Task<ApiResponseWrapper<string>> ForgotPassword(ForgotPasswordCommand request);

        Task<ApiResponseWrapper<string>> ResetPassword(ResetPasswordCommand request);
    }
}
