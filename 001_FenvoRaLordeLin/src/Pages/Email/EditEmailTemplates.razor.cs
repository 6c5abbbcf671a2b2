/*
 * Builds, entirely in code, a settings page for choosing an email template type, editing its
 * subject and HTML message, previewing it and saving it. On initialization it sets the breadcrumbs
 * and loads the email types from the server into emailTypeList, which feeds the template select.
 * Picking a type replaces currentTemplateData with generated defaults. When the type has a
 * non-default Id, it then fetches the stored template, followed by a second response that fills
 * currentTemplatePreviewData. The subject field and message editor write straight back into
 * currentTemplateData, which the save button sends to the server, while the preview half reads
 * only currentTemplatePreviewData.
 */
using FenvoRa.Application.Shared.Emails;
using FenvoRa.Application.Shared.Extensions;
using FenvoRa.AppResources;
using FenvoRa.LordeLin.Contracts.Services;
using FenvoRa.LordeLin.Models;
using FenvoRa.LordeLin.Providers;
using MudBlazor;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace FenvoRa.LordeLin.Pages.Email;

[Route("/settings/email-templates")]
public class EditEmailTemplates : ComponentBase
{
    /// <summary>
    /// Lays out four MudPaper sections in fixed order: preview heading, preview body with the save
    /// button, configure heading, and editor body. Each AddContent call keeps its own literal
    /// sequence number so Blazor's diff can match sections between renders. Only the editor body
    /// passes flat: false, so it alone keeps MudPaper's default elevation.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        const string sectionClass = "d-flex bg-t justify-center flex-grow-1 pa-6";
        const string cellClass = "pa-2 bg-t";

