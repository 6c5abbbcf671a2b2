/*
 * Loads the current user's editable profile when the page starts. The edited name, surname, job
 * title and phone number are then sent back as an update command. On success the API's message is
 * shown and the tokens are refreshed. On failure the API errors are attached to the form fields
 * and also shown in a snackbar.
 */
using FenvoRa.AppResources;
using FenvoRa.LordeLin.Consumers;
using FenvoRa.LordeLin.Contracts.Consumers;
using FenvoRa.LordeLin.Features.Identity.Manage.Commands.UpdateUserProfile;
using FenvoRa.LordeLin.Features.Identity.Manage.Queries.GetUser;
using FenvoRa.LordeLin.Helpers;
using FenvoRa.LordeLin.Models;
using FenvoRa.LordeLin.Providers;
using Microsoft.AspNetCore.Components.Forms;
using MudBlazor;

namespace FenvoRa.LordeLin.Pages.Account.Manage;

public partial class Profile
{
    [Inject]
    private SnackbarApiExceptionProvider SnackbarApiExceptionProvider { get; set; } = null!;

    [Inject]
    private ISnackbar Snackbar { get; set; } = null!;

    [Inject]
    private IManageClient ManageClient { get; set; } = null!;

    [Inject]
    private IRefreshTokenService RefreshTokenService { get; set; } = null!;

    private EditContextApiExceptionFallback? EditContextApiExceptionFallback { get; set; }

    /// <summary>
    /// Stays null until the load succeeds; UpdateUserProfile reads the edited values from this
    /// object.
    /// </summary>
    private CurrentUserForEdit? UserForEdit { get; set; }

    protected override async Task OnInitializedAsync()
    {
        ApiResponseWrapper<CurrentUserForEdit> userResponse = await ManageClient.GetUser();
        if (userResponse.IsSuccessStatusCode)
        {
            UserForEdit = userResponse.Payload;

        }
        else
        {
            SnackbarApiExceptionProvider.ShowErrors(userResponse.ApiErrorResponse);
        }
    }

    private async Task UpdateUserProfile()
    {
        // Only these four fields are sent; other properties of the loaded user are not part of the
        // update.
        var updateUserProfileCommand = new UpdateUserProfileCommand
  
           {
                Name = UserForEdit.Name,
                Surname = UserForEdit.Surname,
                JobTitle = UserForEdit.JobTitle,
                PhoneNumber = UserForEdit.PhoneNumber
          };

        ApiResponseWrapper<string> updateUserResponse = await ManageClient.UpdateUserProfile(updateUserProfileCommand);
        if (updateUserResponse.IsSuccessStatusCode)
        {
            // The success text is the string payload returned by the API, not a local resource.
            Snackbar.Add(updateUserResponse.Payload, Severity.Success);
            // New tokens carry the new name to the account menu.
            await RefreshTokenService.TryRefreshToken();

        }
        else
        {
            // Field errors go to the edit context first so they appear next to the inputs, and the
            // snackbar then shows the errors from the same response.
            EditContextApiExceptionFallback.PopulateFormErrors(updateUserResponse.ApiErrorResponse);
            SnackbarApiExceptionProvider.ShowErrors(updateUserResponse.ApiErrorResponse);
        }
    }
}
