/*
 * KYC: the admin edits a setting; a trader uploads the images of a setting and saves; the admin
 * lists, views, approves and rejects. Then saving again updating the verification, and refused
 * uploads.
 */
using Bunit;
using FenvoRa.Api.Data;
using FenvoRa.AppResources;
using FenvoRa.Domain.Shared.Enums;
using FenvoRa.LordeLin.Pages.Account.Manage;
using FenvoRa.LordeLin.Pages.Admin.Administration;
using FenvoRa.LordeLin.Pages.Admin.KYCSettings;
using Microsoft.AspNetCore.Components.Forms;
using MudBlazor;
using Xunit;

namespace FenvoRa.LordeLin.Tests;

public class KycTests : AppTestContext
{
    /// <summary>
    /// Generous: the stand-in is shared by every test class running in parallel.
    /// </summary>
    private static readonly TimeSpan Wait = TimeSpan.FromSeconds(20);

    /// <summary>
    /// Used as the content of the image uploads; it is non-empty, unlike the empty file of the
    /// refusal test.
    /// </summary>
    private static readonly byte[] Png = [0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A, 1, 2, 3];

    private Store Store => StandIn.Store;

    /// <summary>
    /// The popover provider is rendered but not returned; the dialog and snackbar providers are
    /// returned for tests to search in.
    /// </summary>
    private (IRenderedComponent<MudDialogProvider> Dialogs, IRenderedComponent<MudSnackbarProvider> Snacks) Providers()
    {
        Render<MudPopoverProvider>();
        return (Render<MudDialogProvider>(), Render<MudSnackbarProvider>());
    }

    private KycVerification AddVerification(User user, KycType type, KycStatus status)
    {
        var image = new { FileName = "front.png", FileUrl = $"{StandIn.BaseUrl}/api/FileUpload/GetFile?id={Guid.NewGuid()}" };
        var verification = new KycVerification
        {
            UserId = user.Id,
            KycType = type,
            Status = status,
            KycData = System.Text.Json.JsonSerializer.Serialize(new { Selfie = image, FrontImage = image, BackImage = image })
        };
        Store.Gate.Wait();
        try { Store.KycVerifications.Add(verification); }
        finally { Store.Gate.Release(); }
        return verification;
    }

    /// <summary>
    /// Finds and clicks in one go on the renderer, again until found: lists and dialogs re-render
    /// as their data arrives.
    /// </summary>
    private static void Click<T>(IRenderedComponent<T> cut, Func<AngleSharp.Dom.IElement> find) where T : Microsoft.AspNetCore.Components.IComponent =>
        cut.WaitForAssertion(() => cut.InvokeAsync(() => find().Click()).GetAwaiter().GetResult(), Wait);

    /// <summary>
    /// Matches the button's trimmed text exactly, and keeps retrying through Click until the dialog
    /// has rendered it.
    /// </summary>
    private static void ClickButton(IRenderedComponent<MudDialogProvider> dialogs, string text) =>
        Click(dialogs, () => dialogs.FindAll(".mud-dialog button").First(b => b.TextContent.Trim() == text));

    [Fact]
    public void Admin_edits_a_KYC_setting()
    {
        SignInAsAdmin();
        var (dialogs, _) = Providers();
        var setting = Store.KycSettings.Single(s => s.Type == KycType.MarginTradingCryptoBusiness);
        var page = Render<KYCSettingManagement>();
        // Four rows are expected, one for each KYC setting; the wait lasts until all of them have
        // loaded.
        page.WaitForAssertion(() => Assert.Equal(4, page.FindAll("tbody tr").Count), Wait);

        // The row is chosen by the enum name it shows, and its first button opens the edit dialog.
        Click(page, () => page.FindAll("tbody tr").Single(r => r.TextContent.Contains(nameof(KycType.MarginTradingCryptoBusiness))).QuerySelector("button"));
        // The dialog must show the current name before a change, or the later load would overwrite
        // the new name.
        dialogs.WaitForAssertion(() => Assert.Equal(setting.Name, dialogs.Find(".mud-dialog input").GetAttribute("value")), Wait);
        var name = $"KYC {Guid.NewGuid():N}";
        dialogs.Find(".mud-dialog input").Change(name);
        dialogs.Find(".mud-dialog form").Submit();

        page.WaitForAssertion(() => Assert.Contains(name, page.Markup), Wait);
        Assert.Equal(name, setting.Name);
        Assert.True(setting.IsActive);
    }

