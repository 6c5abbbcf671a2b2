/*
 * The signed-in user's own account: profile, avatar, e-mail, password, two-factor sign-in and
 * closing the account.
 */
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

namespace FenvoRa.LordeLin.Contracts.Consumers
{
    /// <summary>
    /// ManageClient implements this by mapping each call onto one Manage/ route.
    /// </summary>
    public interface IManageClient
    {
        /// <summary>
        /// GetUser and GetTwoFactorAuthentication are the only parameterless reads; the other calls
        /// change the account.
        /// </summary>
        Task<ApiResponseWrapper<CurrentUserForEdit>> GetUser();

        Task<ApiResponseWrapper<string>> UpdateUserProfile(UpdateUserProfileCommand request);

        /// <summary>
        /// The avatar is passed as multipart content built by the caller, not as a command object.
        /// </summary>
        Task<ApiResponseWrapper<string>> UpdateUserAvatar(MultipartFormDataContent request);

        Task<ApiResponseWrapper<string>> ChangeEmail(ChangeEmailCommand request);

        Task<ApiResponseWrapper<string>> ConfirmEmailChange(ConfirmEmailChangeCommand request);

        Task<ApiResponseWrapper<string>> ChangePassword(ChangePasswordCommand request);

        Task<ApiResponseWrapper<string>> SetPassword(SetPasswordCommand request);

        Task<ApiResponseWrapper<TwoFactorAuthenticationInfo>> GetTwoFactorAuthentication();

        /// <summary>
        /// Enable and reset are the only commands with typed payloads. The other commands answer
        /// with the server's message string.
        /// </summary>
        Task<ApiResponseWrapper<EnableAuthenticatorResponse>> EnableAuthenticator(EnableAuthenticatorCommand request);

        /// <summary>
        /// ResetAuthenticator, Disable2Fa and DeleteAccount take no input at all, so the route
        /// alone tells the server what to do.
        /// </summary>
        Task<ApiResponseWrapper<ResetAuthenticatorResponse>> ResetAuthenticator();

        Task<ApiResponseWrapper<string>> Disable2Fa();

        Task<ApiResponseWrapper<string>> DeleteAccount();
    }
}
