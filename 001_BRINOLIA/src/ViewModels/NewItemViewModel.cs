/*
 * Backs a form for a new item. Save is enabled only while both Text and Description contain
 * non-whitespace text, and both Save and Cancel leave the form by navigating back one level in
 * Shell.
 */
using BRINOLIA.Models;
using System;
using Xamarin.Forms;

namespace BRINOLIA.ViewModels
{
    public class NewItemViewModel : BaseViewModel
    {
        private string text;
        private string description;

        public NewItemViewModel()
        {
            SaveCommand = new Command(OnSave, ValidateSave);
            CancelCommand = new Command(OnCancel);
            // Every property change, including the two text fields, re-queries ValidateSave, so
            // the Save button's enabled state follows the input. For example, filling Text alone
            // keeps Save disabled until Description has text too.
            this.PropertyChanged +=
                (_, __) => SaveCommand.ChangeCanExecute();
        }

        private bool ValidateSave()
        {
            return !String.IsNullOrWhiteSpace(text)
                && !String.IsNullOrWhiteSpace(description);
        }

        public string Text
        {
            get => text;
            set => SetProperty(ref text, value);
        }

        public string Description
        {
            get => description;
            set => SetProperty(ref description, value);
        }

        public Command SaveCommand { get; }
        public Command CancelCommand { get; }

        private async void OnCancel()
        {
            // This will pop the current page off the navigation stack
            await Shell.Current.GoToAsync("..");
        }

        private async void OnSave()
        {
            // Each save gets a fresh Guid string as its Id, and Text and Description are copied
            // from the bound fields.
            Item newItem = new Item()
            {
                Id = Guid.NewGuid().ToString(),
                Text = Text,
                Description = Description
            };

            // This will pop the current page off the navigation stack
            await Shell.Current.GoToAsync("..");
        }
    }
}
