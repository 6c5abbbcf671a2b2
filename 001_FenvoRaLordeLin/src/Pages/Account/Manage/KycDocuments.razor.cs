/*
 * Loads KYC verification records and KYC setting items from a single API call when the page
 * starts, and keeps both lists for the page to render. Choosing a setting opens a full-screen
 * upload dialog for it. If that dialog closes without being cancelled, the same load runs again so
 * the lists include the new upload. A failed call leaves the previous lists in place and reports
 * the API errors through a snackbar.
 */
using FenvoRa.Application.Shared.Common;
using FenvoRa.Application.Shared.KYCSetting;
using FenvoRa.Application.Shared.KycVerifications;
using FenvoRa.LordeLin.Consumers;
using FenvoRa.LordeLin.Contracts.Consumers;
using FenvoRa.LordeLin.Contracts.Services;
using FenvoRa.LordeLin.Models;
using FenvoRa.LordeLin.Providers;
using MudBlazor;
using System.Collections.Immutable;

namespace FenvoRa.LordeLin.Pages.Account.Manage;

public partial class KycDocuments
{
    [Inject]
    private SnackbarApiExceptionProvider SnackbarApiExceptionProvider { get; set; } = null!;

    [Inject]
    private NavigationManager NavigationManager { get; set; }

    [Inject]
    private ISnackbar Snackbar { get; set; }

    [Inject]
    private IBreadcrumbService BreadcrumbService { get; set; }

    [Inject]
    private IDialogService DialogService { get; set; }

    [Inject]
    private IKycVerificationClient KycVerificationClient { get; set; } = null!;


    /// <summary>
    /// Holds the last successful response; both lists below are copied from it together, so they
    /// come from the same call.
    /// </summary>
    GetKycVerificationsResponse GetKycVerificationResponse { get; set; } = new();
    public GetAllRecordInput GetKycVerificationQuery { get; set; } = new();

    public List<KycVerificationDto> kycDocumentList { get; set; } = new();

    public List<KycSettingDto> kycSettingItems { get; set; } = new();


    protected override async Task OnInitializedAsync()
    {


        await LoadData();
    }
    public async Task LoadData()
    {
        ApiResponseWrapper<GetKycVerificationsResponse> apiResponse = await KycVerificationClient.GetAllKycVerifications();
        if (apiResponse.IsSuccessStatusCode)
        {
            GetKycVerificationResponse = apiResponse.Payload;
            kycDocumentList = GetKycVerificationResponse.KycVerifications;
            kycSettingItems = GetKycVerificationResponse.KYCSettingItems;



        }
        else
        {
            // On failure the lists keep their earlier values, which are empty on the first load.
            SnackbarApiExceptionProvider.ShowErrors(apiResponse.ApiErrorResponse);
        }
    }

    async Task OnClickAdd(KycSettingDto data)
    {
        DialogOptions Options = new DialogOptions { CloseOnEscapeKey = true, CloseButton = true, FullScreen = true };

        // The key must equal the name of the dialog's parameter property, because MudBlazor
        // assigns dialog parameters by name.
        DialogParameters parameter = new DialogParameters {
            { "KycSettingData",data }
        };

        var result = await DialogService.Show<UploadKycDialog>("Upload Kyc Verification", parameter, Options).Result;

        // Escape and the close button both produce a cancelled result, so only a confirmed dialog
        // triggers a reload.
        if (!result!.Canceled)
        {
            await LoadData();
        }
    }

}
