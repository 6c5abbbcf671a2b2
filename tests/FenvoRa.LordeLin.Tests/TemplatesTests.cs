/*
 * E-mail templates, the template test page, and the offline and update prompts: editing and
 * saving a template with its preview filled from the example data, the hub filling a template,
 * the mail sent from a saved template, the health check's state changes and the update dialog.
 */
using Bunit;
using Bunit.TestDoubles;
using System.Reflection;
using FenvoRa.Api.Auth;
using FenvoRa.Api.Data;
using FenvoRa.Application.Shared.Emails;
using FenvoRa.Application.Shared.Extensions;
using FenvoRa.LordeLin.Account.Pages.Forgot;
using FenvoRa.LordeLin.Pages;
using FenvoRa.LordeLin.Pages.Email;
using FenvoRa.LordeLin.Shared.Updates;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using MudBlazor;
using Xunit;

namespace FenvoRa.LordeLin.Tests;

/// <summary>
/// Exercises the e-mail template editor, the template test page and the offline and update
/// detectors with bUnit, checking markup, the backend Store and its Mailer. The popover and
/// snackbar providers are rendered once per test instance and reused, because the template select
/// lists its options in the popover and save results appear as snackbars. OfflineDetector is driven
/// by changing the ApiHealth configuration value and calling its private check through reflection.
/// UpdateDetector is checked through the recorded JS interop calls.
/// </summary>
public class TemplatesTests : AppTestContext
{
    private IRenderedComponent<MudPopoverProvider> _popovers;
    private IRenderedComponent<MudSnackbarProvider> _snackbars;

    private IRenderedComponent<EditEmailTemplates> RenderTemplatesPage()
    {
        // ??= keeps the same providers when the page is rendered again for the reload check, so
        // snackbars already shown stay readable.
        _popovers ??= Render<MudPopoverProvider>();
        _snackbars ??= Render<MudSnackbarProvider>();
        var page = Render<EditEmailTemplates>();
        // The page is ready once its single e-mail type select has rendered.
        page.WaitForAssertion(() => Assert.Single(page.FindComponents<MudSelect<EmailTypeDto>>()));
        return page;
    }

    private async Task Choose(IRenderedComponent<EditEmailTemplates> page, EmailType emailType)
    {
        await page.InvokeAsync(() => page.Find("div.mud-input-control.mud-select").Click());
        _popovers.WaitForAssertion(() => Assert.NotEmpty(_popovers.FindAll(".mud-list-item")));
        // Picks the option whose text contains the type's GetDescription text; Single fails if
        // none or several match.
        await _popovers.InvokeAsync(() => _popovers.FindAll(".mud-list-item").Single(i => i.TextContent.Contains(emailType.GetDescription())).Click());
    }

    private static Task Save(IRenderedComponent<EditEmailTemplates> page) =>
        page.InvokeAsync(() => page.FindAll("button").Single(b => b.TextContent.Contains("Save Template")).Click());

    // Each event is raised on the renderer's dispatcher, so no render comes between finding an
    // element and raising its event.
    private static Task Change(IRenderedComponent<EditEmailTemplates> page, Func<IRenderedComponent<EditEmailTemplates>, AngleSharp.Dom.IElement> find, string value) =>
        page.InvokeAsync(() => find(page).Change(value));

    /// <summary>
    /// The first MudTextField on the page is the subject box.
    /// </summary>
    private static AngleSharp.Dom.IElement SubjectInput(IRenderedComponent<EditEmailTemplates> page) =>
        page.FindComponent<MudTextField<string>>().Find("input");

    /// <summary>
    /// Single also asserts that the store holds exactly one template per e-mail type.
    /// </summary>
    private EmailTemplate Stored(EmailType emailType) => StandIn.Store.EmailTemplates.Single(t => t.EmailType == emailType);

    [Fact]
    public async Task Admin_edits_a_template_saves_it_and_sees_it_kept_with_the_preview_filled()
    {
        SignInAsAdmin();
        // A fresh mark makes this run's text distinguishable from earlier saves of the same
        // template.
        var mark = Guid.NewGuid().ToString("N");
        var subject = "Hi {{FirstName}} " + mark;
        var page = RenderTemplatesPage();
        await Choose(page, EmailType.ResetPassword);
        // Waiting until the textarea holds the stored message ensures the template has loaded
        // before it is edited.
        page.WaitForAssertion(() => Assert.Equal(Stored(EmailType.ResetPassword).Message, page.Find("textarea").GetAttribute("value")));

        await Change(page, SubjectInput, subject);
        await Change(page, p => p.Find("textarea"), "<p>Dear {{LastName}}, {{Link}} " + mark + "</p>");
        await Save(page);

        _snackbars.WaitForAssertion(() => Assert.Contains("Template saved successfully!", _snackbars.Markup));
        Assert.Equal(subject, Stored(EmailType.ResetPassword).Subject);

        var reloaded = RenderTemplatesPage();
        await Choose(reloaded, EmailType.ResetPassword);
        reloaded.WaitForAssertion(() =>
        {
            Assert.Equal(subject, reloaded.FindComponent<MudTextField<string>>().Instance.Value);
            // The preview fills {{FirstName}} from the example data as John.
            Assert.Contains($"Hi John {mark}", reloaded.Markup);
            Assert.Contains($"<p>Dear Doe, https://example.com/account/link {mark}</p>", reloaded.Markup);
        });

        // A user who forgot the password is mailed the saved template, filled for them.
        var user = SignInAsNewTrader();
        var forgot = RenderWithProviders<ForgotPassword>();
        forgot.Find("input").Change(user.Email);
        await forgot.Find("form").SubmitAsync();
        var mailer = StandIn.Services.GetRequiredService<Mailer>();
        // The real mail is filled from the trader's own data, so first name Test and last name
        // Trader replace the placeholders.
        forgot.WaitForAssertion(() => Assert.Equal($"Hi Test {mark}", mailer.Sent[user.Email].Subject));
        Assert.Equal($"<p>Dear Trader, {mailer.Sent[user.Email].Link} {mark}</p>", mailer.Sent[user.Email].Message);
    }

