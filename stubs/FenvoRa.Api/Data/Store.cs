/*
 * The stand-in's in-memory data. It starts with what a fresh backend has: the roles, one admin and
 * one trader (their sign-in is given in the README), the KYC settings and the e-mail template
 * types; everything else is made through the client's pages. Each area keeps its lists in its own
 * part of this class; callers lock the store while they read or change it.
 */
using Microsoft.AspNetCore.Identity;

namespace FenvoRa.Api.Data
{
    public partial class Store
    {
        public static readonly string[] RoleNames = ["Admin", "Manager", "ViolationManager", "Accountant", "Trader"];

        public List<User> Users { get; } = [];

        public PasswordHasher<User> PasswordHasher { get; } = new();

        /// <summary>
        /// Held while a request reads or changes the data.
        /// </summary>
        public SemaphoreSlim Gate { get; } = new(1, 1);

        public Store()
        {
            AddUser("admin@example.com", "Admin123!", "Ada", "Admin", "Admin");
            AddUser("trader@example.com", "Trader123!", "Tom", "Trader", "Trader");
            SeedKycSettings();
            SeedEmailTemplates();
            SeedTenants();
        }

        partial void SeedKycSettings();

        partial void SeedEmailTemplates();

        partial void SeedTenants();

        public User AddUser(string email, string password, string name, string surname, string role)
        {
            var user = new User { Email = email, UserName = email, Name = name, Surname = surname, EmailConfirmed = true, Roles = [role] };
            if (password != null)
                user.PasswordHash = PasswordHasher.HashPassword(user, password);
            Users.Add(user);
            return user;
        }

        public User FindUser(string idOrEmail) =>
            Users.FirstOrDefault(u => u.Id.ToString() == idOrEmail || string.Equals(u.Email, idOrEmail, StringComparison.OrdinalIgnoreCase));
    }

    public class User
    {
        public Guid Id { get; set; } = Guid.NewGuid();
        public string Email { get; set; }
        public string UserName { get; set; }
        public string Name { get; set; }
        public string Surname { get; set; }
        public string JobTitle { get; set; }
        public string PhoneNumber { get; set; }
        public string AvatarUri { get; set; }
        public string PasswordHash { get; set; }
        public bool EmailConfirmed { get; set; }
        public List<string> Roles { get; set; } = [];
        public DateTime CreatedOn { get; set; } = DateTime.UtcNow;
        public string RefreshToken { get; set; }
        public bool TwoFactorEnabled { get; set; }
        public string AuthenticatorKey { get; set; }
        public List<string> RecoveryCodes { get; set; } = [];
        public bool IsSuperAdmin { get; set; }
        public byte[] AvatarImage { get; set; }
        public string AvatarContentType { get; set; }

        public string FullName => $"{Name} {Surname}".Trim();
    }
}
