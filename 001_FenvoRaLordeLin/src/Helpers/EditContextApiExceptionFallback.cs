/*
 * Sits inside an EditForm and puts the validation errors a server answered with on the form's
 * fields, so they show beside the inputs as the form's own errors do. An error is cleared when its
 * field changes or the form is validated again.
 */
using FenvoRa.LordeLin.Models;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;

namespace FenvoRa.LordeLin.Helpers
{
    public class EditContextApiExceptionFallback : ComponentBase
    {
        [CascadingParameter] private EditContext CurrentEditContext { get; set; }

        private ValidationMessageStore _messageStore;

        protected override void OnInitialized()
        {
            _messageStore = new ValidationMessageStore(CurrentEditContext);
            CurrentEditContext.OnValidationRequested += (_, _) => { _messageStore.Clear(); CurrentEditContext.NotifyValidationStateChanged(); };
            CurrentEditContext.OnFieldChanged += (_, e) => { _messageStore.Clear(e.FieldIdentifier); CurrentEditContext.NotifyValidationStateChanged(); };
        }

        public void PopulateFormErrors(ApiErrorResponse apiErrorResponse)
        {
            _messageStore.Clear();
            foreach (var error in apiErrorResponse?.ValidationErrors ?? [])
                _messageStore.Add(CurrentEditContext.Field(error.Name ?? string.Empty), error.Reason);
            CurrentEditContext.NotifyValidationStateChanged();
        }
    }
}
