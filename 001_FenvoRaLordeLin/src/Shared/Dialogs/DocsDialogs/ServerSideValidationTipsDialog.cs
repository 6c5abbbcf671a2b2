using FenvoRa.AppResources;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;

namespace FenvoRa.LordeLin.Shared.Dialogs.DocsDialogs;

public class ServerSideValidationTipsDialog : ComponentBase
{
    [CascadingParameter] 
    private MudDialogInstance MudDialog { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        __builder.OpenComponent<MudDialog>(0);
        __builder.AddAttribute(1, "DialogContent", (RenderFragment) ((__builder2) =>
        {
            __builder2.OpenComponent<MudText>(2);
            __builder2.AddAttribute(3, "ChildContent", (RenderFragment) ((__builder3) =>
            {
                __builder3.OpenComponent<MudElement>(4);
                __builder3.AddComponentParameter(5, "HtmlTag", "h4");
                __builder3.AddComponentParameter(6, "Class", "mt-4");
                __builder3.AddAttribute(7, "ChildContent", (RenderFragment) ((__builder4) => __builder4.AddContent(8, "Server-side validation is the only validation method supported by this form.")));
                __builder3.CloseComponent();
                __builder3.AddMarkupContent(9, "\n            ");
                __builder3.OpenComponent<MudDivider>(10);
                __builder3.CloseComponent();
                __builder3.AddMarkupContent(11, "\n            ");
                __builder3.OpenComponent<MudElement>(12);
                __builder3.AddComponentParameter(13, "HtmlTag", "h4");
                __builder3.AddComponentParameter(14, "Class", "mt-4");
                __builder3.AddAttribute(15, "ChildContent", (RenderFragment) ((__builder4) => __builder4.AddContent(16, "This form includes conditional validation rules.")));
                __builder3.CloseComponent();
                __builder3.AddMarkupContent(17, "\n            ");
                __builder3.OpenComponent<MudDivider>(18);
                __builder3.CloseComponent();
                __builder3.AddMarkupContent(19, "\n            ");
                __builder3.OpenComponent<MudElement>(20);
                __builder3.AddComponentParameter(21, "HtmlTag", "h4");
                __builder3.AddComponentParameter(22, "Class", "mt-4");
                __builder3.AddAttribute(23, "ChildContent", (RenderFragment) ((__builder4) => __builder4.AddContent(24, "During server-side validation, the user's input is sent to the server and validated using a Command Validator.")));
                __builder3.CloseComponent();
                __builder3.AddMarkupContent(25, "\n            ");
                __builder3.OpenComponent<MudDivider>(26);
                __builder3.CloseComponent();
                __builder3.AddMarkupContent(27, "\n            ");
                __builder3.OpenComponent<MudElement>(28);
                __builder3.AddComponentParameter(29, "HtmlTag", "h4");
                __builder3.AddComponentParameter(30, "Class", "mt-4");
                __builder3.AddAttribute(31, "ChildContent", (RenderFragment) ((__builder4) =>
                {
                    __builder4.AddContent(32, "The Command Validator uses the ");
                    __builder4.OpenComponent<MudLink>(33);
                    __builder4.AddComponentParameter(34, "Typo", Typo.body2);
                    __builder4.AddComponentParameter(35, "Target", "blank");
                    __builder4.AddComponentParameter(36, "Href", "https://fluentvalidation.net/");
                    __builder4.AddAttribute(37, "ChildContent", (RenderFragment) ((__builder5) => __builder5.AddContent(38, "Fluent Validation library")));
                    __builder4.CloseComponent();
                    __builder4.AddContent(39, " to implement a set of validation rules.");
                })
                );
                __builder3.CloseComponent();
                __builder3.AddMarkupContent(40, "\n            ");
                __builder3.OpenComponent<MudDivider>(41);
                __builder3.CloseComponent();
                __builder3.AddMarkupContent(42, "\n            ");
                __builder3.OpenComponent<MudElement>(43);
                __builder3.AddComponentParameter(44, "HtmlTag", "h4");
                __builder3.AddComponentParameter(45, "Class", "mt-4");
                __builder3.AddAttribute(46, "ChildContent", (RenderFragment) ((__builder4) => __builder4.AddContent(47, "After validation on the server, dynamically generated error messages appear below each related field to provide feedback to the user.")));
                __builder3.CloseComponent();
                __builder3.AddMarkupContent(48, "\n            ");
                __builder3.OpenComponent<MudDivider>(49);
                __builder3.CloseComponent();
                __builder3.AddMarkupContent(50, "\n            ");
                __builder3.OpenComponent<MudElement>(51);
                __builder3.AddComponentParameter(52, "HtmlTag", "h4");
                __builder3.AddComponentParameter(53, "Class", "mt-4");
                __builder3.AddAttribute(54, "ChildContent", (RenderFragment) ((__builder4) => __builder4.AddContent(55, "It's recommended to use server-side validation to protect against malicious users who could bypass your client-side Blazor app and submit harmful input to the server.")));
                __builder3.CloseComponent();
            }));
            __builder2.CloseComponent();
        }));
        __builder.AddAttribute(56, "DialogActions", (RenderFragment) ((__builder2) =>
        {
            __builder2.OpenComponent<MudButton>(57);
            __builder2.AddComponentParameter(58, "Color", Color.Info);
            __builder2.AddComponentParameter(59, "Variant", Variant.Filled);
            __builder2.AddComponentParameter(60, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, Submit));
            __builder2.AddAttribute(61, "ChildContent", (RenderFragment) ((__builder3) => __builder3.AddContent(62, Resource.Got_it)));
            __builder2.CloseComponent();
        }));
        __builder.CloseComponent();
    }

    private void Submit()
    {
        MudDialog.Close(DialogResult.Ok(true));
    }
}
