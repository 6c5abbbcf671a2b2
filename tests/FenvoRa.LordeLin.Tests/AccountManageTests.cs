/*
 * My account: the tabs of /account/manage/index (profile, avatar, e-mail, password, two-factor,
 * danger zone), the e-mail change confirmation and My Tenant, each driven against the stand-in,
 * with the errors they show.
 */
using AngleSharp.Dom;
using Bunit;
using FenvoRa.Api.Auth;
using FenvoRa.Api.Data;
using FenvoRa.LordeLin.Features.Identity.Account.Commands.Login;
using FenvoRa.LordeLin.Helpers;
using FenvoRa.LordeLin.Pages.Account.Manage;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.Extensions.DependencyInjection;
using MudBlazor;
using OtpNet;
using Xunit;

namespace FenvoRa.LordeLin.Tests;

/// <summary>
/// Each test signs in through AppTestContext's helpers, renders one account page, drives its inputs
/// and buttons through bUnit, then checks both the markup and the users and tenants held in
/// StandIn.Store. Because the store is changed while requests are handled, every read of it goes
/// through InStore.
/// </summary>
public class AccountManageTests : AppTestContext
{
    /// <summary>
    /// The WebAssembly host supplies [SupplyParameterFromQuery] values; here the test does.
    /// </summary>
    public AccountManageTests() => Services.AddSupplyValueFromQueryProvider();

    /// <summary>
    /// Password hashing in the stand-in is slow while the other tests run beside these.
    /// </summary>
    private static readonly TimeSpan Wait = TimeSpan.FromSeconds(20);

    /// <summary>
    /// RenderTab sets this, and the recovery codes test sets it directly. MudBlazor renders a
    /// dialog inside the MudDialogProvider rather than inside the page that opened it, so a
    /// dialog's buttons and text have to be looked up here, not in the rendered tab.
    /// </summary>
    private IRenderedComponent<MudDialogProvider> _dialogs;

    /// <summary>
    /// Renders the component beside the providers the layouts hold, keeping the dialog provider.
    /// </summary>
    private IRenderedComponent<T> RenderTab<T>(Action<ComponentParameterCollectionBuilder<T>> parameters = null) where T : IComponent
    {
        // The popover, dialog and snackbar providers are rendered before the page, so they already
        // exist when the page shows a popover, a dialog or a snackbar message; without them those
        // components have nowhere to render.
        Render<MudPopoverProvider>();
        _dialogs = Render<MudDialogProvider>();
        Render<MudSnackbarProvider>();
        // With no parameters given, an empty builder is passed, so the page renders with its
        // defaults.
        return Render(parameters ?? (_ => { }));
    }

    private T InStore<T>(Func<Store, T> read)
    {
        StandIn.Store.Gate.Wait();
        try { return read(StandIn.Store); }
        finally { StandIn.Store.Gate.Release(); }
    }

    /// <summary>
    /// Parses the access token currently stored, so it shows the claims of the newest token the app
    /// saved. It gives null when the token has no claim of that type.
    /// </summary>
    private string Claim(string type) =>
        JwtParser.ParseClaimsFromJwt(GetStored("AccessToken")).FirstOrDefault(c => c.Type == type)?.Value;

    /// <summary>
    /// Fills the first values.Length inputs in document order, so the order of values must match
    /// the order of the form's fields. Inputs after the last value are left unchanged, and a value
    /// with no input at its index makes the test fail.
    /// </summary>
    private static void Fill<T>(IRenderedComponent<T> cut, params string[] values) where T : IComponent
    {
        var inputs = cut.FindAll("input");
        for (var i = 0; i < values.Length; i++)
            inputs[i].Change(values[i]);
    }

    /// <summary>
    /// Single fails when no button, or more than one button, has exactly this trimmed text, so a
    /// label that appears twice on the same component breaks the lookup.
    /// </summary>
    private static IElement Button<T>(IRenderedComponent<T> cut, string text) where T : IComponent =>
        cut.FindAll("button").Single(b => b.TextContent.Trim() == text);

