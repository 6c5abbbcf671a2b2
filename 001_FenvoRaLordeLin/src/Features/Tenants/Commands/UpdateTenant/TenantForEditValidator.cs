/*
 * Validates the TenantForEdit form model, not the update command, and requires a non-empty name
 * with the same localized message used on creation.
 */
using FenvoRa.AppResources;
using FluentValidation;

namespace FenvoRa.LordeLin.Features.Tenants.Commands.UpdateTenant
{
    public class TenantForEditValidator : AbstractValidator<Queries.GetTenantForEdit.TenantForEdit>
    {
        public TenantForEditValidator()
        {
            RuleFor(v => v.Name).Cascade(CascadeMode.Stop)
                .NotEmpty().WithMessage(Resource.Tenant_name_is_required);
        }
    }
}