    [Fact]
    public async Task An_empty_subject_is_refused_and_its_message_shown()
    {
        SignInAsAdmin();
        var page = RenderTemplatesPage();
        await Choose(page, EmailType.ChangeEmail);
        var before = Stored(EmailType.ChangeEmail).Subject;
        // Waiting for the loaded subject keeps a late load from overwriting the cleared value.
        page.WaitForAssertion(() => Assert.Equal(before, page.FindComponent<MudTextField<string>>().Instance.Value));

        await Change(page, SubjectInput, "");
        await Save(page);

        _snackbars.WaitForAssertion(() => Assert.Contains("Subject is required.", _snackbars.Markup));
        // A refused save must leave the stored subject unchanged.
        Assert.Equal(before, Stored(EmailType.ChangeEmail).Subject);
    }

    [Fact]
    public void The_test_page_shows_the_template_the_hub_filled()
    {
        SignInAsNewTrader();
        var page = Render<Test>();
        // The whole markup must equal the filled sentence, so nothing else is rendered around it.
        page.WaitForAssertion(() => Assert.Equal("Hello John Doe. You are 42 years old.", page.Markup), TimeSpan.FromSeconds(20));
    }

    [Fact]
    public async Task The_offline_dialog_shows_while_the_health_url_fails_and_the_page_reloads_when_it_answers()
    {
        var configuration = Services.GetRequiredService<IConfiguration>();
        // Points the health check at a route that does not answer successfully.
        configuration["ApiHealth"] = StandIn.BaseUrl + "/no-health";
        var navigation = Services.GetRequiredService<BunitNavigationManager>();
        var dialogs = Render<MudDialogProvider>();
        var detector = Render<OfflineDetector>();

        dialogs.WaitForAssertion(() => Assert.Contains("We are currently offline!", dialogs.Markup), TimeSpan.FromSeconds(20));
        // No navigation happens while the API is offline.
        Assert.Empty(navigation.History);

        // The browser runs the timer's next check on the renderer's one thread; here it is run on
        // the renderer's dispatcher.
        configuration["ApiHealth"] = StandIn.BaseUrl + "/health";
        // CheckApiHealth is private, so it is found by reflection and invoked as a Task.
        var check = typeof(OfflineDetector).GetMethod("CheckApiHealth", BindingFlags.NonPublic | BindingFlags.Instance);
        await detector.InvokeAsync(() => (Task)check.Invoke(detector.Instance, null));

        Assert.DoesNotContain("offline", dialogs.Markup);
        // Exactly one navigation happens, and it forces a full page reload.
        Assert.True(Assert.Single(navigation.History).Options.ForceLoad);
    }

    [Fact]
    public async Task A_detector_taken_away_during_its_first_wait_never_checks()
    {
        Services.GetRequiredService<IConfiguration>()["ApiHealth"] = StandIn.BaseUrl + "/no-health";
        var dialogs = Render<MudDialogProvider>();
        // As when the router swaps the main layout for the login page's.
        var layout = Render<CascadingValue<bool>>(p => p.Add(x => x.Value, true).AddChildContent<OfflineDetector>());
        // Re-rendering with empty child content removes the detector from the render tree.
        layout.Render(p => p.Add(x => x.Value, true).AddChildContent(""));
        // Gives any check the removed detector might still run two seconds to show its dialog.
        await Task.Delay(2000);

        Assert.DoesNotContain("We are currently offline!", dialogs.Markup);
    }

    [Fact]
    public async Task An_available_update_shows_the_dialog_whose_button_reloads()
    {
        var dialogs = Render<MudDialogProvider>();
        var detector = Render<UpdateDetector>();
        // Rendering the detector registers it for update notifications through JS interop.
        JSInterop.VerifyInvoke("registerForUpdateAvailableNotification");

        // The task is kept because it completes only after the dialog has been answered.
        var shown = detector.InvokeAsync(() => detector.Instance.OnUpdateAvailable());
        dialogs.WaitForAssertion(() => Assert.Contains("A Fresh Dashboard Experience Awaits!", dialogs.Markup));
        // Nothing reloads while the dialog is still open.
        Assert.Empty(JSInterop.Invocations["location.reload"]);

        await dialogs.InvokeAsync(() => dialogs.FindAll("button").Single(b => b.TextContent == "Ok").Click());
        await shown;
        // Clicking Ok leads to a location.reload call.
        JSInterop.VerifyInvoke("location.reload");
    }
}
