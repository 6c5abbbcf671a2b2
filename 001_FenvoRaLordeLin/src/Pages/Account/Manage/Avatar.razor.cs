/*
 * The Avatar tab: shows the signed-in user's picture (claim AvatarUri, or the blank /user.png)
 * and uploads a new one. After an upload the tokens are renewed so the new picture's address
 * reaches the claims, and with them this tab and the account menu.
 */
using System.Net.Http.Headers;
using FenvoRa.LordeLin.Providers;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Forms;

namespace FenvoRa.LordeLin.Pages.Account.Manage;

public partial class Avatar
{
    private const long MaxFileSize = 5242880;

    [Inject]
    private SnackbarApiExceptionProvider SnackbarApiExceptionProvider { get; set; } = null!;

    [Inject]
    private ISnackbar Snackbar { get; set; } = null!;

    [Inject]
    private IManageClient ManageClient { get; set; } = null!;

    [Inject]
    private IRefreshTokenService RefreshTokenService { get; set; } = null!;

    [CascadingParameter]
    private Task<AuthenticationState> AuthenticationState { get; set; } = null!;

    private string AvatarUri { get; set; }

    protected override async Task OnParametersSetAsync()
    {
        var avatarUri = (await AuthenticationState).User.FindFirst("AvatarUri")?.Value;
        AvatarUri = string.IsNullOrWhiteSpace(avatarUri) ? "/user.png" : avatarUri;
    }

    private async Task UploadAvatar(IBrowserFile file)
    {
        var fileContent = new StreamContent(file.OpenReadStream(MaxFileSize));
        fileContent.Headers.ContentType = new MediaTypeHeaderValue(string.IsNullOrEmpty(file.ContentType) ? "application/octet-stream" : file.ContentType);
        using var formData = new MultipartFormDataContent { { fileContent, "File", file.Name } };

        var response = await ManageClient.UpdateUserAvatar(formData);
        if (response.IsSuccessStatusCode)
        {
            Snackbar.Add(response.Payload, Severity.Success);
            await RefreshTokenService.TryRefreshToken();
        }
        else
        {
            SnackbarApiExceptionProvider.ShowErrors(response.ApiErrorResponse);
        }
    }
}
