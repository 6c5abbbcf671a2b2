/*
 * Sign-in: register, confirm the e-mail, log in (with the return URL and the authenticator's
 * code), reset a forgotten password, log out, and the token renewal the hub falls back on.
 */
using Bunit;
using FenvoRa.Api.Auth;
using FenvoRa.LordeLin.Account.Pages.Forgot;
using FenvoRa.LordeLin.Account.Pages.Login;
using FenvoRa.LordeLin.Account.Pages.Register;
using FenvoRa.LordeLin.Contracts.Services;
using FenvoRa.LordeLin.Pages.Account;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.AspNetCore.SignalR.Client;
using OtpNet;
using Xunit;

namespace FenvoRa.LordeLin.Tests;

/// <summary>
/// Drives the account pages against the StandIn backend and reads its Store and Mailer directly to
/// check users, tokens and mailed links. Users are created through NewUser inside the store's Gate,
/// and pages are filled by input position with Fill. Outcomes are read from the navigation URI, the
/// stored tokens and snackbar markup. The register and reset tests follow the mailed link, the
/// two-factor test computes a TOTP from the user's key, and the hub test deletes the access token
/// before connecting.
/// </summary>
public class SignInTests : AppTestContext
{
    private Mailer Mailer => StandIn.Services.GetRequiredService<Mailer>();

    /// <summary>
    /// Returns the URL-decoded code query value of a mailed link; for example,
    /// ".../reset?code=abc&amp;x=1" gives "abc".
    /// </summary>
    private static string Code(string link) => System.Web.HttpUtility.ParseQueryString(new Uri(link).Query)["code"];

    /// <summary>
    /// Changes inputs in markup order, so values must be listed in the form's field order; inputs
    /// beyond the given values stay untouched.
    /// </summary>
    private static void Fill(IRenderedComponent<IComponent> page, params string[] values)
    {
        for (var i = 0; i < values.Length; i++)
            page.FindAll("input")[i].Change(values[i]);
        // Blocks until the submit handler's task has finished, so a test can check right
        // afterwards.
        page.Find("form").SubmitAsync().Wait();
    }

    private FenvoRa.Api.Data.User NewUser(string password = "Secret1!")
    {
        // The user is added while the store's Gate is held, and the finally releases it even if
        // AddUser throws.
        StandIn.Store.Gate.Wait();
        try { return StandIn.Store.AddUser($"u-{Guid.NewGuid():N}@example.com", password, "Una", "User", "Trader"); }
        finally { StandIn.Store.Gate.Release(); }
    }

    [Fact]
    public void Registering_creates_an_unconfirmed_trader_and_mails_the_link_that_confirms_it()
    {
        var email = $"r-{Guid.NewGuid():N}@example.com";
        var register = RenderWithProviders<Register>();
        // The values are first name, last name, e-mail, password and confirmation.
        Fill(register, "Rita", "Reg", email, "Secret1!", "Secret1!");

        register.WaitForAssertion(() => Assert.EndsWith("/account/login", Navigation.Uri));
        var user = StandIn.Store.FindUser(email);
        Assert.False(user.EmailConfirmed);
        Assert.Equal(["Trader"], user.Roles);

        Navigation.NavigateTo(Mailer.Sent[email].Link.Replace("http://localhost:5000", ""));
        var confirmed = Render<EmailConfirmed>();
        confirmed.WaitForAssertion(() => Assert.Contains("Thank you for confirming your email", confirmed.Markup));
        // The same stored user object is read again and must now be confirmed.
        Assert.True(user.EmailConfirmed);
    }

    [Fact]
    public void Register_shows_the_servers_errors_on_their_fields()
    {
        var register = RenderWithProviders<Register>();
        // One submit triggers three server errors: an empty first name, an e-mail that already
        // exists and passwords that do not match.
        Fill(register, "", "Reg", "admin@example.com", "Secret1!", "Other1!");

        register.WaitForAssertion(() =>
        {
            Assert.Contains("First name is required.", register.Markup);
            Assert.Contains("Email is already taken.", register.Markup);
            Assert.Contains("The password and confirmation password do not match.", register.Markup);
        });
        // A refused registration does not navigate away.
        Assert.EndsWith("/", Navigation.Uri);
    }

    [Fact]
    public void Logging_in_stores_the_tokens_and_goes_to_the_kept_return_url()
    {
        var user = NewUser();
        // A kept return URL, as _401 stores it, must be used and then removed by login.
        SetStored("ReturnUrl", "admin/accounts");
        var login = RenderWithProviders<Login>();
        Fill(login, user.Email, "Secret1!");

        login.WaitForAssertion(() => Assert.EndsWith("/admin/accounts", Navigation.Uri));
        Assert.NotNull(GetStored("AccessToken"));
        // The stored refresh token must be the user's own token from the store.
        Assert.Equal(user.RefreshToken, GetStored("RefreshToken"));
        Assert.Null(GetStored("ReturnUrl"));
    }

