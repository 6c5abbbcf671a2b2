/*
 * Renders an admin page for creating a trade account, building the whole form in code rather than
 * markup. Lookup dialogs for the account holder, broker server, plan and plan stage each copy an
 * id into the shared CreateTradeAccountCommand and a display name into a read-only field. A radio
 * group picks between a new and an existing account: a new account gets an optional initial
 * balance, an existing one an account number. On a valid submit the command goes to the
 * trade-accounts client, and the page either navigates back to the account list or shows field
 * errors and other errors. The plan must be chosen before the plan stage, because stages are
 * fetched for the chosen plan.
 */
using System.Linq.Expressions;
using FenvoRa.AppResources;
using FenvoRa.LordeLin.Contracts.Consumers;
using FenvoRa.LordeLin.Contracts.Services;
using FenvoRa.LordeLin.Features.Identity.Users.Queries.GetUsers;
using FenvoRa.LordeLin.Features.Normevex.TradeAccounts.Commands.CreateTradeAccount;
using FenvoRa.LordeLin.Helpers;
using FenvoRa.LordeLin.Models;
using FenvoRa.LordeLin.Pages.Admin.BrokerServers;
using FenvoRa.LordeLin.Pages.Identity.Users;
using FenvoRa.LordeLin.Pages.Plans;
using FenvoRa.LordeLin.Providers;
using FenvoRa.Application.Shared;
using FenvoRa.Application.Shared.Plans;
using Blazored.FluentValidation;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using FenvoRa.Application.Shared.PlanStages;
using FenvoRa.Application.Shared.TradeAccounts;

namespace FenvoRa.LordeLin.Pages.Admin.TradeAccounts;

[Route("/admin/AddTradeAccount")]
public class AddTradeAccount : ComponentBase
{
    [Inject]
    private SnackbarApiExceptionProvider SnackbarApiExceptionProvider { get; set; } = null!;

    [Inject]
    private NavigationManager NavigationManager { get; set; } = null!;

    [Inject]
    private ISnackbar Snackbar { get; set; } = null!;

    [Inject]
    private ITradeAccountsClient TradeAccountsClient { get; set; } = null!;
    
    [Inject]
    IPlanStageClient _planStageClient { get; set; }
    
    [Inject]
    private IBreadcrumbService BreadcrumbService { get; set; } = null!;

    [Inject]
    private IDialogService DialogService { get; set; } = null!;

    /// <summary>
    /// Assigned by the reference capture in BuildFormContent when the form renders; SubmitForm can
    /// only run from a rendered form, so it is set by the time it is used.
    /// </summary>
    private EditContextApiExceptionFallback EditContextApiExceptionFallback { get; set; } = null!;

    /// <summary>
    /// These start as empty instances and are passed to each lookup dialog as its current
    /// selection, then replaced by the dialog's result.
    /// </summary>
    private UserItem UserItem { get; set; } = new();
    private BrokerServerItem BrokerServerItem { get; set; } = new();
    private PlanDto PlanDto { get; set; } = new();
    private CreateTradeAccountCommand CreateTradeAccountCommand { get; set; } = new ();

    /// <summary>
    /// Drives which fields BuildFields shows and is kept equal to the command's CreateNew flag.
    /// </summary>
    private bool IsNew { get; set; } = true;
    private List<CreateOrEditPlanStageDto> PlanStages { get; set; } = new();

    /// <summary>
    /// Updates the command and the page flag together so the submitted CreateNew value matches what
    /// the form shows, then re-renders so the initial-balance or account-number fields swap in.
    /// </summary>
    private async void ChangeIsNew(bool value)
    {
        CreateTradeAccountCommand.CreateNew = value;
        IsNew = value;
        await InvokeAsync(StateHasChanged);
    }

    /// <summary>
    /// Bound to the custom-balance switch; SubmitForm reads it to decide whether the typed balance
    /// is sent.
    /// </summary>
    private bool setInitialBalance = false;
    
    protected override void OnInitialized()
    {
        BreadcrumbService.SetBreadcrumbItems(new List<BreadcrumbItem>
        {
            new(Resource.Home, "/"),
            new("Trade Accounts", "admin/accounts"),
            new("Add TradeAccount", "#", disabled: true),
        });
        
        // Copies the default true into the command so a submit without touching the radio group
        // still creates a new account.
        CreateTradeAccountCommand.CreateNew = IsNew;
    }

