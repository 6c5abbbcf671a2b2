/*
 * Collects a new plan's name, SKU and program name in a dialog form and sends them to the plan
 * client for creation. BuildRenderTree binds each text field to a property of createplan, which
 * the EditForm also uses as its model. The FluentValidationValidator inside the form checks that
 * model, so only a valid submit reaches SubmitForm. SubmitForm posts the whole object once and
 * closes the dialog on either outcome, passing Ok(true) only on success for the opener to read.
 */
using System.Threading.Tasks;
using FenvoRa.Application.Shared.Common;
using FenvoRa.LordeLin.Contracts.Consumers;
using FenvoRa.LordeLin.Helpers;
using FenvoRa.LordeLin.Providers;
using Blazored.FluentValidation;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;
using System;
using System.Linq.Expressions;

namespace FenvoRa.LordeLin.Pages.Admin.Plans
{
    public class CreatePlanDialog : ComponentBase
    {
        [CascadingParameter] private MudDialogInstance MudDialog { get; set; } = default!;

        [Inject] private IPlanClient PlanClient { get; set; } = default!;

        [Inject] SnackbarApiExceptionProvider SnackbarApiExceptionProvider { get; set; } = default!;

        private EditContextApiExceptionFallback EditContextApiExceptionFallback { get; set; }


        /// <summary>
        /// The one model instance shared by the form, the field bindings and SubmitForm; each field
        /// writes into it on every change, so SubmitForm sends whatever the inputs last held.
        /// </summary>
        Application.Shared.Plans.CreateOrEditPlanDto createplan { get; set; } = new();

        private string brokerType { get; set; }

        /// <summary>
        /// Reached only through OnValidSubmit, so the model has already passed validation; it sends
        /// createplan as it stands.
        /// </summary>
        private async Task SubmitForm()
        {

            
            var response = await PlanClient.CreatePlan(createplan);
            if (response.IsSuccessStatusCode)
            {

                // Ok(true) tells the opener that the plan was created.
                MudDialog.Close(DialogResult.Ok(true));
            }
            else
            {
                // On an error response the errors go to a snackbar and the dialog still closes,
                // without the true result, so the values entered are not kept on screen for
                // another try.
                SnackbarApiExceptionProvider.ShowErrors(response.ApiErrorResponse);
                MudDialog.Close();

            }
        }
        private async Task onTypeValueChanged(string value)
        {

            brokerType = value;
            await Task.CompletedTask;
        }

