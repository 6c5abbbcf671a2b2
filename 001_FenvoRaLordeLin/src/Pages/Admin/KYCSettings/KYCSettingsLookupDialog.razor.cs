using System.Collections.Generic;
using System.Threading.Tasks;
using FenvoRa.AppResources;
using FenvoRa.Application.Shared.Common;
using FenvoRa.LordeLin;
using FenvoRa.LordeLin.Contracts.Consumers;
using FenvoRa.LordeLin.Extensions;
using FenvoRa.LordeLin.Models;
using FenvoRa.LordeLin.Providers;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using FenvoRa.Application.Shared.KYCSetting;
using MudBlazor;

namespace FenvoRa.LordeLin.Pages.Admin.KYCSettings;

public class KYCSettingsLookupDialog : ComponentBase
{
    private const string GroupsIcon = "<rect fill=\"none\" height=\"24\" width=\"24\"/><g><path d=\"M12,12.75c1.63,0,3.07,0.39,4.24,0.9c1.08,0.48,1.76,1.56,1.76,2.73L18,18H6l0-1.61c0-1.18,0.68-2.26,1.76-2.73 C8.93,13.14,10.37,12.75,12,12.75z M4,13c1.1,0,2-0.9,2-2c0-1.1-0.9-2-2-2s-2,0.9-2,2C2,12.1,2.9,13,4,13z M5.13,14.1 C4.76,14.04,4.39,14,4,14c-0.99,0-1.93,0.21-2.78,0.58C0.48,14.9,0,15.62,0,16.43V18l4.5,0v-1.61C4.5,15.56,4.73,14.78,5.13,14.1z M20,13c1.1,0,2-0.9,2-2c0-1.1-0.9-2-2-2s-2,0.9-2,2C18,12.1,18.9,13,20,13z M24,16.43c0-0.81-0.48-1.53-1.22-1.85 C21.93,14.21,20.99,14,20,14c-0.39,0-0.76,0.04-1.13,0.1c0.4,0.68,0.63,1.46,0.63,2.29V18l4.5,0V16.43z M12,6c1.66,0,3,1.34,3,3 c0,1.66-1.34,3-3,3s-3-1.34-3-3C9,7.34,10.34,6,12,6z\"/></g>";

    private const string SearchIcon = "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M15.5 14h-.79l-.28-.27C15.41 12.59 16 11.11 16 9.5 16 5.91 13.09 3 9.5 3S3 5.91 3 9.5 5.91 16 9.5 16c1.61 0 3.09-.59 4.23-1.57l.27.28v.79l5 4.99L20.49 19l-4.99-5zm-6 0C7.01 14 5 11.99 5 9.5S7.01 5 9.5 5 14 7.01 14 9.5 11.99 14 9.5 14z\"/>";

    private GetAllRecordInput input { get; } = new GetAllRecordInput();
    private PagedList<KycSettingDto> GetKYCSettingsResponse { get; set; } = new();
    [Parameter] public KycSettingDto SelectedKYCSetting { get; set; }
    [Inject] private SnackbarApiExceptionProvider SnackbarApiExceptionProvider { get; set; }
    [Inject] private IKYCSettingsClient KYCSettingsClient { get; set; }
    [CascadingParameter] private MudDialogInstance MudDialog { get; set; }
    private string SearchString { get; set; }
    private MudTable<KycSettingDto> Table { get; set; }

    private void KYCSettingRowClickEvent(TableRowClickEventArgs<KycSettingDto> tableRowClickEventArgs)
    {
        MudDialog.Close(DialogResult.Ok(tableRowClickEventArgs.Item));
    }

    private async Task<TableData<KycSettingDto>> ServerReload(TableState state, CancellationToken cancellationToken)
    {
        input.SearchText = SearchString;
        input.PageNumber = state.Page + 1;
        input.RowsPerPage = state.PageSize;
        input.SortBy = state.SortDirection == SortDirection.None
            ? string.Empty
            : $"{state.SortLabel} {state.SortDirection}";

        ApiResponseWrapper<PagedList<KycSettingDto>> kycSettingsResponse =
            await KYCSettingsClient.GetKYCSettings(input);
        if (kycSettingsResponse.IsSuccessStatusCode)
            GetKYCSettingsResponse = kycSettingsResponse.Payload;
        else
        {
            SnackbarApiExceptionProvider.ShowErrors(kycSettingsResponse.ApiErrorResponse);
            if (kycSettingsResponse.ApiErrorResponse?.Status == 401) MudDialog.Cancel();

            return new TableData<KycSettingDto>();
        }

        return new TableData<KycSettingDto>
        {
            TotalItems = GetKYCSettingsResponse?.TotalRows ?? 0,
            Items = GetKYCSettingsResponse?.Items ?? new List<KycSettingDto>()
        };
    }