    /// <summary>
    /// Display text for the account-holder row; ShowUsersLookup sets it from the chosen user.
    /// </summary>
    public string UserName
    {
        get;
        set;
    }

    public Guid planID
    {
        get;
        set;
    }

    /// <summary>
    /// Opens the user picker with the current user preselected and copies the chosen user's id and
    /// name into the command and the form.
    /// </summary>
    private async Task ShowUsersLookup()
    {
        var parameters = new DialogParameters();
        parameters.Add(nameof(UsersLookupDialog.SelectedUser), UserItem);

        var options = new DialogOptions
        {
            CloseButton = true,
            MaxWidth = MaxWidth.ExtraExtraLarge
        };

        var dialog = await DialogService.ShowAsync<UsersLookupDialog>("Assign Users", parameters, options);
        var result = await dialog.Result;

        // A cancelled dialog leaves the earlier selection in place.
        if (!result.Canceled)
        {
            UserItem = (UserItem)result.Data;
            // If the id is not a valid Guid, userId stays Guid.Empty and that is what the command
            // carries.
            Guid.TryParse(UserItem.Id, out Guid userId);
            CreateTradeAccountCommand.UserId = userId;
            UserName = UserItem.FullName;
        }
    }

    /// <summary>
    /// Same pattern as the user lookup, for the plan: the chosen plan's id goes into the command
    /// and its name into PlanName.
    /// </summary>
    private async Task ShowPlansLookup()
    {
        var parameters = new DialogParameters();
        parameters.Add(nameof(PlansLookupDialog.SelectedPlan), PlanDto);

        var options = new DialogOptions
        {
            CloseButton = true,
            MaxWidth = MaxWidth.ExtraExtraLarge
        };

        var dialog = await DialogService.ShowAsync<PlansLookupDialog>("Assign Plan", parameters, options);
        var result = await dialog.Result;

        if (!result.Canceled)
        {
            PlanDto = (PlanDto)result.Data;
            // Setting PlanId here is what unlocks ShowPlanStageLookup, which checks it against
            // Guid.Empty.
            CreateTradeAccountCommand.PlanId = PlanDto.Id;
            planID = PlanDto.Id;
            PlanName = PlanDto.PlanName;
        }
    }
    
    /// <summary>
    /// Display text for the plan row.
    /// </summary>
    public string PlanName { get; set; }
    
    /// <summary>
    /// Starts as an empty DTO so the stage row can read StageName before any stage is picked.
    /// </summary>
    CreateOrEditPlanStageDto selectedPlanStage { get; set; } = new CreateOrEditPlanStageDto();
    
    /// <summary>
    /// Loads the stages of the chosen plan, lets the user pick one and stores its id in the
    /// command.
    /// </summary>
    private async Task ShowPlanStageLookup(MouseEventArgs arg)
    {
        // Guid.Empty means no plan has been picked yet, since only ShowPlansLookup sets PlanId.
        if(CreateTradeAccountCommand.PlanId == Guid.Empty)
        {
            Snackbar.Add("Please select a plan first", Severity.Error);
            return;
        }
        
        // PlanDto.Id and the command's PlanId are assigned together in ShowPlansLookup, so this
        // queries the same plan the check above tested.
        var data = await _planStageClient.GetPlanStages(PlanDto.Id.ToString());
        // A failed request and a plan with zero stages both end here with the same message, and no
        // dialog opens.
        if (!data.IsSuccessStatusCode || data.Payload.Count == 0)
        {
            Snackbar.Add("There are no plan stages for the selected plan", Severity.Error);
            return;
        }
        
        // The fetched list replaces any earlier one, so picking another plan and reopening shows
        // only that plan's stages.
        PlanStages = data.Payload;
        
        var parameters = new DialogParameters();
        parameters.Add(nameof(PlanStageSelectDialog.PlanStages), PlanStages);
        
        var dialog = await DialogService.ShowAsync<PlanStageSelectDialog>("Plan Stage Dialog", parameters);
        var result = await dialog.Result;
        if (!result.Canceled)
        {
            // The stage's StageName becomes the text of the plan-stage row on the next render.
            selectedPlanStage = (CreateOrEditPlanStageDto)result.Data;
            CreateTradeAccountCommand.PlanStageId = selectedPlanStage.Id;
        }
    }
    
