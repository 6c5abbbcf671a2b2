/*
 * Renders a MudBlazor dialog that lists the recovery codes handed in by the caller, between an
 * info alert and a warning alert, with one button that closes it. On initialization it requests
 * the current user through the manage client. If that request fails, the codes are replaced with
 * an empty array and the API errors are shown as snackbars, so the list renders empty. The render
 * tree is built by hand with fixed sequence numbers. The Close action works through the dialog
 * instance cascaded from MudBlazor.
 */
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using FenvoRa.AppResources;
using FenvoRa.LordeLin.Providers;

namespace FenvoRa.LordeLin.Pages.Account.Manage;

public class RecoveryCodesDialog : ComponentBase
{
    private const string SettingsIcon = Icons.Material.Filled.SettingsApplications;

    private const string KeyIcon = Icons.Material.Filled.Key;

    /// <summary>
    /// Codes to display, set by whoever opens the dialog. If it is null, the list renders no items;
    /// if the user request fails, it is overwritten with an empty array.
    /// </summary>
    [Parameter] 
    public string[] RecoveryCodes { get; set; }

    [Inject] 
    private SnackbarApiExceptionProvider SnackbarApiExceptionProvider { get; set; }

    [Inject]
    private IManageClient ManageClient { get;set; }

    /// <summary>
    /// Provided by MudBlazor when this component is shown as a dialog. Close calls through it, so
    /// rendering the component outside a dialog leaves it null.
    /// </summary>
    [CascadingParameter]
    MudDialogInstance MudDialog { get; set; }

    protected override async Task OnInitializedAsync()
    {
        // Only the success flag and the error response of this call are read here; the displayed
        // codes come solely from the RecoveryCodes parameter.
        var responseWrapper = await ManageClient.GetUser();

        if (!responseWrapper.IsSuccessStatusCode)
        {
            // The empty collection expression yields a zero-length array, so the render loop below
            // runs no iterations and no codes are shown after a failed request.
            RecoveryCodes = [];

            SnackbarApiExceptionProvider.ShowErrors(responseWrapper.ApiErrorResponse);
        }
    }

    /// <summary>
    /// Closes the dialog without result data; the single action button invokes it.
    /// </summary>
    void Close() => MudDialog.Close();

    /// <summary>
    /// Each sequence number is a constant tied to one source position, not to a loop pass, which
    /// lets Blazor's diffing line up frames between renders; reusing the same numbers inside the
    /// loop follows that scheme.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudBlazor.MudDialog>(0);
        builder.AddAttribute(1, "TitleContent", (RenderFragment)(titleBuilder =>
        {
            titleBuilder.OpenComponent<MudText>(2);
            titleBuilder.AddComponentParameter(3, "Typo", Typo.h6);
            titleBuilder.AddAttribute(4, "ChildContent", (RenderFragment)(textBuilder =>
            {
                textBuilder.OpenComponent<MudIcon>(5);
                textBuilder.AddComponentParameter(6, "Icon", SettingsIcon);
                textBuilder.AddComponentParameter(7, "Class", "mr-3 mb-n1");
                textBuilder.CloseComponent();
                textBuilder.AddMarkupContent(8, "\n            ");
                textBuilder.AddContent(9, Resource.Recovery_Codes);
            }));
            titleBuilder.CloseComponent();
        }));
        builder.AddAttribute(10, "DialogContent", (RenderFragment)(contentBuilder =>
        {
            contentBuilder.OpenComponent<MudContainer>(11);
            contentBuilder.AddAttribute(12, "ChildContent", (RenderFragment)(containerBuilder =>
            {
                containerBuilder.OpenComponent<MudAlert>(13);
                containerBuilder.AddComponentParameter(14, "Severity", Severity.Info);
                containerBuilder.AddComponentParameter(15, "NoIcon", true);
                containerBuilder.AddAttribute(16, "ChildContent", (RenderFragment)(alertBuilder =>
                {
                    alertBuilder.AddContent(17, Resource.Put_these_codes_in_a_safe_place);
                }));
                containerBuilder.CloseComponent();
                containerBuilder.AddMarkupContent(18, "\n            ");
                containerBuilder.OpenComponent<MudPaper>(19);
                containerBuilder.AddComponentParameter(20, "Width", "100%");
                containerBuilder.AddAttribute(21, "ChildContent", (RenderFragment)(paperBuilder =>
                {
                    paperBuilder.OpenComponent<MudList<string>>(22);
                    paperBuilder.AddAttribute(24, "ChildContent", (RenderFragment)(listBuilder =>
                    {
                        // The null check covers the case where no codes were passed and the user
                        // request succeeded.
                        if (RecoveryCodes != null)
                        {
                            // Codes are emitted two per pass, each as a key-icon list item
                            // followed by a line break. With five codes, i takes 0, 2 and 4; the
                            // last pass renders code 4 and skips the second item because 5 is not
                            // less than 5.
                            for (var i = 0; i < RecoveryCodes.Length; i += 2)
                            {
                                listBuilder.OpenComponent<MudListItem<string>>(25);
                                listBuilder.AddComponentParameter(26, "Text", RecoveryCodes[i]);
                                listBuilder.AddComponentParameter(27, "Icon", KeyIcon);
                                listBuilder.CloseComponent();
                                listBuilder.AddMarkupContent(28, "\n                            <br>\n                            ");
                                if (i + 1 < RecoveryCodes.Length)
                                {
                                    listBuilder.OpenComponent<MudListItem<string>>(29);
                                    listBuilder.AddComponentParameter(30, "Text", RecoveryCodes[i + 1]);
                                    listBuilder.AddComponentParameter(31, "Icon", KeyIcon);
                                    listBuilder.CloseComponent();
                                    listBuilder.AddMarkupContent(32, "\n                            <br>");
                                }
                            }
                        }
                    }));
                    paperBuilder.CloseComponent();
                }));
                containerBuilder.CloseComponent();
                containerBuilder.AddMarkupContent(33, "\n            ");
                containerBuilder.OpenComponent<MudAlert>(34);
                containerBuilder.AddComponentParameter(35, "Severity", Severity.Warning);
                containerBuilder.AddComponentParameter(36, "NoIcon", true);
                containerBuilder.AddAttribute(37, "ChildContent", (RenderFragment)(alertBuilder =>
                {
                    alertBuilder.AddContent(38, Resource.If_you_lose_your_device_and_dont_have_the_recovery_codes_you_will_lose_access_to_your_account);
                }));
                containerBuilder.CloseComponent();
            }));
            contentBuilder.CloseComponent();
        }));
        builder.AddAttribute(39, "DialogActions", (RenderFragment)(actionsBuilder =>
        {
            actionsBuilder.OpenComponent<MudButton>(40);
            actionsBuilder.AddComponentParameter(41, "ButtonType", ButtonType.Submit);
            // The click only closes the dialog; the button's submit type has no form in this tree
            // to act on.
            actionsBuilder.AddComponentParameter(42, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, Close));
            actionsBuilder.AddComponentParameter(43, "Style", "float:right");
            actionsBuilder.AddComponentParameter(44, "Variant", Variant.Filled);
            actionsBuilder.AddComponentParameter(45, "Color", Color.Error);
            actionsBuilder.AddAttribute(46, "ChildContent", (RenderFragment)(buttonBuilder =>
            {
                buttonBuilder.AddContent(47, Resource.Got_it);
            }));
            actionsBuilder.CloseComponent();
        }));
        builder.CloseComponent();
    }
}
