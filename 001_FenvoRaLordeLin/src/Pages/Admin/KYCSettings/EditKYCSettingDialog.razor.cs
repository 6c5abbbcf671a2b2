/*
 * Edits one KYC setting in a dialog. When id is non-zero, OnInitializedAsync loads the setting
 * into KYCSettingForEditVm, which the form binds to; a failed load keeps the empty default model.
 * A valid submit sends the edited fields through UpdateKYCSetting. The dialog then closes either
 * way: with an Ok(true) result on success, or plainly after showing the API errors in the
 * snackbar.
 */
using FenvoRa.LordeLin.Contracts.Consumers;
using FenvoRa.LordeLin.Helpers;
using FenvoRa.Application.Shared;
using FenvoRa.LordeLin.Providers;
using Microsoft.AspNetCore.Components.Forms;
using MudBlazor;


namespace FenvoRa.LordeLin.Pages.Admin.KYCSettings;

public partial class EditKYCSettingDialog
{
    [CascadingParameter] private MudDialogInstance MudDialog { get; set; }

    [Parameter] public int id { get; set; }

    [Inject] private IKYCSettingsClient KYCSettingsClient { get; set; } = null!;

    [Inject] private SnackbarApiExceptionProvider SnackbarApiExceptionProvider { get; set; } = null!;

    
    private CreateOrEditKYCSettingDto KYCSettingForEditVm { get; set; } = new();
    
    private EditContextApiExceptionFallback EditContextApiExceptionFallback { get; set; }

    protected override async Task OnInitializedAsync()
    {
        if (id != 0)
        {
            var response = await KYCSettingsClient.GetKYCSetting(id);

            if (response.IsSuccessStatusCode)
            {
                KYCSettingForEditVm = response.Payload;
            }
        }
    }


    private async Task SubmitForm()
    {
        // The id parameter, not the loaded model's Id, decides which record is updated; with id 0
        // the dto is sent with Id 0.
        var createOrEditKYCCommand = new CreateOrEditKYCSettingDto
        {
            Id = id,
            Name = KYCSettingForEditVm.Name,
            Type = KYCSettingForEditVm.Type,
            IsRequiredSelfie = KYCSettingForEditVm.IsRequiredSelfie,
            IsRequiredFrontImage = KYCSettingForEditVm.IsRequiredFrontImage,
            IsRequiredBackImage = KYCSettingForEditVm.IsRequiredBackImage,
            IsActive = KYCSettingForEditVm.IsActive
        };

        var response = await KYCSettingsClient.UpdateKYCSetting(createOrEditKYCCommand);

        if (response.IsSuccessStatusCode)
        {
            MudDialog.Close(DialogResult.Ok(true));
        }
        else
        {
            SnackbarApiExceptionProvider.ShowErrors(response.ApiErrorResponse);
            MudDialog.Close();
        }
    }
}
