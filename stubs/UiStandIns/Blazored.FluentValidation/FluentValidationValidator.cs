/*
 * Stand-in for Blazored.FluentValidation's FluentValidationValidator (the package is not served
 * here). Placed inside an EditForm, it validates the form's model with the IValidator<T> registered
 * for the model's type: the changed field on each change, the whole model on submit. Where no
 * validator is registered it does nothing.
 */
using FluentValidation;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;

namespace Blazored.FluentValidation
{
    public class FluentValidationValidator : ComponentBase
    {
        [CascadingParameter] private EditContext CurrentEditContext { get; set; }

        [Inject] private IServiceProvider ServiceProvider { get; set; }

        private ValidationMessageStore _messageStore;
        private IValidator _validator;

        protected override void OnInitialized()
        {
            var validatorType = typeof(IValidator<>).MakeGenericType(CurrentEditContext.Model.GetType());
            _validator = ServiceProvider.GetService(validatorType) as IValidator;
            if (_validator == null)
                return;

            _messageStore = new ValidationMessageStore(CurrentEditContext);
            CurrentEditContext.OnValidationRequested += (_, _) => Validate(null);
            CurrentEditContext.OnFieldChanged += (_, e) => Validate(e.FieldIdentifier);
        }

        private void Validate(FieldIdentifier? field)
        {
            var model = CurrentEditContext.Model;
            var result = _validator.Validate(new ValidationContext<object>(model));
            if (field == null)
                _messageStore.Clear();
            else
                _messageStore.Clear(field.Value);

            foreach (var error in result.Errors)
            {
                var identifier = new FieldIdentifier(model, error.PropertyName);
                if (field == null || identifier.Equals(field.Value))
                    _messageStore.Add(identifier, error.ErrorMessage);
            }
            CurrentEditContext.NotifyValidationStateChanged();
        }
    }
}
