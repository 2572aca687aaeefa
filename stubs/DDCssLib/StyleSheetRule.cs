// Plain stand-in for DDCssLib (the ActiveReports style sheets, not served by any registry): a named style rule, with
// only the members the project calls. The report stand-in does not apply styles.
namespace DDCssLib
{
    public class StyleSheetRule
    {
        public StyleSheetRule(string definicion, string nombre)
        {
        }

        public StyleSheetRule(string definicion, string nombre, string baseDe)
        {
        }
    }
}
