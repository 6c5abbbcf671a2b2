/*
 * Keeps the breadcrumb trail of the current page for the layout.
 */
namespace FenvoRa.LordeLin.Services;

public class BreadcrumbService : IBreadcrumbService
{
    public event EventHandler BreadcrumbChanged;

    public List<BreadcrumbItem> BreadcrumbItems { get; private set; } = [];

    public void SetBreadcrumbItems(List<BreadcrumbItem> breadcrumbItems)
    {
        BreadcrumbItems = breadcrumbItems;
        BreadcrumbChanged?.Invoke(this, EventArgs.Empty);
    }
}