    private User SignInWithAuthenticator()
    {
        var user = SignInAsNewTrader();
        return InStore(_ =>
        {
            user.AuthenticatorKey = Authenticator.NewKey();
            user.TwoFactorEnabled = true;
            user.RecoveryCodes = ["CODE1", "CODE2"];
            return user;
        });
    }

    private Task<Models.ApiResponseWrapper<LoginResponse>> Login(string email, string password, string code = null) =>
        Services.GetRequiredService<Contracts.Consumers.IAccountsClient>()
            .Login(new LoginCommand { Email = email, Password = password, TwoFactorCode = code });

    /// <summary>
    /// Waits for the five inputs because the page fills the form only after the profile has loaded.
    /// The values go, in order, to e-mail, first name, surname, job title and phone. The renewed
    /// token must carry the full name as first name and surname joined by one space.
    /// </summary>
    [Fact]
    public void Profile_saves_the_changes_and_renews_the_token_with_the_new_name()
    {
        var user = SignInAsNewTrader();
        var cut = RenderTab<Profile>();
        cut.WaitForState(() => cut.FindAll("input").Count == 5, Wait);

        Fill(cut, user.Email, "Jane", "Doe", "Risk Analyst", "+15551234");
        cut.Find("form").Submit();

        cut.WaitForAssertion(() => Assert.Equal("Jane Doe", Claim("FullName")), Wait);
        Assert.Equal(("Jane", "Doe", "Risk Analyst", "+15551234"), InStore(_ => (user.Name, user.Surname, user.JobTitle, user.PhoneNumber)));
        Assert.Equal("Risk Analyst", Claim("JobTitle"));
    }

    /// <summary>
    /// Blanking the second input, the first name, lets the server reject the form. Splitting the
    /// markup on the message and subtracting one counts how often the message appears: two
    /// occurrences give three parts, so the test expects exactly two. Changing that field alone
    /// must then clear both.
    /// </summary>
    [Fact]
    public void Profile_shows_the_servers_error_on_its_field_until_the_field_changes()
    {
        SignInAsNewTrader();
        var cut = RenderTab<Profile>();
        cut.WaitForState(() => cut.FindAll("input").Count == 5, Wait);

        cut.FindAll("input")[1].Change("");
        cut.Find("form").Submit();
        cut.WaitForAssertion(() => Assert.Equal(2, cut.Markup.Split("First name is required").Length - 1), Wait);

        cut.FindAll("input")[1].Change("Jane");
        cut.WaitForAssertion(() => Assert.DoesNotContain("First name is required", cut.Markup), Wait);
    }

    /// <summary>
    /// The upload goes through InputFile. The test waits until the renewed token's AvatarUri claim
    /// matches the store, then checks that the stored bytes are exactly the uploaded ones and that
    /// the image shows the same URI.
    /// </summary>
    [Fact]
    public void Avatar_uploads_a_picture_and_shows_it_from_the_renewed_claim()
    {
        var user = SignInAsNewTrader();
        var cut = RenderTab<Avatar>();
        var picture = new byte[] { 137, 80, 78, 71, 1, 2, 3 };

        cut.FindComponent<InputFile>().UploadFiles(InputFileContent.CreateFromBinary(picture, "me.png", null, "image/png"));

        cut.WaitForAssertion(() => Assert.Equal(InStore(_ => user.AvatarUri), Claim("AvatarUri")), Wait);
        Assert.Equal(picture, InStore(_ => user.AvatarImage));
        cut.WaitForAssertion(() => Assert.Equal(user.AvatarUri, cut.Find("img").GetAttribute("src")), Wait);
    }

