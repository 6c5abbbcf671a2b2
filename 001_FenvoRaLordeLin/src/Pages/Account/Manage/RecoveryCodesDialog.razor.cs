using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using FenvoRa.AppResources;
using FenvoRa.LordeLin.Providers;

namespace FenvoRa.LordeLin.Pages.Account.Manage;

public class RecoveryCodesDialog : ComponentBase
{
    private const string SettingsIcon = "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M12 10c-1.1 0-2 .9-2 2s.9 2 2 2 2-.9 2-2-.9-2-2-2zm7-7H5c-1.11 0-2 .9-2 2v14c0 1.1.89 2 2 2h14c1.11 0 2-.9 2-2V5c0-1.1-.89-2-2-2zm-1.75 9c0 .23-.02.46-.05.68l1.48 1.16c.13.11.17.3.08.45l-1.4 2.42c-.09.15-.27.21-.43.15l-1.74-.7c-.36.28-.76.51-1.18.69l-.26 1.85c-.03.17-.18.3-.35.3h-2.8c-.17 0-.32-.13-.35-.29l-.26-1.85c-.43-.18-.82-.41-1.18-.69l-1.74.7c-.16.06-.34 0-.43-.15l-1.4-2.42c-.09-.15-.05-.34.08-.45l1.48-1.16c-.03-.23-.05-.46-.05-.69 0-.23.02-.46.05-.68l-1.48-1.16c-.13-.11-.17-.3-.08-.45l1.4-2.42c.09-.15.27-.21.43-.15l1.74.7c.36-.28.76-.51 1.18-.69l.26-1.85c.03-.17.18-.3.35-.3h2.8c.17 0 .32.13.35.29l.26 1.85c.43.18.82.41 1.18.69l1.74-.7c.16-.06.34 0 .43.15l1.4 2.42c.09.15.05.34-.08.45l-1.48 1.16c.03.23.05.46.05.69z\"/>";

    private const string KeyIcon = "<g><rect fill=\"none\" height=\"24\" width=\"24\"/></g><g><path d=\"M21,10h-8.35C11.83,7.67,9.61,6,7,6c-3.31,0-6,2.69-6,6s2.69,6,6,6c2.61,0,4.83-1.67,5.65-4H13l2,2l2-2l2,2l4-4.04L21,10z M7,15c-1.65,0-3-1.35-3-3c0-1.65,1.35-3,3-3s3,1.35,3,3C10,13.65,8.65,15,7,15z\"/></g>";

    [Parameter] 
    public string[] RecoveryCodes { get; set; }

    [Inject] 
    private SnackbarApiExceptionProvider SnackbarApiExceptionProvider { get; set; }

    [Inject]
    private IManageClient ManageClient { get;set; }

    [CascadingParameter]
    MudDialogInstance MudDialog { get; set; }

    protected override async Task OnInitializedAsync()
    {
        var responseWrapper = await ManageClient.GetUser();

        if (!responseWrapper.IsSuccessStatusCode)
        {
            RecoveryCodes = [];

            SnackbarApiExceptionProvider.ShowErrors(responseWrapper.ApiErrorResponse);
        }
    }

    void Close() => MudDialog.Close();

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
                        if (RecoveryCodes != null)
                        {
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
