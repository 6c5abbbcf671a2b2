/*
 * Shows a MudBlazor dialog that gathers the settings for a new plan stage into one
 * CreateOrEditPlanStageDto and sends it through IPlanStageClient. On initialization it loads the
 * broker server list that feeds the default-broker autocomplete. The render methods build the
 * whole tree by hand with RenderTreeBuilder, and each input's ValueChanged writes straight back
 * onto createStage or a component field. When the EditForm submits and validation passes,
 * SubmitForm adds PlanId and the selected broker's id, then posts the DTO. Success closes the
 * dialog with Ok(true), and an API failure shows its errors in a snackbar.
 */
using FenvoRa.Application.Shared.Common;
using FenvoRa.Application.Shared.PlanStages;
using FenvoRa.Application.Shared.Plans;
using FenvoRa.Domain.Shared.Enums;
using FenvoRa.LordeLin.Contracts.Consumers;
using FenvoRa.LordeLin.Extensions;
using FenvoRa.LordeLin.Helpers;
using FenvoRa.LordeLin.Providers;
using Blazored.FluentValidation;
using FluentValidation;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;
using MudBlazor.Utilities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http.Json;
using System.Threading.Tasks;
using FluentValidation.Results;
using System.Linq.Expressions;
using System.ComponentModel.DataAnnotations;

namespace FenvoRa.LordeLin.Pages.Admin.PlanStages
{
    public class CreatePlanStage : ComponentBase
    {
        /// <summary>
        /// Stays null until OnInitializedAsync gets a successful response, and stays null if that
        /// call fails; SearchBrokerServer then returns null for every query.
        /// </summary>
        private List<DropDownDTO> BrokerServers;
        /// <summary>
        /// Set by the autocomplete's ValueChanged and read only in SubmitForm; if nothing is
        /// chosen, DefaultBrokerId is sent as null.
        /// </summary>
        private DropDownDTO defaultBrokerServer;

        /// <summary>
        /// Cascaded by the dialog service and used only to close the dialog with a result after a
        /// successful save.
        /// </summary>
        [CascadingParameter] private MudDialogInstance MudDialog { get; set; }
        /// <summary>
        /// Kept as text and parsed with Guid.Parse only at submit time, so a value that is not a
        /// GUID throws there rather than when the dialog opens.
        /// </summary>
        [Parameter] public String PlanId { get; set; }
        [Inject] IPlanStageClient PlanStageClient { get; set; }
        [Inject] private SnackbarApiExceptionProvider SnackbarApiExceptionProvider { get; set; }

        /// <summary>
        /// Assigned through the reference capture in RenderFormContent each time the form content
        /// renders.
        /// </summary>
        private EditContextApiExceptionFallback EditContextApiExceptionFallback { get; set; }

        /// <summary>
        /// Holds the selected radio text, either "MT4" or "MT5", and is null until one is picked;
        /// it is fed back as the radio group's Value so the selection survives re-renders.
        /// </summary>
        private string brokerType { get; set; }


        /// <summary>
        /// An unsuccessful response leaves BrokerServers untouched and only reports the errors, so
        /// the dialog still renders with an empty broker search.
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            var response = await PlanStageClient.GetBrokerServers();
            if (response.IsSuccessStatusCode)
            {
                BrokerServers = response.Payload;
            }
            else
            {
                SnackbarApiExceptionProvider.ShowErrors(response.ApiErrorResponse);
            }

        }
        /// <summary>
        /// Runs only through EditForm's OnValidSubmit, so the model has already passed validation.
        /// PlanId and DefaultBrokerId are copied in here because no form field binds them.
        /// </summary>
        private async Task SubmitForm()
        {
            createStage.PlanId = Guid.Parse(PlanId);
            createStage.DefaultBrokerId = defaultBrokerServer?.GuidId;
            var response = await PlanStageClient.CreatePlanStage(createStage);
            if (response.IsSuccessStatusCode)
            {
                MudDialog.Close(DialogResult.Ok(true));
            }
            else
            {
                SnackbarApiExceptionProvider.ShowErrors(response.ApiErrorResponse);
            }
        }