    /// <summary>
    /// The mailer keeps what it sent under each address. Only the part of the link from the
    /// confirmation path onward is navigated to, so the page is loaded relative to the test's own
    /// base address. Signing in at the end uses the new address with the password the other tests
    /// sign in with.
    /// </summary>
    [Fact]
    public async Task ChangeEmail_mails_a_link_that_confirms_the_change_and_the_new_address_signs_in()
    {
        var user = SignInAsNewTrader();
        var newEmail = $"new-{Guid.NewGuid():N}@example.com";
        var cut = RenderTab<ChangeEmail>();

        Fill(cut, newEmail);
        cut.Find("form").Submit();

        var mailer = StandIn.Services.GetRequiredService<Mailer>();
        cut.WaitForAssertion(() => Assert.True(mailer.Sent.ContainsKey(newEmail)), Wait);
        var link = mailer.Sent[newEmail].Link;
        Navigation.NavigateTo(link[link.IndexOf("/account/manage/EmailChangeConfirmed", StringComparison.Ordinal)..]);
        var confirmed = Render<EmailChangeConfirmed>();

        confirmed.WaitForAssertion(() => Assert.Contains(AppResources.Resource.Thank_you_for_confirming_your_email, confirmed.Markup), Wait);
        Assert.Equal(newEmail, InStore(_ => user.Email));
        Assert.True((await Login(newEmail, "Trader123!")).IsSuccessStatusCode);
    }

    /// <summary>
    /// The test passes only if Email and UserName are still equal, so it relies on a new trader
    /// being created with the same value in both.
    /// </summary>
    [Fact]
    public void EmailChangeConfirmed_refuses_a_link_with_a_wrong_code()
    {
        var user = SignInAsNewTrader();
        Navigation.NavigateTo($"/account/manage/EmailChangeConfirmed?userId={user.Id}&email=x-{Guid.NewGuid():N}@example.com&code=WRONG");
        var snackbar = Render<MudSnackbarProvider>();
        var confirmed = Render<EmailChangeConfirmed>();

        snackbar.WaitForAssertion(() => Assert.Contains("Invalid token", snackbar.Markup), Wait);
        Assert.DoesNotContain(AppResources.Resource.Thank_you_for_confirming_your_email, confirmed.Markup);
        Assert.Equal(user.UserName, InStore(_ => user.Email));
    }

    /// <summary>
    /// The three inputs are the current password, the new one and its confirmation. The hash is
    /// checked inside the gate, and then sign-in must work with the new password and fail with the
    /// old one.
    /// </summary>
    [Fact]
    public async Task ChangePassword_changes_it_so_the_new_one_signs_in()
    {
        var user = SignInAsNewTrader();
        var cut = RenderTab<ChangePassword>();

        Fill(cut, "Trader123!", "Changed456!", "Changed456!");
        cut.Find("form").Submit();

        cut.WaitForAssertion(() => Assert.Equal(Microsoft.AspNetCore.Identity.PasswordVerificationResult.Success,
            InStore(s => s.PasswordHasher.VerifyHashedPassword(user, user.PasswordHash, "Changed456!"))), Wait);
        Assert.True((await Login(user.Email, "Changed456!")).IsSuccessStatusCode);
        Assert.False((await Login(user.Email, "Trader123!")).IsSuccessStatusCode);
    }

    [Fact]
    public void ChangePassword_shows_a_wrong_current_password_on_its_field()
    {
        SignInAsNewTrader();
        var cut = RenderTab<ChangePassword>();

        Fill(cut, "Wrong123!", "Changed456!", "Changed456!");
        cut.Find("form").Submit();

        cut.WaitForAssertion(() => Assert.Contains("Incorrect password", cut.Markup), Wait);
    }

    /// <summary>
    /// This user is created with no password and is signed in by issuing its tokens directly and
    /// storing them where the app reads them. Asserting HasPassword is "false" first proves the
    /// precondition, so the later "true" can only come from the page.
    /// </summary>
    [Fact]
    public void SetPassword_gives_a_user_without_one_a_password_and_the_HasPassword_claim()
    {
        var user = InStore(s => s.AddUser($"nopass-{Guid.NewGuid():N}@example.com", null, "No", "Password", "Trader"));
        var tokens = InStore(_ => StandIn.Services.GetRequiredService<TokenService>().Issue(user));
        SetStored("AccessToken", tokens.AccessToken);
        SetStored("RefreshToken", tokens.RefreshToken);
        Assert.Equal("false", Claim("HasPassword"));
        var cut = RenderTab<SetPassword>();

        Fill(cut, "First123!", "First123!");
        cut.Find("form").Submit();

        cut.WaitForAssertion(() => Assert.Equal("true", Claim("HasPassword")), Wait);
        Assert.NotNull(InStore(_ => user.PasswordHash));
    }