    [Fact]
    public void Trader_uploads_the_images_of_a_setting_and_sees_it_pending()
    {
        var trader = SignInAsNewTrader();
        var (dialogs, _) = Providers();
        var page = Render<KycDocuments>();
        page.WaitForAssertion(() => Assert.NotEmpty(page.FindAll(".mud-card")), Wait);

        Click(page, () => page.FindAll(".mud-card").Single(c => c.QuerySelector("h6").TextContent == nameof(KycType.Business)).QuerySelector("button"));
        // The Business setting asks for two files, so the wait lasts until both file inputs exist.
        dialogs.WaitForAssertion(() => Assert.Equal(2, dialogs.FindComponents<InputFile>().Count), Wait);
        dialogs.FindComponents<InputFile>()[0].UploadFiles(InputFileContent.CreateFromBinary(Png, "front.png", contentType: "image/png"));
        dialogs.FindComponents<InputFile>()[1].UploadFiles(InputFileContent.CreateFromBinary(Png, "back.png", contentType: "image/png"));
        // The button is matched by its localized text from the app's resources.
        ClickButton(dialogs, Resource.Save);

        page.WaitForAssertion(() => Assert.Contains("Pending", page.FindAll(".mud-card").Single(c => c.QuerySelector("h6").TextContent == nameof(KycType.Business)).TextContent), Wait);
        // Single also proves that the save created exactly one verification for this trader.
        var saved = Store.KycVerifications.Single(v => v.UserId == trader.Id);
        Assert.Equal((KycType.Business, KycStatus.Pending), (saved.KycType, saved.Status));
        Assert.Contains("\"FrontImage\"", saved.KycData);
        Assert.Contains("\"BackImage\"", saved.KycData);
    }

    [Fact]
    public void Admin_views_zooms_approves_and_rejects_verifications()
    {
        var trader = SignInAsNewTrader();
        var individual = AddVerification(trader, KycType.Individual, KycStatus.Pending);
        var business = AddVerification(trader, KycType.Business, KycStatus.Pending);
        // The trader only creates the user; the verifications are reviewed as the admin.
        SignInAsAdmin();
        var (dialogs, _) = Providers();
        var page = Render<PendingVerifications>();
        var table = page.FindComponent<MudTable<Application.Shared.KycVerifications.KycVerificationDto>>();
        // Waits on the table's Loading flag itself, not on markup, before typing the search.
        page.WaitForAssertion(() => Assert.False(table.Instance.Loading), Wait);
        page.Find($"input[placeholder='{Resource.Search}']").Input(trader.Email);
        // Both of this trader's verifications must be listed before a row can be told apart by its
        // type.
        page.WaitForAssertion(() => Assert.Equal(2, page.FindAll("tbody tr").Count(r => r.TextContent.Contains(trader.Email))), Wait);
        // In each row, button 0 opens the image viewer, and buttons 1 and 2 open the dialogs whose
        // Approve and Disapprove buttons are clicked below.
        AngleSharp.Dom.IElement Button(KycType type, int index) =>
            page.FindAll("tbody tr").Single(r => r.TextContent.Contains(type.ToString())).QuerySelectorAll("button")[index];

        Click(page, () => Button(KycType.Individual, 0));
        dialogs.WaitForAssertion(() => Assert.Contains("GetFile?id=", dialogs.Find(".panzoom img").GetAttribute("src")), Wait);
        Assert.NotEmpty(dialogs.FindAll(".mud-slider .mud-slider-tickmarks"));
        string Transform() => dialogs.Find(".panzoom-transform").GetAttribute("style");
        ClickButton(dialogs, "Zoom in");
        // A zoom in raises the scale above 1; two zoom outs then take it below 1, and Reset puts
        // it back to exactly 1.
        dialogs.WaitForAssertion(() => Assert.Contains("scale(1.349", Transform()), Wait);
        ClickButton(dialogs, "Zoom out");
        ClickButton(dialogs, "Zoom out");
        dialogs.WaitForAssertion(() => Assert.Contains("scale(0.740", Transform()), Wait);
        ClickButton(dialogs, "Reset");
        dialogs.WaitForAssertion(() => Assert.Contains("scale(1)", Transform()), Wait);
        ClickButton(dialogs, "Close");

        Click(page, () => Button(KycType.Individual, 1));
        ClickButton(dialogs, "Approve");
        // Approving changes the status on the same object the test added to the store.
        page.WaitForAssertion(() => Assert.Equal(KycStatus.Approved, individual.Status), Wait);

        Click(page, () => Button(KycType.Business, 2));
        ClickButton(dialogs, "Disapprove");
        page.WaitForAssertion(() => Assert.Equal(KycStatus.Rejected, business.Status), Wait);
        // Rejecting the Business verification leaves the Individual one approved.
        Assert.Equal(KycStatus.Approved, individual.Status);
    }

