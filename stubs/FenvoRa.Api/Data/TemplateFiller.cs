/*
 * Fills a template's {{Name}} placeholders from named values with the Fluid (Liquid) engine; the
 * e-mail templates' preview and the dashboard hub's ParserFluentExample both use it.
 */
using Fluid;

namespace FenvoRa.Api.Data
{
    public static class TemplateFiller
    {
        private static readonly FluidParser Parser = new();

        /// <summary>
        /// The reason the text is not a valid template, or null when it is.
        /// </summary>
        public static string Check(string template) =>
            Parser.TryParse(template ?? string.Empty, out _, out var error) ? null : error;

        /// <summary>
        /// The template with each placeholder replaced by its value; a placeholder without a value
        /// becomes empty. Throws ArgumentException when the template does not parse.
        /// </summary>
        public static string Fill(string template, IDictionary<string, object> values)
        {
            if (!Parser.TryParse(template ?? string.Empty, out var parsed, out var error))
                throw new ArgumentException(error, nameof(template));

            var context = new TemplateContext();
            foreach (var (name, value) in values)
                context.SetValue(name, value);
            return parsed.Render(context);
        }
    }
}
