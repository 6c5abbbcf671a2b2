/*
 * The shell: the 401 redirect, the HTTP wrapping every consumer rests on, and server validation
 * errors shown on form fields.
 */
using Bunit;
using FenvoRa.LordeLin.Contracts.Services;
using FenvoRa.LordeLin.Helpers;
using FenvoRa.LordeLin.Models;
using FenvoRa.LordeLin.Shared;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace FenvoRa.LordeLin.Tests;

/// <summary>
/// Checks three shell pieces on their own: the _401 component's redirect, IHttpService's wrapping
/// of responses, and EditContextApiExceptionFallback placing server validation errors on an
/// EditForm. The form test builds the EditForm's content by hand so that the fallback and a
/// ValidationMessage share the form's EditContext.
/// </summary>
public class ShellTests : AppTestContext
{
    [Fact]
    public void A_guest_asking_for_a_protected_page_is_sent_to_login_and_the_page_is_kept()
    {
        Render<_401>(p => p
            .Add(x => x.RedirectToLoginIfUserNotAuthenticated, true)
            .Add(x => x.ReturnUrl, "admin/accounts"));

        Assert.EndsWith("/account/login", Navigation.Uri);
        // The requested page is stored under ReturnUrl so that login can go back to it.
        Assert.Equal("admin/accounts", GetStored("ReturnUrl"));
    }

    [Fact]
    public async Task HttpService_wraps_a_success_with_its_payload_and_a_failure_with_its_status()
    {
        var http = Services.GetRequiredService<IHttpService>();

        // The live health route answers with the text "Healthy", which becomes the payload.
        var healthy = await http.Get<string>("/health");
        Assert.True(healthy.IsSuccessStatusCode);
        Assert.Equal("Healthy", healthy.Payload);

        var missing = await http.Get<string>("No/Such/Route");
        Assert.False(missing.IsSuccessStatusCode);
        Assert.Null(missing.Payload);
        // A failure has a null payload, and its status, 404 here, is carried on ApiErrorResponse.
        Assert.Equal(404, missing.ApiErrorResponse.Status);
    }

    [Fact]
    public void Server_validation_errors_are_shown_on_their_fields()
    {
        var model = new Models.Identity.AuthResponse();
        // Stays null until the reference capture below runs during the first render.
        EditContextApiExceptionFallback fallback = null;
        var form = Render<EditForm>(p => p
            .Add(x => x.Model, model)
            .Add(x => x.ChildContent, (RenderFragment<EditContext>)(context => builder =>
            {
                builder.OpenComponent<EditContextApiExceptionFallback>(0);
                // Capturing the fallback's instance lets the test call PopulateFormErrors on it
                // directly.
                builder.AddComponentReferenceCapture(1, r => fallback = (EditContextApiExceptionFallback)r);
                builder.CloseComponent();
                builder.OpenComponent<ValidationMessage<string>>(2);
                // The message is bound to model.AccessToken, matching the error's Name
                // "AccessToken", so the error shows under this field.
                builder.AddAttribute(3, "For", (System.Linq.Expressions.Expression<Func<string>>)(() => model.AccessToken));
                builder.CloseComponent();
            })));

        // Running the call on the renderer's dispatcher lets the form re-render with the new
        // messages before the markup is read.
        form.InvokeAsync(() => fallback.PopulateFormErrors(new ApiErrorResponse
        {
            ValidationErrors = [new ValidationError { Name = "AccessToken", Reason = "Token is required" }]
        }));

        Assert.Contains("Token is required", form.Markup);
    }
}
