/*
 * Wraps the backend's sign-in endpoints (Account/*) as typed calls through IHttpService.
 */
using FenvoRa.LordeLin.Contracts.Consumers;
using FenvoRa.LordeLin.Contracts.Services;
using FenvoRa.LordeLin.Features.Identity.Account.Commands.ConfirmEmail;
using FenvoRa.LordeLin.Features.Identity.Account.Commands.ForgotPassword;
using FenvoRa.LordeLin.Features.Identity.Account.Commands.Login;
using FenvoRa.LordeLin.Features.Identity.Account.Commands.Register;
using FenvoRa.LordeLin.Features.Identity.Account.Commands.ResetPassword;
using FenvoRa.LordeLin.Models;

namespace FenvoRa.LordeLin.Consumers
{
    /// <summary>
    /// Each method awaits exactly one POST to an Account/ route with the command as the body and
    /// hands back the wrapper unchanged. None of them inspect the answer, so callers decide what to
    /// do based on IsSuccessStatusCode.
    /// </summary>
    public class AccountsClient : IAccountsClient
    {
        /// <summary>
        /// The only field, shared by every call. Nothing else is kept between calls.
        /// </summary>
        private readonly IHttpService _httpService;

        public AccountsClient(IHttpService httpService)
        {
            _httpService = httpService;
        }

        /// <summary>
        /// Login is the only call here with a typed payload, LoginResponse. The other four return
        /// the server's answer as a string.
        /// </summary>
        public async Task<ApiResponseWrapper<LoginResponse>> Login(LoginCommand request)
        {
            // The route is relative and no client name is passed, so IHttpService falls back to
            // its default, HttpClientType.DefaultClient.
            return await _httpService.Post<LoginCommand, LoginResponse>("Account/Login", request);
        }

        public async Task<ApiResponseWrapper<string>> Register(RegisterCommand request)
        {
            return await _httpService.Post<RegisterCommand, string>("Account/Register", request);
        }

        public async Task<ApiResponseWrapper<string>> ConfirmEmail(ConfirmEmailCommand request)
        {
            return await _httpService.Post<ConfirmEmailCommand, string>("Account/ConfirmEmail", request);
        }

        public async Task<ApiResponseWrapper<string>> ForgotPassword(ForgotPasswordCommand request)
        {
            return await _httpService.Post<ForgotPasswordCommand, string>("Account/ForgotPassword", request);
        }

        public async Task<ApiResponseWrapper<string>> ResetPassword(ResetPasswordCommand request)
        {
            return await _httpService.Post<ResetPasswordCommand, string>("Account/ResetPassword", request);
        }
    }
}