    /// <summary>
    /// Same pattern again for the broker server: its id goes into BrokerId and its title into
    /// BrokerServerName.
    /// </summary>
    private async Task ShowBrokerServersLookup()
    {
        var parameters = new DialogParameters();
        parameters.Add(nameof(BrokerServersLookupDialog.SelectedBrokerServer), BrokerServerItem);

        var options = new DialogOptions
        {
            CloseButton = true,
            MaxWidth = MaxWidth.ExtraExtraLarge
        };

        var dialog = await DialogService.ShowAsync<BrokerServersLookupDialog>("Assign BrokerServers", parameters, options);
        var result = await dialog.Result;

        if (!result.Canceled)
        {
            BrokerServerItem = (BrokerServerItem)result.Data;
            CreateTradeAccountCommand.BrokerId = BrokerServerItem.Id;
            BrokerServerName = BrokerServerItem.Title;
        }
    }

    /// <summary>
    /// Display text for the broker-server row.
    /// </summary>
    public string BrokerServerName { get; set; }

    /// <summary>
    /// Runs only through the EditForm's OnValidSubmit, so validation of the command has already
    /// passed.
    /// </summary>
    private async Task SubmitForm()
    {

        // A balance typed while the switch was on stays in the command after the switch is turned
        // off; e.g. typing 5000 and then switching off still sends 0.
        if(!setInitialBalance)
        {
            CreateTradeAccountCommand.InitialBalance = 0;
        }

        var response =
            await TradeAccountsClient.CreateTradeAccount(CreateTradeAccountCommand);
        // On success the server's message is shown and the page leaves; on failure the same error
        // response is given both to the form, for field-level messages, and to the snackbar
        // provider, for the rest.
        if (response.IsSuccessStatusCode)
        {
            Snackbar.Add(response.Payload.SuccessMessage, Severity.Success);
            NavigationManager.NavigateTo($"admin/accounts");
        }
        else
        {
            //form validation errors
            EditContextApiExceptionFallback.PopulateFormErrors(response.ApiErrorResponse);
            //other errors
            SnackbarApiExceptionProvider.ShowErrors(response.ApiErrorResponse);
        }
    }

    /// <summary>
    /// Every sequence number is a fixed literal so the renderer can match frames between renders;
    /// the form's fields are built by the helper methods below.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudText>(0);
        builder.AddComponentParameter(1, "Typo", Typo.h5);
        builder.AddComponentParameter(2, "Color", Color.Primary);
        builder.AddAttribute(3, "ChildContent", (RenderFragment)(title => title.AddContent(0, "Add Trade Account")));
        builder.CloseComponent();

