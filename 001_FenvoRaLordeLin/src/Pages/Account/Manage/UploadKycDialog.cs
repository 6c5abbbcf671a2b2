/*
 * Shows a dialog where the user uploads the identity images that the KYC setting in KycSettingData
 * requires (a selfie, a front image and a back image), then saves them as one verification record.
 * On initialisation, existing entries are read from the setting's KycData JSON into the image
 * sources and copied into createKycVerification.KycData. Each upload or removal rewrites that JSON
 * string by deserialising, changing one key and serialising again, so all three cards share it as
 * their only store. The Save button stays disabled until every required image has a source, and it
 * calls UpdateForm when an existing verification id was parsed and SubmitForm otherwise.
 */
using FenvoRa.AppResources;
using FenvoRa.Application.Shared.KYCSetting;
using FenvoRa.Application.Shared.KycVerifications;
using FenvoRa.LordeLin.Contracts.Consumers;
using FenvoRa.LordeLin.Features.FileUpload;
using FenvoRa.LordeLin.Helpers;
using FenvoRa.LordeLin.Models;
using FenvoRa.LordeLin.Providers;
using FenvoRa.LordeLin.Shared.FileUpload;
using FenvoRa.Domain.Shared.Enums;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using System.Text.Json;

namespace FenvoRa.LordeLin.Pages.Account.Manage
{
    public class UploadKycDialog : ComponentBase
    {

        #region Injected Services

        [Inject] private SnackbarApiExceptionProvider SnackbarApiExceptionProvider { get; set; } = default!;
        [Inject] private ISnackbar Snackbar { get; set; } = default!;
        [CascadingParameter] private MudDialogInstance MudDialog { get; set; } = default!;
        [Inject] private IKycVerificationClient KycVerificationClient { get; set; } = default!;

        [Inject] private IFileUploadClient FileUploadClient { get; set; } = default!;
        #endregion

        #region Command - For posting
        /// <summary>
        /// Command sent by SubmitForm or UpdateForm; its KycData holds a JSON object keyed
        /// "Selfie", "FrontImage" or "BackImage", each with FileName and FileUrl strings.
        /// </summary>
        private CreateOrEditKycVerificationDto createKycVerification { get; set; } = new();
        #endregion

        #region Helpers
        private EditContextApiExceptionFallback EditContextApiExceptionFallback { get; set; } = default!;
        #endregion

        #region Other Properties

        /// <summary>
        /// Must be set before the component initialises, because OnInitializedAsync, Disabled and
        /// the render code all read its members without a null check.
        /// </summary>
        [Parameter] public KycSettingDto KycSettingData { get; set; }
        /// <summary>
        /// Filled by the reference capture in BuildKycCard; the matching upload handler reads
        /// GetFileRenameAllowed from it, so that card must have rendered first.
        /// </summary>
        private KycFileUpload SelfieFileUploadReference { get; set; } = default!;
        private KycFileUpload FrontFileUploadReference { get; set; } = default!;
        private KycFileUpload BackFileUploadReference { get; set; } = default!;
        /// <summary>
        /// The three image sources drive both the card preview and Disabled; they are set from
        /// saved KycData at start and later by the ...SrcChanged callbacks.
        /// </summary>
        private string SelfieImageSrc { get; set; } = default!;
        private string FrontImageImageSrc { get; set; } = default!;
        private string BackImageImageSrc { get; set; } = default!;
        private CancellationTokenSource FileUploadCancellationTokenSource { get; set; } = new();
        /// <summary>
        /// Non-empty only when the saved verification id parsed as a Guid; BuildRenderTree uses it
        /// to choose UpdateForm over SubmitForm.
        /// </summary>
        private string KycVerificationId { get; set; }
        /// <summary>
        /// True while any required image lacks a source, for example IsRequiredSelfie true and
        /// SelfieImageSrc null gives true, even if the other images are present. Images that are
        /// not required are ignored. BuildSaveButton reads it on every render.
        /// </summary>
        public bool Disabled
        {
            get
            {
                if (KycSettingData.IsRequiredSelfie
                    && string.IsNullOrWhiteSpace(SelfieImageSrc))
                {
                    return true;
                }

                if (KycSettingData.IsRequiredFrontImage
                    && string.IsNullOrWhiteSpace(FrontImageImageSrc))
                {
                    return true;
                }

                if (KycSettingData.IsRequiredBackImage
                    && string.IsNullOrWhiteSpace(BackImageImageSrc))
                {
                    return true;
                }

                return false;
            }

        }
        #endregion