        /// <summary>
        /// Each sequence number is a fixed constant at its call site so the renderer can match
        /// frames between renders; gaps such as 12, 14 or 27 are allowed as long as every number
        /// stays the same on each render.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudDialog>(0);
            builder.AddAttribute(1, "DialogContent", (RenderFragment)(content =>
            {
                content.OpenComponent<MudPaper>(2);
                content.AddAttribute(3, "Elevation", 0);
                content.AddAttribute(4, "Class", "mb-2");
                content.AddAttribute(5, "ChildContent", (RenderFragment)(paperContent =>
                {
                    paperContent.OpenComponent<EditForm>(6);
                    paperContent.AddAttribute(7, "Model", createplan);
                    // Creating the callback with this as receiver makes the component render again
                    // once SubmitForm completes.
                    paperContent.AddAttribute(8, "OnValidSubmit", EventCallback.Factory.Create<EditContext>(this, SubmitForm));
                    paperContent.AddAttribute(9, "ChildContent", (RenderFragment<EditContext>)(context => formContent =>
                    {
                        // Placed inside the EditForm, where the form's EditContext cascades; the
                        // reference capture stores the rendered instance in
                        // EditContextApiExceptionFallback.
                        formContent.OpenComponent<EditContextApiExceptionFallback>(10);
                        formContent.AddComponentReferenceCapture(11, value => EditContextApiExceptionFallback = (EditContextApiExceptionFallback)value);
                        formContent.CloseComponent();

                        // Validates createplan with a FluentValidation validator for its type when
                        // the form submits; any failing rule stops OnValidSubmit from firing.
                        formContent.OpenComponent<FluentValidationValidator>(13);
                        formContent.CloseComponent();

                        formContent.OpenComponent<MudGrid>(15);
                        formContent.AddAttribute(16, "Spacing", 1);
                        formContent.AddAttribute(17, "ChildContent", (RenderFragment)(gridContent =>
                        {
                            gridContent.OpenComponent<MudItem>(18);
                            gridContent.AddAttribute(19, "md", 12);
                            gridContent.AddAttribute(20, "ChildContent", (RenderFragment)(itemContent =>
                            {
                                itemContent.OpenComponent<MudTextField<string>>(21);
                                itemContent.AddAttribute(22, "Variant", Variant.Outlined);
                                itemContent.AddAttribute(23, "Label", "Plan Name");
                                // For hands the field the model property, so validation messages
                                // for PlanName appear under this input; Value and ValueChanged
                                // together form the two-way binding.
                                itemContent.AddAttribute(24, "For", (Expression<Func<string>>)(() => createplan.PlanName));
                                itemContent.AddAttribute(25, "Value", createplan.PlanName);
                                itemContent.AddAttribute(26, "ValueChanged", EventCallback.Factory.Create<string>(this, value => createplan.PlanName = value));
                                itemContent.CloseComponent();
                            }));
                            gridContent.CloseComponent();

                            gridContent.OpenComponent<MudItem>(28);
                            gridContent.AddAttribute(29, "md", 12);
                            gridContent.AddAttribute(30, "ChildContent", (RenderFragment)(itemContent =>
                            {
                                itemContent.OpenComponent<MudTextField<string>>(31);
                                itemContent.AddAttribute(32, "Variant", Variant.Outlined);
                                itemContent.AddAttribute(33, "Label", "SKU");
                                // Same binding pattern as the plan name field, writing into
                                // createplan.SKU.
                                itemContent.AddAttribute(34, "For", (Expression<Func<string>>)(() => createplan.SKU));
                                itemContent.AddAttribute(35, "Value", createplan.SKU);
                                itemContent.AddAttribute(36, "ValueChanged", EventCallback.Factory.Create<string>(this, value => createplan.SKU = value));
                                itemContent.CloseComponent();
                            }));
                            gridContent.CloseComponent();

                            gridContent.OpenComponent<MudItem>(38);
                            gridContent.AddAttribute(39, "md", 12);
                            gridContent.AddAttribute(40, "ChildContent", (RenderFragment)(itemContent =>
                            {
                                itemContent.OpenComponent<MudTextField<string>>(41);
                                itemContent.AddAttribute(42, "Variant", Variant.Outlined);
                                itemContent.AddAttribute(43, "Label", "Program Name");
                                // Same binding pattern again, writing into createplan.ProgramName.
                                itemContent.AddAttribute(44, "For", (Expression<Func<string>>)(() => createplan.ProgramName));
                                itemContent.AddAttribute(45, "Value", createplan.ProgramName);
                                itemContent.AddAttribute(46, "ValueChanged", EventCallback.Factory.Create<string>(this, value => createplan.ProgramName = value));
                                itemContent.CloseComponent();
                            }));
                            gridContent.CloseComponent();

                            gridContent.OpenComponent<MudItem>(48);
                            gridContent.AddAttribute(49, "md", 12);
                            gridContent.AddAttribute(50, "ChildContent", (RenderFragment)(itemContent =>
                            {
                                itemContent.OpenComponent<MudButton>(51);
                                itemContent.AddAttribute(52, "Variant", Variant.Filled);
                                itemContent.AddAttribute(53, "Color", Color.Primary);
                                itemContent.AddAttribute(54, "FullWidth", true);
                                // ButtonType.Submit makes a click submit the enclosing EditForm,
                                // which runs validation before SubmitForm can be called.
                                itemContent.AddAttribute(55, "ButtonType", ButtonType.Submit);
                                itemContent.AddAttribute(56, "Class", "my-2");
                                itemContent.AddAttribute(57, "ChildContent", (RenderFragment)(buttonContent =>
                                {
                                    buttonContent.AddContent(58, "Save");
                                }));
                                itemContent.CloseComponent();
                            }));
                            gridContent.CloseComponent();
                        }));
                        formContent.CloseComponent();
                    }));
                    paperContent.CloseComponent();
                }));
                content.CloseComponent();
            }));
            builder.CloseComponent();
        }
    }
}
