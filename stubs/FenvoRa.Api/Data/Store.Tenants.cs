/*
 * The tenants of the multi-tenant setup: one, "demo", whose super admin is the seeded admin. A
 * tenant's Id is the subdomain the client is opened on.
 */
namespace FenvoRa.Api.Data
{
    public partial class Store
    {
        public List<Tenant> Tenants { get; } = [];

        partial void SeedTenants()
        {
            Tenants.Add(new Tenant { Id = "demo", Name = "Demo" });
            FindUser("admin@example.com").IsSuperAdmin = true;
        }
    }

    public class Tenant
    {
        public string Id { get; set; }
        public string Name { get; set; }
    }
}
