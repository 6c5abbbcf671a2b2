/*
 * One display row held as public fields, with Severity typed as a MudBlazor colour for styling.
 */
using MudBlazor;

namespace FenvoRa.LordeLin.Models.Dashboard
{
    internal class EarningReport
    {
        public string Avatar;
        public string Name;
        public string Title;
        public Color Severity;
        public string SeverityTitle;
        public string Salary;
    }
}
