/*
 * Holds the breadcrumb trail the current page sets and tells the layout when it changes.
 */
namespace FenvoRa.LordeLin.Contracts.Services;

public interface IBreadcrumbService
{
    event EventHandler BreadcrumbChanged;

    List<BreadcrumbItem> BreadcrumbItems { get; }

    void SetBreadcrumbItems(List<BreadcrumbItem> breadcrumbItems);
}