    [Fact]
    public void A_wrong_password_an_empty_email_and_an_unconfirmed_account_are_refused()
    {
        var login = RenderWithProviders<Login>();
        Fill(login, "admin@example.com", "wrong");
        // Snackbar messages show only inside a MudSnackbarProvider, so one is rendered to read
        // them.
        login.WaitForAssertion(() => Assert.Contains("Invalid login attempt.", Render<MudBlazor.MudSnackbarProvider>().Markup));

        Fill(login, "", "x");
        login.WaitForAssertion(() => Assert.Contains("Email is required.", login.Markup));

        var unconfirmed = NewUser();
        // The flag is cleared on the stored user after it has been created, so the password itself
        // is correct.
        unconfirmed.EmailConfirmed = false;
        Fill(login, unconfirmed.Email, "Secret1!");
        login.WaitForAssertion(() => Assert.Contains("Please confirm your email.", Render<MudBlazor.MudSnackbarProvider>().Markup));
        Assert.Null(GetStored("AccessToken"));
    }

    [Fact]
    public void An_account_with_an_authenticator_asks_for_its_code_and_refuses_a_wrong_one()
    {
        var user = NewUser();
        user.AuthenticatorKey = Authenticator.NewKey();
        user.TwoFactorEnabled = true;
        var login = RenderWithProviders<Login>();
        Fill(login, user.Email, "Secret1!");
        // A third input for the authenticator code appears, and no token is stored until the code
        // is accepted.
        login.WaitForAssertion(() => Assert.Equal(3, login.FindAll("input").Count));
        Assert.Null(GetStored("AccessToken"));

        Fill(login, user.Email, "Secret1!", "000000");
        login.WaitForAssertion(() => Assert.Contains("Invalid authenticator code entered.", Render<MudBlazor.MudSnackbarProvider>().Markup));

        // The current code is computed with a TOTP over the user's Base32 authenticator key.
        Fill(login, user.Email, "Secret1!", new Totp(Base32Encoding.ToBytes(user.AuthenticatorKey)).ComputeTotp());
        login.WaitForAssertion(() => Assert.NotNull(GetStored("AccessToken")));
    }

    [Fact]
    public void A_forgotten_password_is_reset_through_the_mailed_link_whose_code_works_once()
    {
        var user = NewUser("Old123!");
        var forgot = RenderWithProviders<ForgotPassword>();
        Fill(forgot, user.Email);
        forgot.WaitForAssertion(() => Assert.EndsWith("/account/ForgotPasswordConfirmation", Navigation.Uri));
        var code = Code(Mailer.Sent[user.Email].Link);

        Navigation.NavigateTo("account/resetPassword?code=" + code);
        var reset = RenderWithProviders<ResetPassword>();
        Fill(reset, user.Email, "New123!", "New123!");
        reset.WaitForAssertion(() => Assert.EndsWith("/account/ResetPasswordConfirmation", Navigation.Uri));
        // Signing in with the new password proves the reset was applied.
        SignIn(user.Email, "New123!");

        // Reusing the same code must be refused, since a reset code works only once.
        Navigation.NavigateTo("account/resetPassword?code=" + code);
        var again = RenderWithProviders<ResetPassword>();
        Fill(again, user.Email, "Other1!", "Other1!");
        again.WaitForAssertion(() => Assert.Contains("Invalid token.", Render<MudBlazor.MudSnackbarProvider>().Markup));
    }

    [Fact]
    public void Logging_out_clears_the_tokens_and_lands_on_login()
    {
        SignInAsNewTrader();
        var logout = Render<Logout>();

        logout.WaitForAssertion(() => Assert.EndsWith("/account/login", Navigation.Uri));
        Assert.Null(GetStored("AccessToken"));
        Assert.Null(GetStored("RefreshToken"));
    }

    [Fact]
    public async Task The_hub_connects_with_a_renewed_token_when_the_access_token_is_gone()
    {
        SignInAsNewTrader();
        var oldRefreshToken = GetStored("RefreshToken");
        // Only the access token is removed; the refresh token stays for the renewal.
        Storage.Items.Remove("AccessToken");

        var hub = Services.GetRequiredService<IDashboardHub>();
        await hub.StartConnectionAsync();

        Assert.Equal(HubConnectionState.Connected, (await hub.HubConnection()).State);
        Assert.NotNull(GetStored("AccessToken"));
        // Renewal replaces the refresh token as well as the access token.
        Assert.NotEqual(oldRefreshToken, GetStored("RefreshToken"));
        await hub.StopConnectionAsync();
    }
}