        protected override async Task OnInitializedAsync()
        {

            // Nothing is seeded when KycData is null or empty, so KycData on the command stays
            // unset until the first upload.
            if (!string.IsNullOrEmpty(KycSettingData.KycData)) 
            {
                // With object as the value type, System.Text.Json gives each value as a
                // JsonElement, whose ToString returns the raw JSON text of a nested object. That
                // text is then parsed a second time, which requires every value inside the nested
                // object to be a JSON string.
                Dictionary<string, object> data = JsonSerializer.Deserialize<Dictionary<string, object>>(KycSettingData.KycData);

                if (data != null && data.ContainsKey("BackImage"))
                {
                    Dictionary<string, string> backImage=JsonSerializer.Deserialize<Dictionary<string, string>>(data["BackImage"].ToString());

                    if (backImage != null && backImage.ContainsKey("FileUrl"))
                    {
                        BackImageImageSrc = backImage["FileUrl"];
                    }

                }

                if (data != null && data.ContainsKey("Selfie"))
                {
                    Dictionary<string, string> selfie = JsonSerializer.Deserialize<Dictionary<string, string>>(data["Selfie"].ToString());

                    if (selfie != null && selfie.ContainsKey("FileUrl"))
                    {
                        SelfieImageSrc = selfie["FileUrl"];
                    }

                }

                if (data != null && data.ContainsKey("FrontImage"))
                {
                    Dictionary<string, string> frontImage = JsonSerializer.Deserialize<Dictionary<string, string>>(data["FrontImage"].ToString());

                    if (frontImage != null && frontImage.ContainsKey("FileUrl"))
                    {
                        FrontImageImageSrc = frontImage["FileUrl"];
                    }

                }

                // Copies the saved entries into the command so that MakeJsonData and the
                // UnSelected handlers merge into them rather than starting from empty. Values
                // still held as JsonElement serialise back to their original JSON.
                var jsonData = JsonSerializer.Serialize(data);

                createKycVerification.KycData = jsonData;

                // An id that is not a valid Guid is ignored, so the dialog then creates a new
                // verification instead of updating one.
                if (!string.IsNullOrEmpty(KycSettingData.KycVerficationId) && Guid.TryParse(KycSettingData.KycVerficationId, out Guid kycVerificationId))
                {
                    KycVerificationId = KycSettingData.KycVerficationId;
                    createKycVerification.Id = kycVerificationId;
                }
            }
        }
        /// <summary>
        /// Posts the command as a new verification. On success it closes with Ok(true). On failure
        /// it shows the API errors and closes without that result, so a caller that checks for true
        /// can tell the two outcomes apart.
        /// </summary>
        private async Task SubmitForm()
        {
            // Submits to the SERVER
            var response = await KycVerificationClient.CreateKycVerification(createKycVerification);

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



        /// <summary>
        /// Same flow as SubmitForm but calls the update endpoint; createKycVerification.Id was set
        /// in OnInitializedAsync from the parsed Guid.
        /// </summary>
        private async Task UpdateForm()
        {
            // Submits to the SERVER
            var response = await KycVerificationClient.UpdateKycVerification(createKycVerification);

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

        /// <summary>
        /// Uploads the selected selfie and, only on a successful response, records its name and URL
        /// under "Selfie" in KycData.
        /// </summary>
        private async Task SelfieSelected(StreamContent streamContent)
        {
            // The file part takes the last "FileName" header value as its file name.
            // HttpHeaders.GetValues throws InvalidOperationException when that header is absent,
            // and a null last value throws ArgumentNullException here. The using disposes the
            // multipart content, and with it the nested stream content, when the method ends.
            using var fileFormData = new MultipartFormDataContent
            {
                {
                    streamContent, "File", streamContent.Headers.GetValues("FileName").LastOrDefault() ?? throw new ArgumentNullException(nameof(streamContent))
                },
                {
                    new StringContent(SelfieFileUploadReference.GetFileRenameAllowed().ToString()),"FileRenameAllowed"
                }
            };

            try
            {
                ApiResponseWrapper<FileUploadResponse> responseWrapper = await FileUploadClient.UploadFile(fileFormData);

                if (responseWrapper.IsSuccessStatusCode)
                {
                    Snackbar.Add(message: Resource.File_has_been_uploaded_successfully, severity: Severity.Success);

                    // Runs before the using disposes the content, so MakeJsonData can still read
                    // the FileName header from streamContent.
                    MakeJsonData(streamContent, responseWrapper, "Selfie");
                }
                else
                {
                    SnackbarApiExceptionProvider.ShowErrors(responseWrapper.ApiErrorResponse);
                }
            }
            catch (OperationCanceledException)
            {
                Snackbar.Add(message: Resource.File_upload_was_cancelled, severity: Severity.Error);
            }
        }

     


        /// <summary>
        /// Reads the current KycData, or starts an empty object if there is none, then replaces the
        /// entry under the type key and writes the JSON back. Example: with KycData
        /// {"Selfie":{...}}, a "FrontImage" upload gives
        /// {"Selfie":{...},"FrontImage":{"FileName":...,"FileUrl":...}}. Uploading the same type
        /// again overwrites its earlier entry. KycType is taken from the setting on every call.
        /// </summary>
        private void MakeJsonData(StreamContent streamContent,ApiResponseWrapper<FileUploadResponse> responseWrapper,string type)
        {

            createKycVerification.KycType = KycSettingData.Type;
            Dictionary<string, object> data = !string.IsNullOrEmpty(createKycVerification.KycData) ? JsonSerializer.Deserialize<Dictionary<string, object>>(createKycVerification.KycData) : new Dictionary<string, object>();

                Dictionary<string, string> fileInfo = new Dictionary<string, string>();
                fileInfo["FileName"] = streamContent.Headers.GetValues("FileName").LastOrDefault();
                // Only the URL returned in the upload payload is stored; it is never assigned to
                // the image source fields here.
                fileInfo["FileUrl"] = responseWrapper.Payload.FileUri;

            data[type] = fileInfo;

            var jsonData = JsonSerializer.Serialize(data);

            createKycVerification.KycData = jsonData;

        }


        /// <summary>
        /// Same upload flow as SelfieSelected, writing the result under the "FrontImage" key and
        /// using the front card's captured reference.
        /// </summary>
        private async Task FrontImageSelected(StreamContent streamContent)
        {
            using var fileFormData = new MultipartFormDataContent
            {
                {
                    streamContent, "File", streamContent.Headers.GetValues("FileName").LastOrDefault() ?? throw new ArgumentNullException(nameof(streamContent))
                },
                {
                    new StringContent(FrontFileUploadReference.GetFileRenameAllowed().ToString()),"FileRenameAllowed"
                }
            };

            try
            {
                ApiResponseWrapper<FileUploadResponse> responseWrapper = await FileUploadClient.UploadFile(fileFormData);

                if (responseWrapper.IsSuccessStatusCode)
                {
                    Snackbar.Add(message: Resource.File_has_been_uploaded_successfully, severity: Severity.Success);
                    MakeJsonData(streamContent, responseWrapper, "FrontImage");
                }
                else
                {
                    SnackbarApiExceptionProvider.ShowErrors(responseWrapper.ApiErrorResponse);
                }
            }
            catch (OperationCanceledException)
            {
                Snackbar.Add(message: Resource.File_upload_was_cancelled, severity: Severity.Error);
            }
        }

        /// <summary>
        /// Same upload flow as SelfieSelected, writing the result under the "BackImage" key and
        /// using the back card's captured reference.
        /// </summary>
        private async Task BackImageSelected(StreamContent streamContent)
        {
            using var fileFormData = new MultipartFormDataContent
            {
                {
                    streamContent, "File", streamContent.Headers.GetValues("FileName").LastOrDefault() ?? throw new ArgumentNullException(nameof(streamContent))
                },
                {
                    new StringContent(BackFileUploadReference.GetFileRenameAllowed().ToString()),"FileRenameAllowed"
                }
            };

            try
            {
                ApiResponseWrapper<FileUploadResponse> responseWrapper = await FileUploadClient.UploadFile(fileFormData);

                if (responseWrapper.IsSuccessStatusCode)
                {
                    Snackbar.Add(message: Resource.File_has_been_uploaded_successfully, severity: Severity.Success);

                    MakeJsonData(streamContent, responseWrapper, "BackImage");
                }
                else
                {
                    SnackbarApiExceptionProvider.ShowErrors(responseWrapper.ApiErrorResponse);
                }
            }
            catch (OperationCanceledException)
            {
                Snackbar.Add(message: Resource.File_upload_was_cancelled, severity: Severity.Error);
            }
        }

        /// <summary>
        /// Drops the "Selfie" entry from KycData while keeping the other keys. SelfieImageSrc is
        /// not touched here, so Disabled changes only when SelfieImageSrcChanged runs.
        /// </summary>
        private void SelfieUnSelected(StreamContent streamContent)
        {
            var data = !string.IsNullOrEmpty(createKycVerification.KycData) ? JsonSerializer.Deserialize<Dictionary<string, object>>(createKycVerification.KycData) : new Dictionary<string, object>();

            if (data.ContainsKey("Selfie"))
            {
                data.Remove("Selfie");
            }


            var jsonData = JsonSerializer.Serialize(data);

            createKycVerification.KycData = jsonData;
        }
        /// <summary>
        /// Same as SelfieUnSelected, dropping the "FrontImage" entry.
        /// </summary>
        private void FrontImageUnSelected(StreamContent streamContent)
        {
            var data=!string.IsNullOrEmpty(createKycVerification.KycData) ? JsonSerializer.Deserialize<Dictionary<string, object>>(createKycVerification.KycData) : new Dictionary<string, object>();

            if (data.ContainsKey("FrontImage"))
            {
                data.Remove("FrontImage");
            }
            

            var jsonData = JsonSerializer.Serialize(data);

            createKycVerification.KycData=jsonData;
        }
        /// <summary>
        /// Same as SelfieUnSelected, dropping the "BackImage" entry.
        /// </summary>
        private void BackImageUnSelected(StreamContent streamContent)
        {
            var data = !string.IsNullOrEmpty(createKycVerification.KycData) ? JsonSerializer.Deserialize<Dictionary<string, object>>(createKycVerification.KycData) : new Dictionary<string, object>();

            if (data.ContainsKey("BackImage"))
            {
                data.Remove("BackImage");
            }


            var jsonData = JsonSerializer.Serialize(data);

            createKycVerification.KycData = jsonData;
        }

        private void FileUploadCancelled(CancellationTokenSource cancellationTokenSource) =>
            FileUploadCancellationTokenSource = cancellationTokenSource;

   
        /// <summary>
        /// Called back by the card's upload component. The callback is created with this component
        /// as receiver, so Blazor re-renders the dialog afterwards, and the preview and the
        /// Disabled state of the Save button are recomputed.
        /// </summary>
        private void SelfieImageSrcChanged(string selfieImageSrc)
        {
           SelfieImageSrc = selfieImageSrc;
        }

        private void FrontImageSrcChanged(string frontImageSrc)
        {
            FrontImageImageSrc = frontImageSrc;
        }

        private void BackImageSrcChanged(string backImageSrc)
        {
            BackImageImageSrc = backImageSrc;
        }

        #region Layout

        private const string UploadIcon = Icons.Material.Filled.CloudUpload;
        /// <summary>
        /// Shown in any card whose image source is null, empty or whitespace.
        /// </summary>
        private const string PlaceholderImage = "/images/id-card.png";

        /// <summary>
        /// Cards appear only for the images the setting requires, in the order selfie, front, back.
        /// Each card sits in its own region, so the sequence numbers 0 to 40 that BuildKycCard
        /// reuses do not clash between cards, and a card that is absent does not shift the
        /// sequences of the others.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudDialog>(0);
            builder.AddAttribute(1, "DialogContent", (RenderFragment)(dialogBuilder =>
            {
                dialogBuilder.OpenComponent<MudContainer>(2);
                dialogBuilder.AddComponentParameter(3, "MaxWidth", MaxWidth.Large);
                dialogBuilder.AddAttribute(4, "ChildContent", (RenderFragment)(containerBuilder =>
                {
                    containerBuilder.OpenComponent<MudStack>(5);
                    containerBuilder.AddComponentParameter(6, "Row", true);
                    containerBuilder.AddComponentParameter(7, "Class", "pa-4");
                    containerBuilder.AddComponentParameter(8, "Justify", Justify.Center);
                    containerBuilder.AddComponentParameter(9, "AlignItems", AlignItems.Center);
                    containerBuilder.AddAttribute(10, "ChildContent", (RenderFragment)(stackBuilder =>
                    {
                        if (KycSettingData.IsRequiredSelfie)
                        {
                            stackBuilder.OpenRegion(11);
                            BuildKycCard(stackBuilder, "mx-2", "Selfie ", SelfieImageSrc, "selfieInput", "Selfie",
                                SelfieSelected, SelfieUnSelected, SelfieImageSrcChanged,
                                reference => SelfieFileUploadReference = reference);
                            stackBuilder.CloseRegion();
                        }

                        if (KycSettingData.IsRequiredFrontImage)
                        {
                            stackBuilder.OpenRegion(12);
                            BuildKycCard(stackBuilder, null, "Front Image ", FrontImageImageSrc, "frontImage", "Front Image",
                                FrontImageSelected, FrontImageUnSelected, FrontImageSrcChanged,
                                reference => FrontFileUploadReference = reference);
                            stackBuilder.CloseRegion();
                        }

                        if (KycSettingData.IsRequiredBackImage)
                        {
                            stackBuilder.OpenRegion(13);
                            BuildKycCard(stackBuilder, "mx-2", "Back Image ", BackImageImageSrc, "backImage", "Back Image",
                                BackImageSelected, BackImageUnSelected, BackImageSrcChanged,
                                reference => BackFileUploadReference = reference);
                            stackBuilder.CloseRegion();
                        }
                    }));
                    containerBuilder.CloseComponent();

                    containerBuilder.OpenComponent<MudGrid>(14);
                    containerBuilder.AddComponentParameter(15, "Class", "pa-4");
                    containerBuilder.AddAttribute(16, "ChildContent", (RenderFragment)(gridBuilder =>
                    {
                        gridBuilder.OpenComponent<MudItem>(17);
                        gridBuilder.AddComponentParameter(18, "xs", 12);
                        gridBuilder.AddAttribute(19, "ChildContent", (RenderFragment)(itemBuilder =>
                        {
                            // The two buttons get different region sequences, 20 and 21, so a
                            // switch between update and create is diffed as a replaced button
                            // rather than a changed handler.
                            if (!string.IsNullOrWhiteSpace(KycVerificationId))
                            {
                                BuildSaveButton(itemBuilder, 20, UpdateForm);
                            }
                            else
                            {
                                BuildSaveButton(itemBuilder, 21, SubmitForm);
                            }
                        }));
                        gridBuilder.CloseComponent();
                    }));
                    containerBuilder.CloseComponent();
                }));
                dialogBuilder.CloseComponent();
            }));
            builder.CloseComponent();
        }

        /// <summary>
        /// Builds one outlined card with a title, a status chip, an image preview and a
        /// KycFileUpload control that is wired to the handlers passed in. A null cardClass leaves
        /// the Class parameter unset.
        /// </summary>
        private void BuildKycCard(RenderTreeBuilder builder, string cardClass, string title, string imageSrc,
            string buttonId, string buttonName, Func<StreamContent, Task> onFileSelected,
            Action<StreamContent> onFileUnSelected, Action<string> onImageSrcChanged,
            Action<KycFileUpload> captureReference)
        {
            builder.OpenComponent<MudCard>(0);
            builder.AddComponentParameter(1, "Outlined", true);
            if (cardClass != null)
            {
                builder.AddComponentParameter(2, "Class", cardClass);
            }
            builder.AddAttribute(3, "ChildContent", (RenderFragment)(cardBuilder =>
            {
                cardBuilder.OpenComponent<MudCardHeader>(4);
                cardBuilder.AddAttribute(5, "CardHeaderContent", (RenderFragment)(headerBuilder =>
                {
                    headerBuilder.OpenComponent<MudText>(6);
                    headerBuilder.AddComponentParameter(7, "Typo", Typo.h6);
                    headerBuilder.AddAttribute(8, "ChildContent", (RenderFragment)(textBuilder => textBuilder.AddContent(9, title)));
                    headerBuilder.CloseComponent();
                }));
                cardBuilder.AddAttribute(10, "CardHeaderActions", (RenderFragment)(actionsBuilder =>
                {
                    actionsBuilder.OpenComponent<MudChip<string>>(11);
                    actionsBuilder.AddComponentParameter(12, "Size", Size.Medium);
                    actionsBuilder.AddAttribute(13, "ChildContent", (RenderFragment)(chipBuilder =>
                        chipBuilder.AddContent(14, Enum.GetName((KycStatus)KycSettingData.Status))));
                    actionsBuilder.CloseComponent();
                }));
                cardBuilder.CloseComponent();

                cardBuilder.OpenComponent<MudCardContent>(15);
                cardBuilder.AddAttribute(16, "ChildContent", (RenderFragment)(contentBuilder =>
                {
                    contentBuilder.OpenComponent<MudImage>(17);
                    contentBuilder.AddComponentParameter(18, "Src", string.IsNullOrWhiteSpace(imageSrc) ? PlaceholderImage : imageSrc);
                    contentBuilder.AddComponentParameter(19, "Width", 332);
                    contentBuilder.AddComponentParameter(20, "Height", 250);
                    contentBuilder.AddComponentParameter(21, "Alt", KycSettingData.Name);
                    contentBuilder.AddComponentParameter(22, "ObjectFit", ObjectFit.Cover);
                    contentBuilder.AddComponentParameter(23, "Elevation", 0);
                    contentBuilder.AddComponentParameter(24, "Class", "rounded-lg");
                    contentBuilder.CloseComponent();
                }));
                cardBuilder.CloseComponent();

                cardBuilder.OpenComponent<MudCardActions>(25);
                cardBuilder.AddComponentParameter(26, "Class", "d-flex justify-center");
                cardBuilder.AddAttribute(27, "ChildContent", (RenderFragment)(actionBuilder =>
                {
                    actionBuilder.OpenElement(28, "div");
                    actionBuilder.AddAttribute(29, "class", "form-group");
                    actionBuilder.OpenComponent<KycFileUpload>(30);
                    actionBuilder.AddComponentParameter(31, "ButtonId", buttonId);
                    actionBuilder.AddComponentParameter(32, "UploadFileButtonIcon", UploadIcon);
                    actionBuilder.AddComponentParameter(33, "UploadFileButtonName", buttonName);
                    actionBuilder.AddComponentParameter(34, "ShowRenameFileDialog", false);
                    actionBuilder.AddComponentParameter(35, "AllowedExtensions", ".jpg,.png,.jpeg,.bmp");
                    // 5242880 bytes is 5 × 1024 × 1024, that is 5 MiB.
                    actionBuilder.AddComponentParameter(36, "AllowedFileSize", 5242880L);
                    // EventCallback.Factory.Create with this as receiver makes Blazor re-render
                    // the dialog after each callback completes.
                    actionBuilder.AddComponentParameter(37, "OnFileSelected", EventCallback.Factory.Create<StreamContent>(this, onFileSelected));
                    actionBuilder.AddComponentParameter(38, "OnFileUnSelected", EventCallback.Factory.Create<StreamContent>(this, onFileUnSelected));
                    actionBuilder.AddComponentParameter(39, "OnImageSrcChanged", EventCallback.Factory.Create<string>(this, onImageSrcChanged));
                    // Hands the rendered KycFileUpload instance to the caller's lambda, which
                    // stores it in the matching ...FileUploadReference property.
                    actionBuilder.AddComponentReferenceCapture(40, value => captureReference((KycFileUpload)value));
                    actionBuilder.CloseComponent();
                    actionBuilder.CloseElement();
                }));
                cardBuilder.CloseComponent();
            }));
            builder.CloseComponent();
        }

        /// <summary>
        /// Wraps the button in a region at the given sequence so that its internal sequences 0 to 9
        /// stay local. ButtonType.Button keeps the click from submitting a form, so only onClick
        /// runs. Disabled is evaluated at render time, so it reflects the image sources as they
        /// were at the last render.
        /// </summary>
        private void BuildSaveButton(RenderTreeBuilder builder, int sequence, Func<Task> onClick)
        {
            builder.OpenRegion(sequence);
            builder.OpenComponent<MudButton>(0);
            builder.AddComponentParameter(1, "ButtonType", ButtonType.Button);
            builder.AddComponentParameter(2, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, onClick));
            builder.AddComponentParameter(3, "Variant", Variant.Filled);
            builder.AddComponentParameter(4, "Color", Color.Primary);
            builder.AddComponentParameter(5, "Class", "ml-auto");
            builder.AddComponentParameter(6, "FullWidth", true);
            builder.AddComponentParameter(7, "Disabled", Disabled);
            builder.AddAttribute(8, "ChildContent", (RenderFragment)(buttonBuilder => buttonBuilder.AddContent(9, Resource.Save)));
            builder.CloseComponent();
            builder.CloseRegion();
        }

        #endregion
    }
}
