/*
 * Wraps the backend's routes for the signed-in user's own account (Manage/*) as typed calls
 * through IHttpService.
 */
using FenvoRa.LordeLin.Contracts.Consumers;
using FenvoRa.LordeLin.Contracts.Services;
using FenvoRa.LordeLin.Features.Identity.Manage.Commands.ChangeEmail;
using FenvoRa.LordeLin.Features.Identity.Manage.Commands.ChangePassword;
using FenvoRa.LordeLin.Features.Identity.Manage.Commands.ConfirmEmailChange;
using FenvoRa.LordeLin.Features.Identity.Manage.Commands.EnableAuthenticator;
using FenvoRa.LordeLin.Features.Identity.Manage.Commands.ResetAuthenticator;
using FenvoRa.LordeLin.Features.Identity.Manage.Commands.SetPassword;
using FenvoRa.LordeLin.Features.Identity.Manage.Commands.UpdateUserProfile;
using FenvoRa.LordeLin.Features.Identity.Manage.Queries.GetTwoFactorAuthentication;
using FenvoRa.LordeLin.Features.Identity.Manage.Queries.GetUser;
using FenvoRa.LordeLin.Models;

namespace FenvoRa.LordeLin.Consumers
{
    /// <summary>
    /// Each method awaits one IHttpService call on a Manage/ route and returns its wrapper as it
    /// is. The verb depends on the route: GET for the two reads, PUT for the profile, form data for
    /// the avatar, DELETE for the account, and POST for the rest.
    /// </summary>
    public class ManageClient : IManageClient
    {
        /// <summary>
        /// The only field. No state is kept between calls.
        /// </summary>
        private readonly IHttpService _httpService;

        public ManageClient(IHttpService httpService)
        {
            _httpService = httpService;
        }

        public async Task<ApiResponseWrapper<CurrentUserForEdit>> GetUser()
        {
            // A GET with no parameters; the route on its own names what is read.
            return await _httpService.Get<CurrentUserForEdit>("Manage/GetUser");
        }

        public async Task<ApiResponseWrapper<string>> UpdateUserProfile(UpdateUserProfileCommand request)
        {
            // Uses PUT where the other commands use POST. The command travels as the request body.
            return await _httpService.Put<UpdateUserProfileCommand, string>("Manage/UpdateUserProfile", request);
        }

        public async Task<ApiResponseWrapper<string>> UpdateUserAvatar(MultipartFormDataContent request)
        {
            // The caller builds the multipart body, and it is sent as it is through PostFormData,
            // whose TRequest must be an HttpContent. No cancellation token is passed, so the
            // upload cannot be cancelled from here.
            return await _httpService.PostFormData<MultipartFormDataContent, string>("Manage/UpdateUserAvatar", request);
        }

        public async Task<ApiResponseWrapper<string>> ChangeEmail(ChangeEmailCommand request)
        {
            // The command goes out as a POST body, and only the server's message string comes
            // back.
            return await _httpService.Post<ChangeEmailCommand, string>("Manage/ChangeEmail", request);
        }

        public async Task<ApiResponseWrapper<string>> ConfirmEmailChange(ConfirmEmailChangeCommand request)
        {
            return await _httpService.Post<ConfirmEmailChangeCommand, string>("Manage/ConfirmEmailChange", request);
        }

        public async Task<ApiResponseWrapper<string>> ChangePassword(ChangePasswordCommand request)
        {
            return await _httpService.Post<ChangePasswordCommand, string>("Manage/ChangePassword", request);
        }

        public async Task<ApiResponseWrapper<string>> SetPassword(SetPasswordCommand request)
        {
            return await _httpService.Post<SetPasswordCommand, string>("Manage/SetPassword", request);
        }

        public async Task<ApiResponseWrapper<TwoFactorAuthenticationInfo>> GetTwoFactorAuthentication()
        {
            return await _httpService.Get<TwoFactorAuthenticationInfo>("Manage/GetTwoFactorAuthentication");
        }

        /// <summary>
        /// One of only two commands here with a typed payload, EnableAuthenticatorResponse. The
        /// other commands return a string.
        /// </summary>
        public async Task<ApiResponseWrapper<EnableAuthenticatorResponse>> EnableAuthenticator(EnableAuthenticatorCommand request)
        {
            return await _httpService.Post<EnableAuthenticatorCommand, EnableAuthenticatorResponse>("Manage/EnableAuthenticator", request);
        }

        public async Task<ApiResponseWrapper<ResetAuthenticatorResponse>> ResetAuthenticator()
        {
            // Uses the Post overload with no body, so only the route is sent. A typed
            // ResetAuthenticatorResponse comes back.
            return await _httpService.Post<ResetAuthenticatorResponse>("Manage/ResetAuthenticator");
        }

        public async Task<ApiResponseWrapper<string>> Disable2Fa()
        {
            // Also a bodiless POST, but its payload is just the server's message string.
            return await _httpService.Post<string>("Manage/Disable2Fa");
        }

        public async Task<ApiResponseWrapper<string>> DeleteAccount()
        {
            // No id or body is sent; the route alone forms the request.
            return await _httpService.Delete<string>("Manage/DeleteAccount");
        }
    }
}