    /// <summary>
    /// The page shows the shared key as Base32. The test decodes it and computes the current code
    /// with OtpNet, just as an authenticator app would. Once two-factor is on, the dialog must list
    /// all ten recovery codes and sign-in must ask for a second factor.
    /// </summary>
    [Fact]
    public async Task TwoFactorAuthentication_enables_the_authenticator_with_a_code_and_shows_the_recovery_codes()
    {
        var user = SignInAsNewTrader();
        var cut = RenderTab<TwoFactorAuthentication>();
        cut.WaitForState(() => cut.FindAll("#shared-key").Count == 1, Wait);
        var key = cut.Find("#shared-key").TextContent;

        Fill(cut, new Totp(Base32Encoding.ToBytes(key)).ComputeTotp());
        cut.Find("form").Submit();

        _dialogs.WaitForAssertion(() => Assert.Contains(AppResources.Resource.Recovery_Codes, _dialogs.Markup), Wait);
        Assert.True(InStore(_ => user.TwoFactorEnabled));
        Assert.Equal(10, user.RecoveryCodes.Count);
        Assert.All(user.RecoveryCodes, code => Assert.Contains(code, _dialogs.Markup));
        cut.WaitForAssertion(() => Assert.Contains(AppResources.Resource.Disable_2FA, cut.Markup), Wait);
        Assert.True((await Login(user.Email, "Trader123!")).Payload.RequiresTwoFactor);
    }

    /// <summary>
    /// A fixed wrong code must produce the page's error, and two-factor must stay off in the store.
    /// </summary>
    [Fact]
    public void TwoFactorAuthentication_shows_a_wrong_code_and_stays_off()
    {
        var user = SignInAsNewTrader();
        var cut = RenderTab<TwoFactorAuthentication>();
        cut.WaitForState(() => cut.FindAll("#shared-key").Count == 1, Wait);

        Fill(cut, "000000");
        cut.Find("form").Submit();

        cut.WaitForAssertion(() => Assert.Contains("Verification code is invalid.", cut.Markup), Wait);
        Assert.False(InStore(_ => user.TwoFactorEnabled));
    }

    /// <summary>
    /// Two buttons on the page mean the enabled view, with reset and disable, has rendered. The
    /// first click opens the dialog, whose confirm button has the same label. Afterwards the page
    /// must show the new stored key, two-factor must be off and a new refresh token must have been
    /// stored.
    /// </summary>
    [Fact]
    public void ResetAuthenticatorDialog_gives_a_new_key_turns_two_factor_off_and_renews_the_tokens()
    {
        var user = SignInWithAuthenticator();
        var oldKey = user.AuthenticatorKey;
        var oldToken = GetStored("RefreshToken");
        var cut = RenderTab<TwoFactorAuthentication>();
        cut.WaitForState(() => cut.FindAll("button").Count == 2, Wait);

        Button(cut, AppResources.Resource.Reset_Authenticator_App).Click();
        _dialogs.WaitForState(() => _dialogs.FindAll("button").Count > 0, Wait);
        Button(_dialogs, AppResources.Resource.Reset_Authenticator_App).Click();

        cut.WaitForAssertion(() => Assert.Equal(InStore(_ => user.AuthenticatorKey), cut.Find("#shared-key").TextContent), Wait);
        Assert.NotEqual(oldKey, user.AuthenticatorKey);
        Assert.False(user.TwoFactorEnabled);
        Assert.NotEqual(oldToken, GetStored("RefreshToken"));
    }

    /// <summary>
    /// When two-factor is off, the page goes back to the enable form, so the shared key showing
    /// again is the sign that the page has updated; sign-in must then no longer ask for a code.
    /// </summary>
    [Fact]
    public async Task DisableTwoFactorAuthenticationDialog_turns_two_factor_off()
    {
        var user = SignInWithAuthenticator();
        var cut = RenderTab<TwoFactorAuthentication>();
        cut.WaitForState(() => cut.FindAll("button").Count == 2, Wait);

        Button(cut, AppResources.Resource.Disable_2FA).Click();
        _dialogs.WaitForState(() => _dialogs.FindAll("button").Count > 0, Wait);
        Button(_dialogs, AppResources.Resource.Disable_2FA).Click();

        cut.WaitForState(() => cut.FindAll("#shared-key").Count == 1, Wait);
        Assert.False(InStore(_ => user.TwoFactorEnabled));
        Assert.False((await Login(user.Email, "Trader123!")).Payload.RequiresTwoFactor);
    }