        builder.OpenComponent<EditForm>(4);
        builder.AddComponentParameter(5, "Model", CreateTradeAccountCommand);
        builder.AddComponentParameter(6, "OnValidSubmit", EventCallback.Factory.Create<EditContext>(this, SubmitForm));
        // The EditContext argument is ignored and BuildFormContent is returned as the
        // RenderFragment for the form body.
        builder.AddAttribute(7, "ChildContent", (RenderFragment<EditContext>)(context => BuildFormContent));
        builder.CloseComponent();
    }

    private void BuildFormContent(RenderTreeBuilder builder)
    {
        builder.OpenComponent<EditContextApiExceptionFallback>(0);
        // Captures the fallback component instance so SubmitForm can push server validation errors
        // into the form's EditContext.
        builder.AddComponentReferenceCapture(1, value => EditContextApiExceptionFallback = (EditContextApiExceptionFallback)value);
        builder.CloseComponent();

        // The validator attaches to the EditForm's cascaded EditContext and validates the command,
        // which is what gates OnValidSubmit.
        builder.OpenComponent<FluentValidationValidator>(2);
        builder.CloseComponent();

        builder.OpenComponent<MudCard>(3);
        builder.AddAttribute(4, "ChildContent", (RenderFragment)BuildCardContent);
        builder.CloseComponent();
    }

    /// <summary>
    /// Lays out the card: fields, submit button, divider, then an always-open validation summary.
    /// </summary>
    private void BuildCardContent(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudCardContent>(0);
        builder.AddAttribute(1, "ChildContent", (RenderFragment)BuildFields);
        builder.CloseComponent();

        builder.OpenComponent<MudCardActions>(2);
        builder.AddComponentParameter(3, "Class", "pb-4 pl-4");
        // A Submit-type button submits the enclosing EditForm, which validates the command before
        // calling SubmitForm.
        builder.AddAttribute(4, "ChildContent", (RenderFragment)(actions =>
        {
            actions.OpenComponent<MudButton>(0);
            actions.AddComponentParameter(1, "ButtonType", ButtonType.Submit);
            actions.AddComponentParameter(2, "Variant", Variant.Filled);
            actions.AddComponentParameter(3, "Color", Color.Primary);
            actions.AddComponentParameter(4, "Class", "ml-auto");
            actions.AddComponentParameter(5, "FullWidth", true);
            actions.AddAttribute(6, "ChildContent", (RenderFragment)(button => button.AddContent(0, Resource.Add)));
            actions.CloseComponent();
        }));
        builder.CloseComponent();

        builder.OpenComponent<MudDivider>(5);
        builder.CloseComponent();

        builder.OpenComponent<MudExpansionPanels>(6);
        builder.AddAttribute(7, "ChildContent", (RenderFragment)(panels =>
        {
            // Expanded plus Disabled keeps the summary panel open without letting the user
            // collapse it.
            panels.OpenComponent<MudExpansionPanel>(0);
            panels.AddComponentParameter(1, "Text", Resource.Validation_Summary);
            panels.AddComponentParameter(2, "Expanded", true);
            panels.AddComponentParameter(3, "Disabled", true);
            panels.AddComponentParameter(4, "HideIcon", true);
            panels.AddAttribute(5, "ChildContent", (RenderFragment)(panel =>
            {
                panel.OpenComponent<MudText>(0);
                panel.AddComponentParameter(1, "Color", Color.Error);
                panel.AddAttribute(2, "ChildContent", (RenderFragment)(text =>
                {
                    text.OpenComponent<ValidationSummary>(0);
                    text.CloseComponent();
                }));
                panel.CloseComponent();
            }));
            panels.CloseComponent();
        }));
        builder.CloseComponent();
    }

    /// <summary>
    /// Each helper opens its own region, so the helpers' inner sequence numbers restart at 0
    /// without clashing with the numbers used here.
    /// </summary>
    private void BuildFields(RenderTreeBuilder builder)
    {
        BuildLookupRow(builder, 0, "Account Holder", UserName,
            EventCallback.Factory.Create<MouseEventArgs>(this, ShowUsersLookup));

        // The hidden fields keep the ids chosen in the dialogs bound into the form, next to the
        // visible name rows.
        BuildHiddenField(builder, 1, CreateTradeAccountCommand.BrokerId, value => CreateTradeAccountCommand.BrokerId = value);
        BuildLookupRow(builder, 2, "Broker Server Name", BrokerServerName,
            EventCallback.Factory.Create<MouseEventArgs>(this, ShowBrokerServersLookup));

        BuildHiddenField(builder, 3, CreateTradeAccountCommand.PlanId, value => CreateTradeAccountCommand.PlanId = value);
        BuildLookupRow(builder, 4, "Plan Selection", PlanName,
            EventCallback.Factory.Create<MouseEventArgs>(this, ShowPlansLookup));

        BuildHiddenField(builder, 5, CreateTradeAccountCommand.PlanStageId, value => CreateTradeAccountCommand.PlanStageId = value);
        // Reads StageName from selectedPlanStage, which starts empty and is replaced after the
        // stage dialog.
        BuildLookupRow(builder, 6, "Plan Stage Selection", selectedPlanStage.StageName,
            EventCallback.Factory.Create<MouseEventArgs>(this, ShowPlanStageLookup));

        BuildBoundTextField(builder, 7, "Title", () => CreateTradeAccountCommand.Title,
            CreateTradeAccountCommand.Title, value => CreateTradeAccountCommand.Title = value);

        // The radio group shows IsNew and routes every change through ChangeIsNew so the command
        // flag follows.
        builder.OpenComponent<MudRadioGroup<bool>>(8);
        builder.AddComponentParameter(11, "Value", IsNew);
        builder.AddComponentParameter(12, "ValueChanged", EventCallback.Factory.Create<bool>(this, newValue => ChangeIsNew(newValue)));
        builder.AddAttribute(13, "ChildContent", (RenderFragment)(options =>
        {
            options.OpenComponent<MudRadio<bool>>(0);
            options.AddComponentParameter(1, "Value", true);
            options.AddAttribute(2, "ChildContent", (RenderFragment)(radio => radio.AddMarkupContent(0, "<span>New Account</span>")));
            options.CloseComponent();

            options.OpenComponent<MudRadio<bool>>(3);
            options.AddComponentParameter(4, "Value", false);
            options.AddAttribute(5, "ChildContent", (RenderFragment)(radio => radio.AddMarkupContent(0, "<span>Existing Account</span>")));
            options.CloseComponent();
        }));
        builder.CloseComponent();

        // New accounts get the balance switch, and the balance field only while it is on; existing
        // accounts get the account-number field instead.
        if (IsNew)
        {
            builder.OpenComponent<MudSwitch<bool>>(14);
            builder.AddComponentParameter(15, "Color", Color.Primary);
            builder.AddComponentParameter(16, "Label", "Set Custom Initial Balance");
            builder.AddComponentParameter(17, "Value", setInitialBalance);
            // The EventCallback re-renders the component after setting the flag, which adds or
            // removes the balance field below.
            builder.AddComponentParameter(18, "ValueChanged", EventCallback.Factory.Create<bool>(this, value => setInitialBalance = value));
            builder.CloseComponent();

            if (setInitialBalance)
            {
                BuildBoundTextField(builder, 19, "Initial Balance", () => CreateTradeAccountCommand.InitialBalance,
                    CreateTradeAccountCommand.InitialBalance, value => CreateTradeAccountCommand.InitialBalance = value);
            }
        }
        else
        {
            BuildBoundTextField(builder, 20, "Account Number", () => CreateTradeAccountCommand.Number,
                CreateTradeAccountCommand.Number, value => CreateTradeAccountCommand.Number = value);
        }
    }

    /// <summary>
    /// Builds one grid row: an 11-column read-only field showing the selected name and a 1-column
    /// button that opens the matching lookup dialog.
    /// </summary>
    private static void BuildLookupRow(RenderTreeBuilder builder, int sequence, string label, string value, EventCallback<MouseEventArgs> onClick)
    {
        builder.OpenRegion(sequence);
        builder.OpenComponent<MudGrid>(0);
        builder.AddAttribute(1, "ChildContent", (RenderFragment)(grid =>
        {
            grid.OpenComponent<MudItem>(0);
            grid.AddComponentParameter(1, "xs", 11);
            grid.AddAttribute(2, "ChildContent", (RenderFragment)(item =>
            {
                item.OpenComponent<MudTextField<string>>(0);
                item.AddComponentParameter(1, "Label", label);
                item.AddComponentParameter(2, "Variant", Variant.Outlined);
                item.AddComponentParameter(3, "ReadOnly", true);
                // A null value, before anything is picked, shows an empty field.
                item.AddComponentParameter(4, "Value", value);
                item.CloseComponent();
            }));
            grid.CloseComponent();

            grid.OpenComponent<MudItem>(3);
            grid.AddComponentParameter(4, "xs", 1);
            grid.AddAttribute(5, "ChildContent", (RenderFragment)(item =>
            {
                item.OpenComponent<MudIconButton>(0);
                item.AddComponentParameter(1, "OnClick", onClick);
                item.AddComponentParameter(2, "Color", Color.Secondary);
                item.AddComponentParameter(3, "Icon", Icons.Material.Filled.Add);
                item.CloseComponent();
            }));
            grid.CloseComponent();
        }));
        builder.CloseComponent();
        builder.CloseRegion();
    }

    /// <summary>
    /// Wraps a Guid in a MudHidden component whose ValueChanged writes back through setValue into
    /// the command.
    /// </summary>
    private void BuildHiddenField(RenderTreeBuilder builder, int sequence, Guid value, Action<Guid> setValue)
    {
        builder.OpenRegion(sequence);
        builder.OpenComponent<MudHidden>(0);
        builder.AddComponentParameter(1, "Value", value);
        builder.AddComponentParameter(2, "ValueChanged", EventCallback.Factory.Create(this, setValue));
        builder.CloseComponent();
        builder.CloseRegion();
    }

    /// <summary>
    /// Builds an outlined text field bound to one command property; the For expression links the
    /// field to that property so validation messages for it appear under the field.
    /// </summary>
    private void BuildBoundTextField<T>(RenderTreeBuilder builder, int sequence, string label, Expression<Func<T>> valueExpression, T value, Action<T> setValue)
    {
        builder.OpenRegion(sequence);
        builder.OpenComponent<MudTextField<T>>(0);
        builder.AddComponentParameter(1, "Label", label);
        builder.AddComponentParameter(2, "Variant", Variant.Outlined);
        builder.AddComponentParameter(3, "For", valueExpression);
        builder.AddComponentParameter(4, "Value", value);
        // setValue writes the edited value straight into the command, which is the form's model.
        builder.AddComponentParameter(5, "ValueChanged", EventCallback.Factory.Create(this, setValue));
        builder.CloseComponent();
        builder.CloseRegion();
    }
}
