/*
 * Extends an MVC select-list item with an object of extra HTML attributes for rendering.
 */
using System.Web.Mvc;

namespace EVVETIA.Objects.Proxies.Common.Controls
{
    public class ExtendedSelectListItem : SelectListItem
    {
        public object HtmlAttributes { get; set; }
    }
}
