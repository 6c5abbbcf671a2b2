/*
 * Template filling over the dashboard hub: the test page sends a template and the values for its
 * placeholders and gets the filled text back.
 */
using FenvoRa.Api.Data;
using Microsoft.AspNetCore.SignalR;

namespace FenvoRa.Api.Hubs
{
    public partial class DashboardHub
    {
        public string ParserFluentExample(string template, Dictionary<string, object> data)
        {
            try
            {
                return TemplateFiller.Fill(template, data ?? []);
            }
            catch (ArgumentException e)
            {
                throw new HubException(e.Message);
            }
        }
    }
}
