/*
 * The profile fields the signed-in user may change; the e-mail is changed on its own tab.
 */
namespace FenvoRa.LordeLin.Features.Identity.Manage.Commands.UpdateUserProfile
{
    public class UpdateUserProfileCommand
    {
        public string Name { get; set; }
        public string Surname { get; set; }
        public string JobTitle { get; set; }
        public string PhoneNumber { get; set; }
    }
}
