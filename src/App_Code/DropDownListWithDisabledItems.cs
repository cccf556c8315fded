using System.Web.UI;
using System.Web.UI.WebControls;

// Mono's DropDownList renders a disabled ListItem as a plain option; this one marks it disabled,
// as ASP.NET does (web.config maps asp:DropDownList to it).
public class DropDownListWithDisabledItems : DropDownList
{
    protected override void RenderContents(HtmlTextWriter writer)
    {
        foreach (ListItem item in Items)
            if (!item.Enabled) item.Attributes["disabled"] = "disabled";
        base.RenderContents(writer);
    }
}
