/*
 * The signed-in user's profile as the profile form edits it.
 */
namespace FenvoRa.LordeLin.Features.Identity.Manage.Queries.GetUser
{
    public class CurrentUserForEdit
    {
        public string Email { get; set; }
        public string Name { get; set; }
        public string Surname { get; set; }
        public string JobTitle { get; set; }
        public string PhoneNumber { get; set; }
    }
}
