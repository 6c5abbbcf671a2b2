/*
 * Makes ErrorBoundary's protected CurrentException publicly readable; it is null while no error is
 * held.
 */
using Microsoft.AspNetCore.Components.Web;

namespace FenvoRa.LordeLin.Shared;

public class DErrorBoundary : ErrorBoundary
{

    public new Exception? CurrentException
    {
        get
        {
            return base.CurrentException;
        }
    }
}
