/*
 * Shows each part of a server error response as its own error notification. The title, message and
 * inner exception come first, then one notification for each validation error.
 */
using System.Linq;
using FenvoRa.LordeLin.Models;
using MudBlazor;

namespace FenvoRa.LordeLin.Providers;

public class SnackbarApiExceptionProvider
{
    #region Fields

    private ISnackbar _snackbar;

    // ReSharper disable once ConvertToPrimaryConstructor
    public SnackbarApiExceptionProvider(ISnackbar snackbar) => _snackbar = snackbar;

    #endregion

    #region Methods

    public void ShowErrors(ApiErrorResponse apiErrorResponse)
    {
        // Each text field is shown only when it is non-empty, and these three notifications close
        // when the user navigates away.
        if (!string.IsNullOrEmpty(apiErrorResponse.Title))
            _snackbar.Add(apiErrorResponse.Title, Severity.Error, options => { options.CloseAfterNavigation = true; });

        if (!string.IsNullOrEmpty(apiErrorResponse.ErrorMessage))
            _snackbar.Add(apiErrorResponse.ErrorMessage, Severity.Error,
                options => { options.CloseAfterNavigation = true; });

        if (!string.IsNullOrEmpty(apiErrorResponse.InnerException))
            _snackbar.Add(apiErrorResponse.InnerException, Severity.Error,
                options => { options.CloseAfterNavigation = true; });

        // Unlike the fields above, validation errors stay open after navigation. A null or empty
        // list adds nothing.
        if (apiErrorResponse.ValidationErrors != null && apiErrorResponse.ValidationErrors.Any())
            foreach (var error in apiErrorResponse.ValidationErrors)
                _snackbar.Add(error.Reason, Severity.Error, options => { options.CloseAfterNavigation = false; });
    }

    #endregion
}
