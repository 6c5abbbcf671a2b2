/*
 * Requires a non-empty tenant name with the localized resource message; Cascade Stop ends this
 * property's rule chain at the first failure.
 */
using FenvoRa.AppResources;
using FluentValidation;

namespace FenvoRa.LordeLin.Features.Tenants.Commands.CreateTenant
{
    public class CreateTenantCommandValidator : AbstractValidator<CreateTenantCommand>
    {
        public CreateTenantCommandValidator()
        {
            RuleFor(v => v.Name).Cascade(CascadeMode.Stop)
                .NotEmpty().WithMessage(Resource.Tenant_name_is_required);
        }
    }
}
