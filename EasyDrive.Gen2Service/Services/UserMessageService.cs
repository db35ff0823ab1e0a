/*
 * Passes user message requests on to the notification view model. Messages are named by their
 * text, so a dismissal passes the same string that was shown. DismissAllUserMessages clears every
 * notification at once.
 */
using System;
using System.ComponentModel;
using EasyDrive.Gen2Service.ViewModels;

namespace EasyDrive.Gen2Service.Services
{
    public class UserMessageService :INotifyPropertyChanged
    {
        /// <summary>
        /// The attribute keeps the event's backing field out of serialization.
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        private readonly UserMessageViewModel _userMessageViewModel;

        public UserMessageService(UserMessageViewModel userMessageViewModel)
        {
            _userMessageViewModel = userMessageViewModel;
        }

        public virtual void ShowUserMessage(string userMessage)
        {
            _userMessageViewModel.AddNotification(userMessage);
        }

        public void DismissUserMessage(string userMessage)
        {
            _userMessageViewModel.DismissNotification(userMessage);
        }

        public void DismissAllUserMessages()
        {
            _userMessageViewModel.DismissAllNotifications();
        }

        public virtual void OnPropertyChanged(string propertyName)
        {
            // Copying the handler keeps the null check and the call on the same delegate.
            var handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
