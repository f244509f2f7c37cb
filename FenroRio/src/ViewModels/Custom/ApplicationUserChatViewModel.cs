/*
 * Drives a one-to-one chat screen with another user. On first arrival it clears state, makes sure
 * a relationship with that user exists, then pages in stored messages. The user can load older
 * pages and send new messages. Every server call goes through AccountService, and the
 * relationship's RelationId plus the selected user's Id identify the conversation when paging. A
 * loading flag keeps paging and sending from running at the same time, and the view supplies
 * RefreshScrollDown to be told when to scroll to the newest message.
 */
using GalaSoft.MvvmLight.Command;
using FenroRio.Core.Data.DataModels;
using FenroRio.Services.Account;
using FenroRio.ViewModels.Base;
using FenroRio.Views.Custom;
using Naylah.Core.Entities;
using Naylah.Core.Extensions;
using Naylah.Xamarin.Services.NavigationService;
using NavigationMode = Naylah.Xamarin.Services.NavigationService.NavigationMode;
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace FenroRio.ViewModels.Custom
{
    public class ApplicationUserChatViewModel : FenroRioViewModelBase
    {
        string _messageToSend;
        ApplicationUser _selectedUser;

        ApplicationUserRelationship _relationship;


        ObservableCollection<ChatMessage> _chatMessages = new ObservableCollection<ChatMessage>();

        public ApplicationUserChatViewModel()
        {
        }

        public string MessageToSend { get => _messageToSend; set => Set(ref _messageToSend, value); }

        public ApplicationUser SelectedUser { get => _selectedUser; set => Set(ref _selectedUser, value); }

        public ObservableCollection<ChatMessage> ChatMessages
        {
            get => _chatMessages; set => Set(ref _chatMessages, value);
        }

        public ApplicationUserRelationship Relationship { get => _relationship; set => Set(ref _relationship, value); }

        public override async Task OnNavigatedToAsync(object parameter, NavigationMode mode)
        {
            // The parameter is cast with as, so anything other than an ApplicationUser leaves
            // SelectedUser null. It is replaced on every navigation, but data reloads only on a
            // New navigation, so returning to the page keeps the loaded conversation.
            SelectedUser = (parameter as ApplicationUser);
            if (mode == NavigationMode.New)
            {
                await LoadData();
            }
        }

        private async Task LoadData()
        {
            try
            {
                IsBusy = true;
                // Resetting first gives a fresh empty collection, so the Count-based offset used
                // for paging starts again at zero.
                ResetProps();
                await LoadRelationship();
                LoadMoreChatMessages(true);
            }
            catch (Exception)
            {

                throw;
            }
            finally
            {
                IsBusy = false;


            }
        }

        private async Task LoadRelationship()
        {
            Relationship = await AccountService.GetRelationshipsByUserId(SelectedUser.Id);
            // If no relationship exists yet, one is created and then read back, so Relationship
            // holds a RelationId before messages are fetched with it.
            if (Relationship == null)
            {
                await AccountService.CreateRelationship(SelectedUser.Id);
                Relationship = await AccountService.GetRelationshipsByUserId(SelectedUser.Id);
            }

        }


        private void ResetProps()
        {
            MessageToSend = "";
            ChatMessages = new ObservableCollection<ChatMessage>();
        }

        public RelayCommand LoadMoreChatMessagesCommand
        {
            get
            {
                // A new command is built on each get. Its CanExecute only reads IsLoading, and
                // LoadMoreChatMessages repeats that check itself.
                return new RelayCommand(async () =>
                {
                    await LoadMoreChatMessages();
                }, () => !IsLoading);
            }
        }

        public Action RefreshScrollDown { get; set; }

        private async Task LoadMoreChatMessages(bool goDown = false)
        {
            if (IsLoading)

                return;

            try
            {
                SetIsLoading(true);
                // Page size is 20 and the offset is the number of messages already held; for
                // example, with 40 loaded the next call asks for 20 starting at 40.
                var messages = await AccountService.GetMessagesForCurrentUser(20, ChatMessages.Count, Relationship.RelationId, SelectedUser.Id);
                // Each item goes to index 0, so the batch lands before all existing messages and
                // in reverse of the order returned: [a, b, c] becomes c, b, a, followed by the
                // earlier list.
                messages.ForEach(x => { ChatMessages.Insert(0, x); });

                if (goDown)
                {
                    RefreshScrollDown?.Invoke();
                }
            }
            catch (Exception)
            {

                throw;
            }
            finally
            {
                SetIsLoading(false);
            }
        }

        public RelayCommand SendChatMessageCommand
        {
            get
            {
                return new RelayCommand(async () =>
                {
                    await SendChatMessage();
                }, () => !IsLoading);
            }
        }

        private async Task SendChatMessage()
        {
            if (IsLoading)
                return;

            if (string.IsNullOrEmpty(MessageToSend))
                return;

            try
            {
                SetIsLoading(true);
                var chatMessage = new ChatMessage()
                {
                    Text = MessageToSend,
                    IsIncoming = false,
                    Date = DateTime.Now,
                    SentBySelfUser = true
                };

                // The message is appended locally before the server push, so it appears at once.
                // If PushMessage throws, the message stays in the list and the input keeps its
                // text, because clearing happens only after the push.
                ChatMessages.Add(chatMessage);

                await AccountService.PushMessage(new SendAppUserMessageCommand()
                {
                    ToId = SelectedUser.Id,
                    Content = chatMessage.Text,
                });

                MessageToSend = "";

                RefreshScrollDown?.Invoke();
            }
            catch (Exception ex)
            {

                await FenroRio.Services.Dialog.DialogExceptionService.Show(ex);
            }
            finally
            {
                SetIsLoading(false);

            }
        }






    }
}