        /// <summary>
        /// An empty or null query returns the full list. Otherwise it keeps entries whose Text
        /// contains the query, ignoring case, so "lon" matches "London-Live". The short delay makes
        /// the method await before it returns its result.
        /// </summary>
        private async Task<IEnumerable<DropDownDTO>> SearchBrokerServer(string value, CancellationToken cancellationToken)
        {
            await Task.Delay(5);
            if (string.IsNullOrEmpty(value))
                return BrokerServers;
            return BrokerServers
                ?.Where(x => x.Text.Contains(value, StringComparison.InvariantCultureIgnoreCase));
        }


        /// <summary>
        /// Maps the radio text to the enum's integer: "MT4" becomes (int)BrokerType.MT4, "MT5"
        /// becomes (int)BrokerType.MT5, and any other text stores 0. The display string and the DTO
        /// value are updated together.
        /// </summary>
        private async Task onTypeValueChanged(string value)
        {
            brokerType = value;
            createStage.BrokerType = value == "MT4" ? (int)BrokerType.MT4 : value == "MT5" ? (int)BrokerType.MT5 : 0;


            await Task.CompletedTask;
        }

        /// <summary>
        /// Top of the hand-built tree, which wraps all content in MudDialog's DialogContent slot.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudBlazor.MudDialog>(0);
            builder.AddAttribute(1, "DialogContent", (RenderFragment)RenderDialogContent);
            builder.CloseComponent();
        }

        private void RenderDialogContent(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudPaper>(0);
            builder.AddAttribute(1, "Elevation", 0);
            builder.AddAttribute(2, "Class", "mb-2");
            builder.AddAttribute(3, "ChildContent", (RenderFragment)RenderForm);
            builder.CloseComponent();
        }

        /// <summary>
        /// Binds the EditForm to createStage, so the validator and each field's For expression work
        /// against that same instance. The EditContext passed to ChildContent is not used by the
        /// fragment.
        /// </summary>
        private void RenderForm(RenderTreeBuilder builder)
        {
            builder.OpenComponent<EditForm>(0);
            builder.AddAttribute(1, "Model", createStage);
            builder.AddAttribute(2, "OnValidSubmit", EventCallback.Factory.Create<EditContext>(this, SubmitForm));
            builder.AddAttribute(3, "ChildContent", (RenderFragment<EditContext>)(context => RenderFormContent));
            builder.CloseComponent();
        }

        /// <summary>
        /// Places the error fallback and the FluentValidationValidator inside the EditForm, ahead
        /// of the field grid, so both operate on the form's EditContext.
        /// </summary>
        private void RenderFormContent(RenderTreeBuilder builder)
        {
            builder.OpenComponent<EditContextApiExceptionFallback>(0);
            builder.AddComponentReferenceCapture(1, value => EditContextApiExceptionFallback = (EditContextApiExceptionFallback)value);
            builder.CloseComponent();
            builder.OpenComponent<FluentValidationValidator>(2);
            builder.CloseComponent();
            builder.OpenComponent<MudGrid>(3);
            builder.AddAttribute(4, "Spacing", 1);
            builder.AddAttribute(5, "ChildContent", (RenderFragment)RenderFields);
            builder.CloseComponent();
        }

        /// <summary>
        /// Each RenderItem call gets its own sequence number from 0 to 20 and a width of 6 or 12.
        /// Each field lambda reads createStage's current value and passes a setter that writes it
        /// back. Items 12 and 13 put a switch and a text field in the same MudItem, and give them
        /// region sequences 0 and 1 so the two do not collide.
        /// </summary>
        private void RenderFields(RenderTreeBuilder builder)
        {
            RenderItem(builder, 0, 6, itemBuilder => RenderTextField(itemBuilder, 0, "Stage Name", () => createStage.StageName, createStage.StageName, value => createStage.StageName = value));
            RenderItem(builder, 1, 6, RenderBrokerType);
            RenderItem(builder, 2, 6, RenderDefaultBroker);
            RenderItem(builder, 3, 6, itemBuilder => RenderTextField(itemBuilder, 0, "Broker Group", () => createStage.BrokerGroup, createStage.BrokerGroup, value => createStage.BrokerGroup = value));
            RenderItem(builder, 4, 6, itemBuilder => RenderTextField(itemBuilder, 0, "Initial Balance", () => createStage.InitialBalance, createStage.InitialBalance, value => createStage.InitialBalance = value));
            RenderItem(builder, 5, 6, itemBuilder => RenderTextField(itemBuilder, 0, "leverage", () => createStage.leverage, createStage.leverage, value => createStage.leverage = value));
            RenderItem(builder, 6, 6, RenderDailyDrawdownType);
            RenderItem(builder, 7, 6, itemBuilder => RenderTextField(itemBuilder, 0, "Daily Drawdown", () => createStage.DailyDrawdown, createStage.DailyDrawdown, value => createStage.DailyDrawdown = value));
            RenderItem(builder, 8, 12, itemBuilder => RenderSwitch(itemBuilder, 0, "Trailing Max Drawdown", createStage.TrailingMaxDrawdown, value => createStage.TrailingMaxDrawdown = value));
            RenderItem(builder, 9, 6, itemBuilder => RenderTextField(itemBuilder, 0, "MaxDrawdown", () => createStage.MaxDrawdown, createStage.MaxDrawdown, value => createStage.MaxDrawdown = value));
            RenderItem(builder, 10, 6, itemBuilder => RenderTextField(itemBuilder, 0, "Profit Target", () => createStage.ProfitTarget, createStage.ProfitTarget, value => createStage.ProfitTarget = value));
            RenderItem(builder, 11, 12, itemBuilder => RenderTextField(itemBuilder, 0, "Profit Split", () => createStage.ProfitSplit, createStage.ProfitSplit, value => createStage.ProfitSplit = value));
            RenderItem(builder, 12, 6, itemBuilder =>
            {
                RenderSwitch(itemBuilder, 0, "Is Min Days Calendar", createStage.IsMinDaysCalendar, value => createStage.IsMinDaysCalendar = value);
                RenderTextField(itemBuilder, 1, "Minimum Days", () => createStage.MinDays, createStage.MinDays, value => createStage.MinDays = value);
            });
            RenderItem(builder, 13, 6, itemBuilder =>
            {
                RenderSwitch(itemBuilder, 0, "Is Max Days Calendar", createStage.IsMaxDaysCalendar, value => createStage.IsMaxDaysCalendar = value);
                RenderTextField(itemBuilder, 1, "Max Days", () => createStage.MaxDays, createStage.MaxDays, value => createStage.MaxDays = value);
            });
            RenderItem(builder, 14, 12, itemBuilder => RenderSwitch(itemBuilder, 0, "Kyc Required", createStage.KycRequired, value => createStage.KycRequired = value));
            RenderItem(builder, 15, 12, itemBuilder => RenderSwitch(itemBuilder, 0, "Hedging Allowed", createStage.HedgingAllowed, value => createStage.HedgingAllowed = value));
            RenderItem(builder, 16, 12, itemBuilder => RenderSwitch(itemBuilder, 0, "StopLoss Required", createStage.StopLossRequired, value => createStage.StopLossRequired = value));
            RenderItem(builder, 17, 12, itemBuilder => RenderSwitch(itemBuilder, 0, "Disable On Violation", createStage.DisableOnViolation, value => createStage.DisableOnViolation = value));
            RenderItem(builder, 18, 12, itemBuilder => RenderSwitch(itemBuilder, 0, "Disable On ProfitTarget", createStage.DisableOnProfitTarget, value => createStage.DisableOnProfitTarget = value));
            RenderItem(builder, 19, 12, itemBuilder => RenderSwitch(itemBuilder, 0, "Is Funded", createStage.IsFunded, value => createStage.IsFunded = value));
            RenderItem(builder, 20, 12, RenderSaveButton);
        }

        /// <summary>
        /// Wrapping each item in its own region lets every caller start its inner sequence numbers
        /// at 0 without clashing with sibling items, which keeps Blazor's diffing stable across
        /// re-renders.
        /// </summary>
        private void RenderItem(RenderTreeBuilder builder, int sequence, int md, RenderFragment content)
        {
            builder.OpenRegion(sequence);
            builder.OpenComponent<MudItem>(0);
            builder.AddAttribute(1, "md", md);
            builder.AddAttribute(2, "ChildContent", content);
            builder.CloseComponent();
            builder.CloseRegion();
        }

        /// <summary>
        /// T is inferred from the bound property's type, so numeric fields get a typed
        /// MudTextField. The For expression ties validation messages to that property on the form's
        /// EditContext.
        /// </summary>
        private void RenderTextField<T>(RenderTreeBuilder builder, int sequence, string label, Expression<Func<T>> forExpression, T value, Action<T> setValue)
        {
            builder.OpenRegion(sequence);
            builder.OpenComponent<MudTextField<T>>(0);
            builder.AddAttribute(1, "Variant", Variant.Outlined);
            builder.AddAttribute(2, "Label", label);
            builder.AddAttribute(3, "For", forExpression);
            builder.AddAttribute(4, "Value", value);
            builder.AddAttribute(5, "ValueChanged", EventCallback.Factory.Create<T>(this, setValue));
            builder.CloseComponent();
            builder.CloseRegion();
        }

        /// <summary>
        /// Unlike text fields, switches get no For expression, so any validation message for these
        /// bool properties is not shown beside the switch.
        /// </summary>
        private void RenderSwitch(RenderTreeBuilder builder, int sequence, string label, bool value, Action<bool> setValue)
        {
            builder.OpenRegion(sequence);
            builder.OpenComponent<MudSwitch<bool>>(0);
            builder.AddAttribute(1, "Label", label);
            builder.AddAttribute(2, "Color", Color.Default);
            builder.AddAttribute(3, "Value", value);
            builder.AddAttribute(4, "ValueChanged", EventCallback.Factory.Create<bool>(this, setValue));
            builder.CloseComponent();
            builder.CloseRegion();
        }

        /// <summary>
        /// Lays out a label and a radio group in one row. The group's value is the brokerType
        /// string, and changes go through onTypeValueChanged so the DTO's integer BrokerType stays
        /// in step.
        /// </summary>
        private void RenderBrokerType(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudStack>(0);
            builder.AddAttribute(1, "Row", true);
            builder.AddAttribute(2, "AlignItems", AlignItems.Center);
            builder.AddAttribute(3, "ChildContent", (RenderFragment)(stackBuilder =>
            {
                stackBuilder.OpenComponent<MudText>(0);
                stackBuilder.AddAttribute(1, "ChildContent", (RenderFragment)(textBuilder => textBuilder.AddContent(0, "Broker Type:")));
                stackBuilder.CloseComponent();
                stackBuilder.OpenComponent<MudRadioGroup<string>>(2);
                stackBuilder.AddAttribute(3, "Value", brokerType);
                stackBuilder.AddAttribute(4, "ValueChanged", EventCallback.Factory.Create<string>(this, onTypeValueChanged));
                stackBuilder.AddAttribute(5, "Class", "mx-2");
                stackBuilder.AddAttribute(6, "ChildContent", (RenderFragment)(groupBuilder =>
                {
                    RenderRadio(groupBuilder, 0, "MT4");
                    RenderRadio(groupBuilder, 1, "MT5");
                }));
                stackBuilder.CloseComponent();
            }));
            builder.CloseComponent();
        }

        /// <summary>
        /// Uses the same string as the radio's value and its visible label, which is why
        /// onTypeValueChanged can compare against "MT4" and "MT5" directly.
        /// </summary>
        private void RenderRadio(RenderTreeBuilder builder, int sequence, string value)
        {
            builder.OpenRegion(sequence);
            builder.OpenComponent<MudRadio<string>>(0);
            builder.AddAttribute(1, "Value", value);
            builder.AddAttribute(2, "Color", Color.Primary);
            builder.AddAttribute(3, "ChildContent", (RenderFragment)(radioBuilder => radioBuilder.AddContent(0, value)));
            builder.CloseComponent();
            builder.CloseRegion();
        }

        /// <summary>
        /// ToStringFunc returns "" for a null item or null Text, so an empty selection shows as
        /// blank. Setting MaxItems to null stops the result list being cut to a fixed count.
        /// </summary>
        private void RenderDefaultBroker(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudAutocomplete<DropDownDTO>>(0);
            builder.AddAttribute(1, "Label", "Default Broker");
            builder.AddAttribute(2, "ToStringFunc", new Func<DropDownDTO, string>(e => e == null ? "" : e.Text ?? ""));
            builder.AddAttribute(3, "SearchFunc", new Func<string, CancellationToken, Task<IEnumerable<DropDownDTO>>>(SearchBrokerServer));
            builder.AddAttribute(4, "Variant", Variant.Outlined);
            builder.AddAttribute(5, "MaxItems", (int?)null);
            builder.AddAttribute(6, "Value", defaultBrokerServer);
            builder.AddAttribute(7, "ValueChanged", EventCallback.Factory.Create<DropDownDTO>(this, value => defaultBrokerServer = value));
            builder.CloseComponent();
        }

        /// <summary>
        /// The options are listed in display order, not value order: the third entry carries value
        /// 3 and the fourth carries value 2. The integer chosen is stored directly in
        /// DailyDrawdownType, and the default 0 selects " None".
        /// </summary>
        private void RenderDailyDrawdownType(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudSelect<int>>(0);
            builder.AddAttribute(1, "Label", "Daily Drawdown Type");
            builder.AddAttribute(2, "Variant", Variant.Outlined);
            builder.AddAttribute(3, "AnchorOrigin", Origin.BottomCenter);
            builder.AddAttribute(4, "Value", createStage.DailyDrawdownType);
            builder.AddAttribute(5, "ValueChanged", EventCallback.Factory.Create<int>(this, value => createStage.DailyDrawdownType = value));
            builder.AddAttribute(6, "ChildContent", (RenderFragment)(selectBuilder =>
            {
                RenderSelectItem(selectBuilder, 0, 0, " None");
                RenderSelectItem(selectBuilder, 1, 1, "Balance - Initial Balance %");
                RenderSelectItem(selectBuilder, 2, 3, "GT of Equity/Balance %");
                RenderSelectItem(selectBuilder, 3, 2, "GT of Equity/Balance - Initial Balance %");
                RenderSelectItem(selectBuilder, 4, 4, "Trailing Equity");
            }));
            builder.CloseComponent();
        }

        /// <summary>
        /// Each option's visible text is kept apart from its integer value, which is what allows
        /// the non-sequential ordering above.
        /// </summary>
        private void RenderSelectItem(RenderTreeBuilder builder, int sequence, int value, string text)
        {
            builder.OpenRegion(sequence);
            builder.OpenComponent<MudSelectItem<int>>(0);
            builder.AddAttribute(1, "Value", value);
            builder.AddAttribute(2, "ChildContent", (RenderFragment)(itemBuilder => itemBuilder.AddContent(0, text)));
            builder.CloseComponent();
            builder.CloseRegion();
        }

        /// <summary>
        /// As a submit button inside the EditForm, a click triggers validation first, and
        /// SubmitForm runs only if the model is valid.
        /// </summary>
        private void RenderSaveButton(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudButton>(0);
            builder.AddAttribute(1, "Variant", Variant.Filled);
            builder.AddAttribute(2, "Color", Color.Primary);
            builder.AddAttribute(3, "FullWidth", true);
            builder.AddAttribute(4, "ButtonType", ButtonType.Submit);
            builder.AddAttribute(5, "Class", "my-2");
            builder.AddAttribute(6, "ChildContent", (RenderFragment)(buttonBuilder => buttonBuilder.AddContent(0, "Save")));
            builder.CloseComponent();
        }

        /// <summary>
        /// Created up front so every render method can read its properties on the first render.
        /// This one instance is edited in place by all the bindings and is what gets sent.
        /// </summary>
        private CreateOrEditPlanStageDto createStage { get; set; } = new();
    }
}
