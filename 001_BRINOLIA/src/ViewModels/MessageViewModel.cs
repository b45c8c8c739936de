/*
 * Backs a popup that shows one message. The constructor stores the text in MessageError, and
 * CloseCommand pops the topmost Rg.Plugins popup with animation.
 */
using Rg.Plugins.Popup.Services;
using System;
using Xamarin.Forms;

namespace BRINOLIA.ViewModels
{
    public class MessageViewModel : BaseViewModel
    {
        public string MessageError { get; set; }

        public Command CloseCommand { get; }

        public MessageViewModel(string message)
        {
            MessageError = message;
            CloseCommand = new Command(Close);
        }

        public async void Close(object obj)
        {
            await PopupNavigation.Instance.PopAsync(true);
        }
    }
}