    /// <summary>
    /// After the dialog is confirmed, the app must go to the login page, remove the user from the
    /// store, clear the stored access token and refuse the old credentials.
    /// </summary>
    [Fact]
    public async Task DangerZone_deletes_the_account_after_confirming_and_signs_out()
    {
        var user = SignInAsNewTrader();
        var cut = RenderTab<DangerZone>();

        Button(cut, AppResources.Resource.Delete_my_Account).Click();
        _dialogs.WaitForState(() => _dialogs.FindAll("button").Count > 0, Wait);
        Button(_dialogs, AppResources.Resource.Yes_delete_it).Click();

        cut.WaitForAssertion(() => Assert.EndsWith("/account/login", Navigation.Uri), Wait);
        Assert.Null(InStore(s => s.FindUser(user.Email)));
        Assert.Null(GetStored("AccessToken"));
        Assert.False((await Login(user.Email, "Trader123!")).IsSuccessStatusCode);
    }

    /// <summary>
    /// The dialog is opened through IDialogService inside the provider's InvokeAsync, so it runs on
    /// the renderer's thread. Three codes give an odd count; the test checks that the first and the
    /// last of them are shown.
    /// </summary>
    [Fact]
    public void RecoveryCodesDialog_lists_every_code_of_an_odd_count()
    {
        SignInAsNewTrader();
        _dialogs = Render<MudDialogProvider>();

        _dialogs.InvokeAsync(() => Services.GetRequiredService<IDialogService>().ShowAsync<RecoveryCodesDialog>(null,
            new DialogParameters<RecoveryCodesDialog> { { x => x.RecoveryCodes, new[] { "ONE", "TWO", "THREE" } } }));

        _dialogs.WaitForAssertion(() => Assert.Contains("THREE", _dialogs.Markup), Wait);
        Assert.Contains("ONE", _dialogs.Markup);
    }

    /// <summary>
    /// The tenant is added inside the gate, and its Id is passed as the page's Name parameter,
    /// which is how the page finds the tenant to rename.
    /// </summary>
    [Fact]
    public void EditMyTenant_renames_the_tenant_named_in_the_route()
    {
        SignInAsAdmin();
        var tenant = InStore(s => { var t = new Tenant { Id = Guid.NewGuid().ToString("N"), Name = "Before" }; s.Tenants.Add(t); return t; });
        var cut = RenderTab<EditMyTenant>(p => p.Add(x => x.Name, tenant.Id));
        cut.WaitForState(() => cut.FindAll("input").Count == 1, Wait);

        Fill(cut, "After");
        cut.Find("form").Submit();

        cut.WaitForAssertion(() => Assert.Equal("After", InStore(_ => tenant.Name)), Wait);
    }

    /// <summary>
    /// An empty name must show the validator's message, and the stored name must stay as it was,
    /// since the form is not sent.
    /// </summary>
    [Fact]
    public void EditMyTenant_shows_the_validators_message_for_an_empty_name_and_saves_nothing()
    {
        SignInAsAdmin();
        var tenant = InStore(s => { var t = new Tenant { Id = Guid.NewGuid().ToString("N"), Name = "Kept" }; s.Tenants.Add(t); return t; });
        var cut = RenderTab<EditMyTenant>(p => p.Add(x => x.Name, tenant.Id));
        cut.WaitForState(() => cut.FindAll("input").Count == 1, Wait);

        Fill(cut, "");
        cut.Find("form").Submit();

        cut.WaitForAssertion(() => Assert.Contains(AppResources.Resource.Tenant_name_is_required, cut.Markup), Wait);
        Assert.Equal("Kept", InStore(_ => tenant.Name));
    }
}