    [Fact]
    public void Saving_again_updates_the_traders_verification_instead_of_creating_one()
    {
        var trader = SignInAsNewTrader();
        var rejected = AddVerification(trader, KycType.Business, KycStatus.Rejected);
        var (dialogs, _) = Providers();
        var page = Render<KycDocuments>();
        // The Rejected status must be on screen, showing the existing verification has loaded,
        // before the dialog is opened.
        page.WaitForAssertion(() => Assert.Contains(nameof(KycStatus.Rejected), page.Markup), Wait);

        Click(page, () => page.FindAll(".mud-card").Single(c => c.QuerySelector("h6").TextContent == nameof(KycType.Business)).QuerySelector("button"));
        // Saved without new uploads; the existing verification's data is kept.
        ClickButton(dialogs, Resource.Save);

        // The rejected verification goes back to Pending on the same object, and Single below
        // shows no second one was added.
        page.WaitForAssertion(() => Assert.Equal(KycStatus.Pending, rejected.Status), Wait);
        Assert.Single(Store.KycVerifications, v => v.UserId == trader.Id);
    }

    [Fact]
    public void A_file_of_a_wrong_type_is_refused_and_a_failed_upload_is_reported()
    {
        SignInAsNewTrader();
        var (dialogs, snacks) = Providers();
        var page = Render<KycDocuments>();
        page.WaitForAssertion(() => Assert.NotEmpty(page.FindAll(".mud-card")), Wait);
        Click(page, () => page.FindAll(".mud-card").Single(c => c.QuerySelector("h6").TextContent == nameof(KycType.Business)).QuerySelector("button"));
        dialogs.WaitForAssertion(() => Assert.Equal(2, dialogs.FindComponents<InputFile>().Count), Wait);

        // A text file fails the extension check: the snackbar reports it, and the file is not
        // listed in the dialog.
        dialogs.FindComponents<InputFile>()[0].UploadFiles(InputFileContent.CreateFromText("text", "notes.txt"));
        snacks.WaitForAssertion(() => Assert.Contains(Resource.The_selected_file_extension_is_not_allowed, snacks.Markup), Wait);
        Assert.DoesNotContain("notes.txt", dialogs.Markup);

        // An empty file passes the extension check but fails on upload, so the error is shown and
        // no success message appears.
        dialogs.FindComponents<InputFile>()[0].UploadFiles(InputFileContent.CreateFromBinary([], "empty.png", contentType: "image/png"));
        snacks.WaitForAssertion(() => Assert.Contains("File is empty", snacks.Markup), Wait);
        Assert.DoesNotContain(Resource.File_has_been_uploaded_successfully, snacks.Markup);

        // Removing the file whose upload failed leaves the dialog working.
        Click(dialogs, () => dialogs.Find(".mud-chip .mud-chip-close-button"));
        dialogs.WaitForAssertion(() => Assert.DoesNotContain("empty.png", dialogs.Markup), Wait);
        // The renderer's unhandled-exception task stays incomplete only if nothing thrown during
        // the upload or the removal went unhandled.
        Assert.False(Renderer.UnhandledException.IsCompleted);
    }
}