    private void FilterKYCSettings(string searchString)
    {
        if (GetKYCSettingsResponse == null) return;
        SearchString = searchString;
        Table.ReloadServerData();
    }

    private void Cancel() => MudDialog.Cancel();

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
                textBuilder.AddComponentParameter(6, "Icon", GroupsIcon);
                textBuilder.AddComponentParameter(7, "Class", "mr-3 mb-n1");
                textBuilder.CloseComponent();
                textBuilder.AddMarkupContent(8, "\n            KYC Setting\n        ");
            }));
            titleBuilder.CloseComponent();
        }));
        builder.AddAttribute(9, "DialogContent", (RenderFragment)(contentBuilder =>
        {
            contentBuilder.OpenComponent<MudContainer>(10);
            contentBuilder.AddAttribute(11, "ChildContent", (RenderFragment)(containerBuilder =>
            {
                containerBuilder.OpenComponent<MudTable<KycSettingDto>>(12);
                containerBuilder.AddComponentParameter(13, "ServerData",
                    new System.Func<TableState, CancellationToken, Task<TableData<KycSettingDto>>>(ServerReload));
                containerBuilder.AddComponentParameter(14, "Striped", true);
                containerBuilder.AddComponentParameter(15, "Dense", true);
                containerBuilder.AddComponentParameter(16, "Hover", true);
                containerBuilder.AddComponentParameter(17, "FixedHeader", true);
                containerBuilder.AddComponentParameter(18, "FixedFooter", true);
                containerBuilder.AddComponentParameter(19, "RowClass", "cursor-pointer");
                containerBuilder.AddComponentParameter(20, "OnRowClick",
                    EventCallback.Factory.Create<TableRowClickEventArgs<KycSettingDto>>(this, KYCSettingRowClickEvent));
                containerBuilder.AddAttribute(21, "ToolBarContent", (RenderFragment)(toolBarBuilder =>
                {
                    toolBarBuilder.OpenComponent<MudTextField<string>>(22);
                    toolBarBuilder.AddComponentParameter(23, "Immediate", true);
                    toolBarBuilder.AddComponentParameter(24, "ValueChanged",
                        EventCallback.Factory.Create<string>(this, FilterKYCSettings));
                    toolBarBuilder.AddComponentParameter(25, "Placeholder", Resource.Search);
                    toolBarBuilder.AddComponentParameter(26, "Adornment", Adornment.Start);
                    toolBarBuilder.AddComponentParameter(27, "AdornmentIcon", SearchIcon);
                    toolBarBuilder.AddComponentParameter(28, "IconSize", Size.Small);
                    toolBarBuilder.CloseComponent();
                }));
                containerBuilder.AddAttribute(29, "HeaderContent", (RenderFragment)(headerBuilder =>
                {
                    headerBuilder.OpenComponent<MudTh>(30);
                    headerBuilder.AddAttribute(31, "ChildContent", (RenderFragment)(thBuilder =>
                    {
                        thBuilder.OpenComponent<MudTableSortLabel<KycSettingDto>>(32);
                        thBuilder.AddComponentParameter(33, "SortLabel", "Name");
                        thBuilder.AddComponentParameter(34, "InitialDirection", SortDirection.Ascending);
                        thBuilder.AddAttribute(35, "ChildContent", (RenderFragment)(labelBuilder =>
                        {
                            labelBuilder.AddContent(36, Resource.Title);
                        }));
                        thBuilder.CloseComponent();
                    }));
                    headerBuilder.CloseComponent();
                    headerBuilder.AddMarkupContent(37, "\n                        ");
                    headerBuilder.OpenComponent<MudTh>(38);
                    headerBuilder.AddAttribute(39, "ChildContent", (RenderFragment)(thBuilder =>
                    {
                        thBuilder.OpenComponent<MudTableSortLabel<KycSettingDto>>(40);
                        thBuilder.AddComponentParameter(41, "SortLabel", "Type");
                        thBuilder.AddAttribute(42, "ChildContent", (RenderFragment)(labelBuilder =>
                        {
                            labelBuilder.AddContent(43, "Type");
                        }));
                        thBuilder.CloseComponent();
                    }));
                    headerBuilder.CloseComponent();
                    headerBuilder.AddMarkupContent(44, "\n                        ");
                    headerBuilder.OpenComponent<MudTh>(45);
                    headerBuilder.AddAttribute(46, "ChildContent", (RenderFragment)(thBuilder =>
                    {
                        thBuilder.OpenComponent<MudTableSortLabel<KycSettingDto>>(47);
                        thBuilder.AddComponentParameter(48, "SortLabel", "IsRequiredSelfie");
                        thBuilder.AddAttribute(49, "ChildContent", (RenderFragment)(labelBuilder =>
                        {
                            labelBuilder.AddContent(50, "Selfie");
                        }));
                        thBuilder.CloseComponent();
                    }));
                    headerBuilder.CloseComponent();
                    headerBuilder.AddMarkupContent(51, "\n                        ");
                    headerBuilder.OpenComponent<MudTh>(52);
                    headerBuilder.AddAttribute(53, "ChildContent", (RenderFragment)(thBuilder =>
                    {
                        thBuilder.OpenComponent<MudTableSortLabel<KycSettingDto>>(54);
                        thBuilder.AddComponentParameter(55, "SortLabel", "IsRequiredFrontImage");
                        thBuilder.AddAttribute(56, "ChildContent", (RenderFragment)(labelBuilder =>
                        {
                            labelBuilder.AddContent(57, "Front Image");
                        }));
                        thBuilder.CloseComponent();
                    }));
                    headerBuilder.CloseComponent();
                    headerBuilder.AddMarkupContent(58, "\n                        ");
                    headerBuilder.OpenComponent<MudTh>(59);
                    headerBuilder.AddAttribute(60, "ChildContent", (RenderFragment)(thBuilder =>
                    {
                        thBuilder.OpenComponent<MudTableSortLabel<KycSettingDto>>(61);
                        thBuilder.AddComponentParameter(62, "SortLabel", "IsRequiredBackImage");
                        thBuilder.AddAttribute(63, "ChildContent", (RenderFragment)(labelBuilder =>
                        {
                            labelBuilder.AddContent(64, "Back Image");
                        }));
                        thBuilder.CloseComponent();
                    }));
                    headerBuilder.CloseComponent();
                }));
                containerBuilder.AddAttribute(65, "RowTemplate", (RenderFragment<KycSettingDto>)(context => rowBuilder =>
                {
                    rowBuilder.OpenComponent<MudTd>(66);
                    rowBuilder.AddComponentParameter(67, "DataLabel", "Title");
                    rowBuilder.AddAttribute(68, "ChildContent", (RenderFragment)(tdBuilder =>
                    {
                        tdBuilder.AddContent(69, context.Name);
                    }));
                    rowBuilder.CloseComponent();
                    rowBuilder.AddMarkupContent(70, "\n                    ");
                    rowBuilder.OpenComponent<MudTd>(71);
                    rowBuilder.AddComponentParameter(72, "DataLabel", "Type");
                    rowBuilder.AddAttribute(73, "ChildContent", (RenderFragment)(tdBuilder =>
                    {
                        tdBuilder.AddContent(74, context.Type);
                    }));
                    rowBuilder.CloseComponent();
                    rowBuilder.AddMarkupContent(75, "\n                    ");
                    rowBuilder.OpenComponent<MudTd>(76);
                    rowBuilder.AddComponentParameter(77, "DataLabel", "Selfie");
                    rowBuilder.AddAttribute(78, "ChildContent", (RenderFragment)(tdBuilder =>
                    {
                        tdBuilder.AddContent(79, context.IsRequiredSelfie);
                    }));
                    rowBuilder.CloseComponent();
                    rowBuilder.AddMarkupContent(80, "\n                    ");
                    rowBuilder.OpenComponent<MudTd>(81);
                    rowBuilder.AddComponentParameter(82, "DataLabel", "Front Image");
                    rowBuilder.AddAttribute(83, "ChildContent", (RenderFragment)(tdBuilder =>
                    {
                        tdBuilder.AddContent(84, context.IsRequiredFrontImage);
                    }));
                    rowBuilder.CloseComponent();
                    rowBuilder.AddMarkupContent(85, "\n                    ");
                    rowBuilder.OpenComponent<MudTd>(86);
                    rowBuilder.AddComponentParameter(87, "DataLabel", "Back Image");
                    rowBuilder.AddAttribute(88, "ChildContent", (RenderFragment)(tdBuilder =>
                    {
                        tdBuilder.AddContent(89, context.IsRequiredBackImage);
                    }));
                    rowBuilder.CloseComponent();
                }));
                containerBuilder.AddAttribute(90, "PagerContent", (RenderFragment)(pagerBuilder =>
                {
                    pagerBuilder.OpenComponent<MudTablePager>(91);
                    pagerBuilder.AddComponentParameter(92, "RowsPerPageString", Resource.Rows_Per_Page);
                    pagerBuilder.CloseComponent();
                }));
                containerBuilder.AddAttribute(93, "FooterContent", (RenderFragment)(footerBuilder => { }));
                containerBuilder.AddComponentReferenceCapture(94, value => Table = (MudTable<KycSettingDto>)value);
                containerBuilder.CloseComponent();
            }));
            contentBuilder.CloseComponent();
        }));
        builder.CloseComponent();
    }
}
