/*
 * Renders the dialog as one MudDialog with three filled slots: a title, a body whose text field is
 * two-way bound to FileName with a hint alert below it, and an actions row. The Submit button
 * calls RenameFile and the Cancel button calls Cancel, so the shared FileName state flows from the
 * field to the dialog result.
 */
using System;
using System.Linq.Expressions;
using FenvoRa.AppResources;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;

namespace FenvoRa.LordeLin.Shared.FileUpload;

public partial class BpFileUploadDialog
{
    /// <summary>
    /// Sequence numbers are fixed literals, unique in this method, so the renderer's diff can match
    /// frames across renders; reusing or reordering them breaks that matching.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudBlazor.MudDialog>(0);

        // Each named RenderFragment fills the matching MudDialog slot; its lambda runs only when
        // MudDialog renders that slot.
        builder.AddAttribute(1, "TitleContent", (RenderFragment)(title =>
        {
            title.OpenComponent<MudText>(2);
            title.AddComponentParameter(3, "Typo", Typo.h6);
            title.AddAttribute(4, "ChildContent", (RenderFragment)(text =>
            {
                text.OpenComponent<MudIcon>(5);
                text.AddComponentParameter(6, "Icon", Icons.Material.Filled.DeleteForever);
                text.AddComponentParameter(7, "Class", "mr-3 mb-n1");
                text.CloseComponent();
                text.AddMarkupContent(8, "\n            ");
                text.AddContent(9, Resource.File_Rename);
            }));
            title.CloseComponent();
        }));

        builder.AddAttribute(10, "DialogContent", (RenderFragment)(content =>
        {
            content.OpenComponent<MudTextField<string>>(11);
            content.AddComponentParameter(12, "Label", Resource.File_Name);
            content.AddComponentParameter(13, "Variant", Variant.Outlined);
            // For hands MudBlazor an expression naming FileName, identifying the bound field for
            // validation.
            content.AddComponentParameter(14, "For", (Expression<Func<string>>)(() => FileName));
            content.AddComponentParameter(15, "Value", FileName);
            // Together with Value this forms a two-way binding; since the callback targets this
            // component, each edit sets FileName and re-renders, keeping Value current.
            content.AddComponentParameter(16, "ValueChanged", EventCallback.Factory.Create<string>(this, value => FileName = value));
            content.CloseComponent();
            content.AddMarkupContent(17, "\n\n        ");

            content.OpenComponent<MudAlert>(18);
            content.AddComponentParameter(19, "Severity", Severity.Info);
            content.AddAttribute(20, "ChildContent", (RenderFragment)(alert =>
            {
                alert.AddContent(21, Resource.Please_provide_new_name_for_the_file_or_leave_it_as_is);
            }));
            content.CloseComponent();
        }));

        builder.AddAttribute(22, "DialogActions", (RenderFragment)(actions =>
        {
            actions.OpenComponent<MudButton>(23);
            actions.AddComponentParameter(24, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, RenameFile));
            actions.AddComponentParameter(25, "Style", "float: right");
            actions.AddComponentParameter(26, "Variant", Variant.Filled);
            actions.AddComponentParameter(27, "Color", Color.Primary);
            actions.AddAttribute(28, "ChildContent", (RenderFragment)(button =>
            {
                button.AddContent(29, Resource.Submit);
            }));
            actions.CloseComponent();
            actions.AddMarkupContent(30, "\n        ");

            // Both buttons float right, so Submit, added first, sits rightmost and Cancel lands to
            // its left, spaced by mr-3.
            actions.OpenComponent<MudButton>(31);
            actions.AddComponentParameter(32, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, Cancel));
            actions.AddComponentParameter(33, "Color", Color.Default);
            actions.AddComponentParameter(34, "Style", "float: right");
            actions.AddComponentParameter(35, "Class", "mr-3");
            actions.AddComponentParameter(36, "Variant", Variant.Filled);
            actions.AddAttribute(37, "ChildContent", (RenderFragment)(button =>
            {
                button.AddContent(38, Resource.Cancel);
            }));
            actions.CloseComponent();
        }));

        // Pairs with the opening MudDialog; every Open needs a matching Close or the frame tree is
        // malformed.
        builder.CloseComponent();
    }
}