        builder.AddContent(0, Paper(sectionClass, Heading(Typo.h5, "Preview")));
        builder.AddContent(1, Paper(sectionClass, Paper("bg-t",
            Stack(false,
                Stack(true,
                    Paper(cellClass, Heading(Typo.body1, "Email Type: ")),
                    Paper(cellClass, RenderPreviewEmailType)),
                Stack(true,
                    Paper(cellClass, Heading(Typo.body1, "Subject: ")),
                    Paper(cellClass, RenderPreviewSubject)),
                Stack(false,
                    Paper(cellClass, Heading(Typo.body1, "Message", Align.Center)),
                    RenderPreviewMessage),
                RenderSaveButton))));
        builder.AddContent(2, Paper(sectionClass, Heading(Typo.h5, "Configure Email")));
        builder.AddContent(3, Paper(sectionClass, Paper("bg-t",
            Stack(false,
                Paper(cellClass, RenderTemplateSelect),
                Stack(true,
                    Paper(cellClass, Heading(Typo.body1, "Subject")),
                    Paper(cellClass, RenderSubjectField)),
                Paper(cellClass, Heading(Typo.body1, "Message", Align.Center)),
                Paper(cellClass, RenderMessageEditor)),
            flat: false)));
    }

    /// <summary>
    /// Wraps content in a MudPaper with the given class. With flat left at its default of true,
    /// Elevation is forced to 0. Sequence numbers stay tied to source positions even when the
    /// Elevation parameter is skipped.
    /// </summary>
    private static RenderFragment Paper(string cssClass, RenderFragment content, bool flat = true) => builder =>
    {
        builder.OpenComponent<MudPaper>(0);
        builder.AddComponentParameter(1, "Class", cssClass);
        if (flat)
        {
            builder.AddComponentParameter(2, "Elevation", 0);
        }
        builder.AddComponentParameter(3, "ChildContent", content);
        builder.CloseComponent();
    };

    /// <summary>
    /// Passing true for row sets MudStack's Row parameter; otherwise the stack keeps its own
    /// default direction. Children are emitted in argument order.
    /// </summary>
    private static RenderFragment Stack(bool row, params RenderFragment[] children) => builder =>
    {
        builder.OpenComponent<MudStack>(0);
        if (row)
        {
            builder.AddComponentParameter(1, "Row", true);
        }
        builder.AddComponentParameter(2, "ChildContent", (RenderFragment)(inner =>
        {
            foreach (var child in children)
            {
                inner.AddContent(0, child);
            }
        }));
        builder.CloseComponent();
    };

    /// <summary>
    /// Renders bold, secondary-coloured MudText. Align is passed only when it differs from Inherit,
    /// so the default case leaves MudText's own alignment untouched.
    /// </summary>
    private static RenderFragment Heading(Typo typo, string text, Align align = Align.Inherit) => builder =>
    {
        builder.OpenComponent<MudText>(0);
        builder.AddComponentParameter(1, "Typo", typo);
        if (align != Align.Inherit)
        {
            builder.AddComponentParameter(2, "Align", align);
        }
        builder.AddComponentParameter(3, "Class", "bold");
        builder.AddComponentParameter(4, "Color", Color.Secondary);
        builder.AddComponentParameter(5, "ChildContent", (RenderFragment)(content => content.AddContent(0, text)));
        builder.CloseComponent();
    };

    private static RenderFragment PlainText(string text) => builder =>
    {
        builder.OpenComponent<MudText>(0);
        builder.AddComponentParameter(1, "ChildContent", (RenderFragment)(content => content.AddContent(0, text)));
        builder.CloseComponent();
    };

    /// <summary>
    /// Falls back to "No Preview Available" when there is no preview DTO or its EmailType is still
    /// the enum's default value. That happens, for example, right after a selection, because the
    /// preview is reset to a DTO that sets only Message and Subject.
    /// </summary>
    private void RenderPreviewEmailType(RenderTreeBuilder builder)
    {
        if (currentTemplatePreviewData != null && currentTemplatePreviewData.EmailType != default)
        {
            builder.AddContent(0, PlainText(currentTemplatePreviewData.EmailType.GetDescription()));
        }
        else
        {
            builder.AddContent(1, PlainText("No Preview Available"));
        }
    }

    /// <summary>
    /// The subject is added as raw content rather than through PlainText. After a reset it is the
    /// empty string, so nothing shows instead of the fallback text.
    /// </summary>
    private void RenderPreviewSubject(RenderTreeBuilder builder)
    {
        if (currentTemplatePreviewData != null)
        {
            builder.AddContent(0, currentTemplatePreviewData.Subject);
        }
        else
        {
            builder.AddContent(1, PlainText("No Preview Available"));
        }
    }

    /// <summary>
    /// The cast to MarkupString makes the HTML produced by the editor render as markup instead of
    /// escaped text.
    /// </summary>
    private void RenderPreviewMessage(RenderTreeBuilder builder)
    {
        builder.AddContent(0, (MarkupString)currentTemplatePreviewData.Message);
    }

    /// <summary>
    /// Centres the button in a full-width MudItem (xs 12) using an inline flex style.
    /// </summary>
    private void RenderSaveButton(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudItem>(0);
        builder.AddComponentParameter(1, "xs", 12);
        builder.AddComponentParameter(2, "Style", "display: flex; justify-content: center;");
        builder.AddComponentParameter(3, "ChildContent", (RenderFragment)(item =>
        {
            item.OpenComponent<MudButton>(0);
            item.AddComponentParameter(1, "Variant", Variant.Filled);
            item.AddComponentParameter(2, "Color", Color.Primary);
            // Creating the callback with this as receiver makes Blazor rerender the component
            // after SaveTemplate completes.
            item.AddComponentParameter(3, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, SaveTemplate));
            item.AddComponentParameter(4, "ChildContent", (RenderFragment)(text => text.AddContent(0, "Save Template")));
            item.CloseComponent();
        }));
        builder.CloseComponent();
    }

    /// <summary>
    /// Only ValueChanged is wired, so choices flow one way into OnTemplateSelect. The options come
    /// from emailTypeList, which stays empty until OnInitializedAsync has loaded it.
    /// </summary>
    private void RenderTemplateSelect(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudSelect<EmailTypeDto>>(0);
        builder.AddComponentParameter(1, "Label", "Select an Email Template");
        builder.AddComponentParameter(2, "ValueChanged", EventCallback.Factory.Create<EmailTypeDto>(this, OnTemplateSelect));
        builder.AddComponentParameter(3, "Placeholder", "Select a Template");
        builder.AddComponentParameter(4, "ChildContent", (RenderFragment)(options =>
        {
            foreach (var item in emailTypeList)
            {
                options.OpenComponent<MudSelectItem<EmailTypeDto>>(0);
                options.AddComponentParameter(1, "Value", item);
                // Each option is labelled with the GetDescription text of its EmailType.
                options.AddComponentParameter(2, "ChildContent", (RenderFragment)(text => text.AddContent(0, item.EmailType.GetDescription())));
                options.CloseComponent();
            }
        }));
        builder.CloseComponent();
    }

    /// <summary>
    /// Forms a manual two-way binding: Value is read from currentTemplateData on every render, and
    /// ValueChanged writes edits back. When OnTemplateSelect replaces currentTemplateData, the
    /// field shows the new subject on the next render.
    /// </summary>
    private void RenderSubjectField(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudTextField<string>>(0);
        builder.AddComponentParameter(1, "Label", "Subject");
        builder.AddComponentParameter(2, "Variant", Variant.Outlined);
        builder.AddComponentParameter(3, "Margin", Margin.Dense);
        builder.AddComponentParameter(4, "Value", currentTemplateData.Subject);
        builder.AddComponentParameter(5, "ValueChanged", EventCallback.Factory.Create<string>(this, (string value) => { currentTemplateData.Subject = value; }));
        builder.CloseComponent();
    }

    /// <summary>
    /// Uses the same binding pattern for the TinyMCE editor, with editorConf passed as Conf. Edits
    /// change only currentTemplateData.Message; the preview is left as it is.
    /// </summary>
    private void RenderMessageEditor(RenderTreeBuilder builder)
    {
        builder.OpenComponent<TinyMCE.Blazor.Editor>(0);
        builder.AddComponentParameter(1, "Conf", editorConf);
        builder.AddComponentParameter(2, "ApiKey", "YOUR_TINYMCE_API_KEY");
        builder.AddComponentParameter(3, "Value", currentTemplateData.Message);
        builder.AddComponentParameter(4, "ValueChanged", EventCallback.Factory.Create<string>(this, (string value) => { currentTemplateData.Message = value; }));
        builder.CloseComponent();
    }

    [Inject]
    private SnackbarApiExceptionProvider SnackbarApiExceptionProvider { get; set; }
    [Inject]
    private IHttpService httpService { get; set; }
    [Inject]
    private IBreadcrumbService BreadcrumbService { get; set; }
    /// <summary>
    /// Null and a reselection of the type already held in selectedEmailTemplateType, compared with
    /// Equals, are ignored. Otherwise the steps run in order: record the selection, set defaults,
    /// clear the preview, then fetch.
    /// </summary>
    private async Task OnTemplateSelect(EmailTypeDto emailTemplateType)
    {
        if (emailTemplateType != null && !emailTemplateType.Equals(selectedEmailTemplateType))
        {
            selectedEmailTemplateType = emailTemplateType;
            // The defaults come from the type's description. A description of "Welcome" gives the
            // subject "Welcome subject" and the message "Welcome message content". These stay in
            // place when the Id is default or the first request fails.
            currentTemplateData = new EmailTemplateDto()
            {
                EmailType = emailTemplateType.EmailType,
                Subject = emailTemplateType.EmailType.GetDescription() + " subject",
                Message = emailTemplateType.EmailType.GetDescription() + " message content"
            };
            currentTemplatePreviewData = new EmailTemplateDto() { Message = "", Subject = "" };
            // A default Id leaves nothing to fetch, so the generated defaults remain and the
            // preview stays empty.
            if (emailTemplateType.Id != default)
            {
                var apiResponse = await httpService.Get<EmailTemplateDto>($"AppSettings/GetEmailTemplate?id={emailTemplateType.Id}&emailType={(int)emailTemplateType.EmailType}",HttpClientType.DefaultClient);
                if (apiResponse.IsSuccessStatusCode)
                {
                    currentTemplateData = apiResponse.Payload;
                    // Runs only after the first request succeeds. It repeats the same query with
                    // parseExample=true, and its payload becomes the preview. If the first request
                    // fails, the preview stays empty and only the first error is shown.
                    var previewApiResponse = await httpService.Get<EmailTemplateDto>($"AppSettings/GetEmailTemplate?id={emailTemplateType.Id}&emailType={(int)emailTemplateType.EmailType}&parseExample=true",HttpClientType.DefaultClient);
                    if (previewApiResponse.IsSuccessStatusCode)
                    {
                        currentTemplatePreviewData = previewApiResponse.Payload;
                    }
                    else
                    {
                        SnackbarApiExceptionProvider.ShowErrors(previewApiResponse.ApiErrorResponse);
                    }
                }
                else
                {
                    SnackbarApiExceptionProvider.ShowErrors(apiResponse.ApiErrorResponse);
                }
            }

            // Requests a rerender once the awaited requests finish, so the select, the field
            // values and the preview reflect the new data.
            InvokeAsync(StateHasChanged);
        }
    }

    /// <summary>
    /// On failure it shows the API errors and returns an empty list, so the select renders with no
    /// options instead of a failure list.
    /// </summary>
    private async Task<List<EmailTypeDto>> GetTemplateList()
    {
        var apiResponse = await httpService.Get<List<EmailTypeDto>>("AppSettings/GetEmailTemplates",HttpClientType.DefaultClient);
        if (apiResponse.IsSuccessStatusCode)
        {
            return apiResponse.Payload;
        }
        SnackbarApiExceptionProvider.ShowErrors(apiResponse.ApiErrorResponse);
        return new List<EmailTypeDto>();
    }
    /// <summary>
    /// Sends currentTemplateData, the editable copy rather than the preview, with a PUT. The
    /// preview is not refetched after saving, so it still shows what was loaded at selection time.
    /// </summary>
    private async Task SaveTemplate()
    {
        var apiResponse = await httpService.Put<EmailTemplateDto, ApiResponseWrapper<EmailTemplateDto>>("AppSettings/UpdateEmailTemplate", currentTemplateData,HttpClientType.DefaultClient);
        if (apiResponse.IsSuccessStatusCode)
        {
            Snackbar.Add("Template saved successfully!", Severity.Success);
        }
        else
        {
            SnackbarApiExceptionProvider.ShowErrors(apiResponse.ApiErrorResponse);
        }
    }

    [Inject]
    private ISnackbar Snackbar { get; set; }
    /// <summary>
    /// The TinyMCE settings: the menubar is enabled, plugins are a space-separated list, and
    /// toolbar groups are separated by "|".
    /// </summary>
    Dictionary<string, object> editorConf = new Dictionary<string, object>
    {
        { "menubar", true },
        { "plugins", "anchor autolink charmap codesample emoticons image link lists media searchreplace table visualblocks wordcount " },
        { "toolbar",
            "undo redo | blocks fontfamily fontsize | bold italic underline strikethrough | link image media table | align lineheight | numlist bullist indent outdent | emoticons charmap | removeformat" }
    };
    /// <summary>
    /// Both DTOs start with empty strings, so the field, editor and preview have non-null text on
    /// the first render before any template is chosen.
    /// </summary>
    private EmailTemplateDto currentTemplateData = new EmailTemplateDto()
    {
        Message = "",
        Subject = ""
    };

    private EmailTemplateDto currentTemplatePreviewData = new EmailTemplateDto()
    {
        Message = "",
        Subject = ""
    };

    private List<EmailTypeDto> emailTypeList = new();

    /// <summary>
    /// Starts as an empty DTO and is compared with Equals in OnTemplateSelect to skip reselecting
    /// the current type.
    /// </summary>
    private EmailTypeDto selectedEmailTemplateType = new EmailTypeDto();

    /// <summary>
    /// The breadcrumbs are set before the template list is awaited. The list is then stored and a
    /// rerender requested so the select gains its options.
    /// </summary>
    protected override async Task OnInitializedAsync()
    {
        var items = new List<BreadcrumbItem>
        {
            new BreadcrumbItem(Resource.Home, href: "/"),
            new BreadcrumbItem(Resource.Settings, href: "/settings/email-templates"),
            new BreadcrumbItem("Email Templates", href: "#", disabled: true),
        };
        BreadcrumbService.SetBreadcrumbItems(items);
        emailTypeList = await GetTemplateList();
        InvokeAsync(StateHasChanged);
    }
}
