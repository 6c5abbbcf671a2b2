/*
 * Renders a MudBlazor dialog of fixed help text about server-side validation, built by hand with a
 * render tree builder instead of Razor markup. The dialog content is a MudText that holds six h4
 * headings separated by five dividers, and one heading embeds an inline link. The actions area
 * holds one button, and clicking it closes the dialog instance supplied as a cascading parameter
 * with an Ok result carrying true. That cascaded instance is the only state the component keeps.
 */
using FenvoRa.AppResources;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;

namespace FenvoRa.LordeLin.Shared.Dialogs.DocsDialogs;

public class ServerSideValidationTipsDialog : ComponentBase
{
    /// <summary>
    /// The enclosing dialog host supplies this value as a cascading parameter, so it stays null if
    /// the component is rendered outside a dialog, and Submit would then throw a
    /// NullReferenceException.
    /// </summary>
    [CascadingParameter] 
    private MudDialogInstance MudDialog { get; set; }

    /// <summary>
    /// Each sequence number identifies a source position that Blazor uses to diff renders, so the
    /// numbers must stay constant literals that increase through the method. A new element needs
    /// new numbers rather than values computed at runtime.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudDialog>(0);
        // DialogContent and DialogActions are RenderFragment parameters of MudDialog, and each
        // lambda gets its own builder. That is why the nested calls go through content, text,
        // heading and link instead of the outer builder.
        builder.AddAttribute(1, "DialogContent", (RenderFragment) ((content) =>
        {
            content.OpenComponent<MudText>(2);
            content.AddAttribute(3, "ChildContent", (RenderFragment) ((text) =>
            {
                text.OpenComponent<MudElement>(4);
                text.AddComponentParameter(5, "HtmlTag", "h4");
                text.AddComponentParameter(6, "Class", "mt-4");
                text.AddAttribute(7, "ChildContent", (RenderFragment) ((heading) => heading.AddContent(8, "Server-side validation is the only validation method supported by this form.")));
                text.CloseComponent();
                text.AddMarkupContent(9, "\n            ");
                text.OpenComponent<MudDivider>(10);
                text.CloseComponent();
                text.AddMarkupContent(11, "\n            ");
                text.OpenComponent<MudElement>(12);
                text.AddComponentParameter(13, "HtmlTag", "h4");
                text.AddComponentParameter(14, "Class", "mt-4");
                text.AddAttribute(15, "ChildContent", (RenderFragment) ((heading) => heading.AddContent(16, "This form includes conditional validation rules.")));
                text.CloseComponent();
                text.AddMarkupContent(17, "\n            ");
                text.OpenComponent<MudDivider>(18);
                text.CloseComponent();
                text.AddMarkupContent(19, "\n            ");
                text.OpenComponent<MudElement>(20);
                text.AddComponentParameter(21, "HtmlTag", "h4");
                text.AddComponentParameter(22, "Class", "mt-4");
                text.AddAttribute(23, "ChildContent", (RenderFragment) ((heading) => heading.AddContent(24, "During server-side validation, the user's input is sent to the server and validated using a Command Validator.")));
                text.CloseComponent();
                text.AddMarkupContent(25, "\n            ");
                text.OpenComponent<MudDivider>(26);
                text.CloseComponent();
                text.AddMarkupContent(27, "\n            ");
                text.OpenComponent<MudElement>(28);
                text.AddComponentParameter(29, "HtmlTag", "h4");
                text.AddComponentParameter(30, "Class", "mt-4");
                // This heading mixes plain text with an inline MudLink, so its fragment needs a
                // block body with three pieces in order, while the other headings each add a
                // single string.
                text.AddAttribute(31, "ChildContent", (RenderFragment) ((heading) =>
                {
                    heading.AddContent(32, "The Command Validator uses the ");
                    heading.OpenComponent<MudLink>(33);
                    heading.AddComponentParameter(34, "Typo", Typo.body2);
                    heading.AddComponentParameter(35, "Target", "blank");
                    heading.AddComponentParameter(36, "Href", "https://fluentvalidation.net/");
                    heading.AddAttribute(37, "ChildContent", (RenderFragment) ((link) => link.AddContent(38, "Fluent Validation library")));
                    heading.CloseComponent();
                    heading.AddContent(39, " to implement a set of validation rules.");
                })
                );
                text.CloseComponent();
                text.AddMarkupContent(40, "\n            ");
                text.OpenComponent<MudDivider>(41);
                text.CloseComponent();
                text.AddMarkupContent(42, "\n            ");
                text.OpenComponent<MudElement>(43);
                text.AddComponentParameter(44, "HtmlTag", "h4");
                text.AddComponentParameter(45, "Class", "mt-4");
                text.AddAttribute(46, "ChildContent", (RenderFragment) ((heading) => heading.AddContent(47, "After validation on the server, dynamically generated error messages appear below each related field to provide feedback to the user.")));
                text.CloseComponent();
                text.AddMarkupContent(48, "\n            ");
                text.OpenComponent<MudDivider>(49);
                text.CloseComponent();
                text.AddMarkupContent(50, "\n            ");
                text.OpenComponent<MudElement>(51);
                text.AddComponentParameter(52, "HtmlTag", "h4");
                text.AddComponentParameter(53, "Class", "mt-4");
                text.AddAttribute(54, "ChildContent", (RenderFragment) ((heading) => heading.AddContent(55, "It's recommended to use server-side validation to protect against malicious users who could bypass your client-side Blazor app and submit harmful input to the server.")));
                text.CloseComponent();
            }));
            content.CloseComponent();
        }));
        builder.AddAttribute(56, "DialogActions", (RenderFragment) ((actions) =>
        {
            actions.OpenComponent<MudButton>(57);
            actions.AddComponentParameter(58, "Color", Color.Info);
            actions.AddComponentParameter(59, "Variant", Variant.Filled);
            // Binding Submit with this component as the receiver makes Blazor re-render this
            // component after the click, and because Submit takes no parameters, the
            // MouseEventArgs is discarded.
            actions.AddComponentParameter(60, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, Submit));
            // The button caption comes from the localized resource Resource.Got_it, unlike the
            // heading texts, which are literal English strings.
            actions.AddAttribute(61, "ChildContent", (RenderFragment) ((button) => button.AddContent(62, Resource.Got_it)));
            actions.CloseComponent();
        }));
        // This closes the MudDialog opened at sequence 0, and every Open call needs a matching
        // Close or the render tree frames are left unbalanced.
        builder.CloseComponent();
    }

    /// <summary>
    /// Closing with DialogResult.Ok(true) completes the result that the code which showed the
    /// dialog awaits, marked as not cancelled and carrying true as its data. This method is the
    /// only path in the dialog that sets a result explicitly.
    /// </summary>
    private void Submit()
    {
        MudDialog.Close(DialogResult.Ok(true));
    }
}
