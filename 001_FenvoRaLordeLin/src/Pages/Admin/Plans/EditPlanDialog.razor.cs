/*
 * A Blazor dialog that loads one plan by Id, shows an edit form for it built by hand with
 * RenderTreeBuilder, and sends the edited plan back through the plan client. OnInitializedAsync
 * fills updatePlan, and the render methods bind three text fields to that object. A valid submit
 * sends updatePlan to UpdatePlan and closes the dialog with Ok(true) on success. Errors from
 * either call go to the snackbar provider, and a failed update also closes the dialog with no
 * argument. Rendering nests from BuildRenderTree to RenderForm, RenderFormContent, RenderGridItems
 * and RenderTextField.
 */
using System.Linq.Expressions;
using FenvoRa.Application.Shared.Plans;
using FenvoRa.LordeLin.Contracts.Consumers;
using FenvoRa.LordeLin.Helpers;
using FenvoRa.LordeLin.Providers;
using Blazored.FluentValidation;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;
using Microsoft.AspNetCore.Components.Forms;


namespace FenvoRa.LordeLin.Pages.Admin.Plans;

	public class EditPlanDialog : ComponentBase
	{

	/// <summary>
	/// Cascaded from the enclosing dialog host; SubmitForm uses it to close the dialog.
	/// </summary>
	[CascadingParameter]
        private MudDialogInstance MudDialog { get; set; } 

		[Parameter]
        public string Id { get; set; }

        
        [Inject]
        private IPlanClient PlanClient { get; set; }

	
        [Inject]
        private SnackbarApiExceptionProvider SnackbarApiExceptionProvider { get; set; }

       
        /// <summary>
        /// Not injected: the reference capture in RenderFormContent sets it during rendering, so it
        /// is null before the first render.
        /// </summary>
        private EditContextApiExceptionFallback EditContextApiExceptionFallback { get; set; }

      
		/// <summary>
		/// Starts as an empty dto so the form has a model to bind while GetPlan is still awaiting;
		/// a successful load replaces the whole object.
		/// </summary>
		private CreateOrEditPlanDto updatePlan = new();

		private string brokerType;

        protected override async Task OnInitializedAsync()
        {
            await GetPlan();
        }
        /// <summary>
        /// Runs only from OnValidSubmit, so the form's validators must pass before the update is
        /// sent.
        /// </summary>
        private async Task SubmitForm()
        {
            var response = await PlanClient.UpdatePlan(updatePlan);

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
		/// On failure updatePlan stays the empty dto, so the form renders blank fields after the
		/// error is shown.
		/// </summary>
		private async Task GetPlan()
        {
              var response = await PlanClient.GetPlan(Id);
              if (response.IsSuccessStatusCode)
              {
                updatePlan = response.Payload;
              }
			  else
           {
            SnackbarApiExceptionProvider.ShowErrors(response.ApiErrorResponse);
           }
        }
		private async Task onTypeValueChanged(string value)
        {
			brokerType = value;
            await Task.CompletedTask;

        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Sequence numbers are fixed literals so Blazor's diff can match the same frames
            // across renders.
            builder.OpenComponent<MudDialog>(0);
            builder.AddAttribute(1, "DialogContent", (RenderFragment)(dialogContent =>
            {
                dialogContent.OpenComponent<MudPaper>(2);
                dialogContent.AddAttribute(3, "Elevation", 0);
                dialogContent.AddAttribute(4, "Class", "mb-2");
                dialogContent.AddAttribute(5, "ChildContent", (RenderFragment)RenderForm);
                dialogContent.CloseComponent();
            }));
            builder.CloseComponent();
        }

        private void RenderForm(RenderTreeBuilder builder)
        {
            builder.OpenComponent<EditForm>(6);
            builder.AddAttribute(7, "Model", updatePlan);
            builder.AddAttribute(8, "OnValidSubmit", EventCallback.Factory.Create<EditContext>(this, SubmitForm));
            // The EditContext argument is ignored; every render returns the same RenderFormContent
            // fragment.
            builder.AddAttribute(9, "ChildContent", (RenderFragment<EditContext>)(context => RenderFormContent));
            builder.CloseComponent();
        }

        private void RenderFormContent(RenderTreeBuilder builder)
        {
            builder.OpenComponent<EditContextApiExceptionFallback>(10);
            builder.AddComponentReferenceCapture(11, reference => EditContextApiExceptionFallback = (EditContextApiExceptionFallback)reference);
            builder.CloseComponent();

            // Attaches FluentValidation to the form's EditContext, which is what OnValidSubmit
            // checks.
            builder.OpenComponent<FluentValidationValidator>(13);
            builder.CloseComponent();

            builder.OpenComponent<MudGrid>(15);
            builder.AddAttribute(16, "Spacing", 1);
            builder.AddAttribute(17, "ChildContent", (RenderFragment)RenderGridItems);
            builder.CloseComponent();
        }

        private void RenderGridItems(RenderTreeBuilder builder)
        {
            // Each field takes nine sequence numbers, from its start to start+8, so starts 18, 28
            // and 38 do not overlap, and the button begins at 48, after the last field's 46.
            RenderTextField(builder, 18, "Plan Name", () => updatePlan.PlanName, updatePlan.PlanName, value => updatePlan.PlanName = value);
            RenderTextField(builder, 28, "SKU", () => updatePlan.SKU, updatePlan.SKU, value => updatePlan.SKU = value);
            RenderTextField(builder, 38, "Program Name", () => updatePlan.ProgramName, updatePlan.ProgramName, value => updatePlan.ProgramName = value);

            builder.OpenComponent<MudItem>(48);
            builder.AddAttribute(49, "md", 12);
            builder.AddAttribute(50, "ChildContent", (RenderFragment)(itemContent =>
            {
                itemContent.OpenComponent<MudButton>(51);
                itemContent.AddAttribute(52, "Variant", Variant.Filled);
                itemContent.AddAttribute(53, "Color", Color.Primary);
                itemContent.AddAttribute(54, "FullWidth", true);
                itemContent.AddAttribute(55, "ButtonType", ButtonType.Submit);
                itemContent.AddAttribute(56, "Class", "my-2");
                itemContent.AddAttribute(57, "ChildContent", (RenderFragment)(buttonContent => buttonContent.AddContent(58, "Update")));
                itemContent.CloseComponent();
            }));
            builder.CloseComponent();
        }

        /// <summary>
        /// For example, sequence 18 gives MudItem 18, md 19, ChildContent 20, MudTextField 21,
        /// Variant 22, Label 23, For 24, Value 25 and ValueChanged 26. The For expression ties the
        /// field to the model property for validation messages, while value carries the text to
        /// show.
        /// </summary>
        private void RenderTextField(RenderTreeBuilder builder, int sequence, string label, Expression<Func<string>> forField, string value, Action<string> setValue)
        {
            builder.OpenComponent<MudItem>(sequence);
            builder.AddAttribute(sequence + 1, "md", 12);
            builder.AddAttribute(sequence + 2, "ChildContent", (RenderFragment)(itemContent =>
            {
                itemContent.OpenComponent<MudTextField<string>>(sequence + 3);
                itemContent.AddAttribute(sequence + 4, "Variant", Variant.Outlined);
                itemContent.AddAttribute(sequence + 5, "Label", label);
                itemContent.AddAttribute(sequence + 6, "For", forField);
                itemContent.AddAttribute(sequence + 7, "Value", value);
                // The callback's receiver is this component, so it re-renders after setValue
                // writes the new text into updatePlan.
                itemContent.AddAttribute(sequence + 8, "ValueChanged", EventCallback.Factory.Create<string>(this, setValue));
                itemContent.CloseComponent();
            }));
            builder.CloseComponent();
        }
	}
