/*
 * The kinds of e-mail the backend sends, each with its own template; the description is the name
 * the e-mail templates page shows.
 */
using System.ComponentModel;

namespace FenvoRa.Application.Shared.Emails
{
    public enum EmailType
    {
        [Description("Confirm Email")]
        ConfirmEmail = 1,

        [Description("Reset Password")]
        ResetPassword = 2,

        [Description("Change Email")]
        ChangeEmail = 3
    }
}
