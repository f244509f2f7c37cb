/*
 * Drives a step-by-step satisfaction survey screen. A new navigation loads data by title, and the
 * start command validates the contact fields before showing the first question. The next and back
 * commands move a numeric question id through the loaded list and store each reply in the survey's
 * Answers dictionary under keys such as "q1"; rating questions store the slider value minus one as
 * text. The send command records the final reply and the contact checkboxes as "1" or "0", submits
 * the survey, and navigates back on success.
 */
using FenroRio.Services.Custom.Soldevo;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using FenroRio.Extensions;
using FenroRio.Services.Custom.Soldevo.Models;
using FenroRio.Services.Dialog;
using FenroRio.ViewModels.Base;
using Naylah.Xamarin.Extensions;
using Naylah.Xamarin.Services.NavigationService;

namespace FenroRio.ViewModels.Custom.Soldevo
{
    public partial class SoldevoSatisfactionSurveyViewModel : FenroRioViewModelBase
    {
        readonly SoldevoService soldevoService;

        public SoldevoSatisfactionSurveyViewModel(SoldevoService _soldevoService)
        {
            soldevoService = _soldevoService;
        }

        public override async Task OnNavigatedToAsync(object parameter, NavigationMode mode)
        {
            // The parameter must be a string or null; any other type throws an
            // InvalidCastException here.
            var title = (string) parameter;

            // Only a new navigation loads data, so other navigation modes keep the survey in
            // progress.
            if (mode == NavigationMode.New){
                await LoadData(title);
                
            }
            
        }

        /// <summary>
        /// Refreshes AnswerDescription whenever RatingValue changes, because the description is
        /// computed from the rating.
        /// </summary>
        void SoldevoSatisfactionSurveyViewModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(RatingValue))
            {
                this.RaisePropertyChanged(()=>AnswerDescription);
            }
        }

        async Task LoadQuestions()
        {
            try
            {
                var result = await soldevoService.GetSatisfactionSurveyQuestions();
                // On a null result the previous list is kept, but the change notification is still
                // raised.
                if (result != null)
                    ListQuestion = result.ToObservableCollection();
                this.RaisePropertyChanged(() => ListQuestion);

            }
            catch (Exception ex)
            {
                await DialogExceptionService.Show(ex);
            }

        }

        /// <summary>
        /// The current question's reply is added here because AdvanceQuestion never runs for the
        /// last question; calling this again replaces the stored reply.
        /// </summary>
        async Task SendSurvey()
        {
            try
            {
                SetIsLoading(true);

                // Rating questions take their reply from the slider, so a RatingValue of 4 is sent
                // as "3".
                if (CurrentQuestion.MultipleChoice)
                {
                    CurrentQuestion.Reply = (RatingValue - 1).ToString();
                }

                CurrentSurvey.Answers[CurrentQuestion.QuestionId] = CurrentQuestion.Reply;
                // A null checkbox makes .Value throw; the catch below then shows the exception in
                // a dialog instead of sending.
                CurrentSurvey.AppraiserContactMail = BoxMailChecked.Value ? "1" : "0";
                CurrentSurvey.AppraiserContactPhone = BoxPhoneChecked.Value ? "1" : "0";

                var result = await soldevoService.SendSatisfactionSurvey(CurrentSurvey);

                if (result)
                {
                    await UserDialogService.AlertAsync("Formulário enviado com sucesso",
                        "Pesquisa");
                    await NavigateBack();
                }
                else
                {
                    await UserDialogService.AlertAsync(
                        "Não foi possível enviar o formulário, por favor tente novamente mais tarde.",
                        "Pesquisa");
                }
            }
            catch (Exception ex)
            {
                await DialogExceptionService.Show(ex);
            }
            finally
            {
                // Runs after success, failure and exceptions alike, so the loading indicator is
                // always cleared.
                SetIsLoading(false);
            }
        }

        async Task ShowGridQuestions()
        {
            if (await ValidateFields())
            {
                ShowQuestions = true;

                this.RaisePropertyChanged(() => ShowQuestions);

                // With firstExecution set, no reply is stored and the question for the current id,
                // normally 1, is just loaded.
                AdvanceQuestion(string.Empty, true);
            }
        }

        async Task<bool> ValidateFields()
        {
            var message = string.Empty;
            
            // Each failed check appends its own line, so the user sees all problems together in
            // one alert.
            if (string.IsNullOrEmpty(CurrentSurvey.ClinicId))
            {
                message += "Não foi possível identificar a qual clínica você pertence\n";
            }

            if (string.IsNullOrEmpty(CurrentSurvey.AppraiserName))
            {
                message += "Necessário informar o nome\n";
            }

            if (!CurrentSurvey.AppraiserMail.IsValidEmail())
            {
                message += "Email Inválido\n";
            }

            if (string.IsNullOrEmpty(message)) return true;

            await UserDialogService.AlertAsync(message, "Por favor verifique:");

            return false;
        }

        void GetQuestion()
        {
            // Questions are matched by comparing their string Id with the counter, so the ids need
            // to be "1", "2" and so on for each step to find one.
            var question = ListQuestion.Where(x => x.Id == CurrentQuestionId.ToString()).FirstOrDefault();
            if (question == null)
            {
                // With no match, CurrentQuestion is null and ButtonNextVisibility becomes false.
                this.CurrentQuestion = null;
                this.RaisePropertyChanged(() => ButtonNextVisibility);
                return;
            }

            // QuestionId gets the "q" prefix so it can serve as the key in CurrentSurvey.Answers.
            this.CurrentQuestion = new SoldevoSatisfactionQuestion
            {
                Question = question.Description,
                MultipleChoice = question.Type == "opt",
                QuestionId = "q" + CurrentQuestionId
            };

            // LastQuestion turns true when the counter reaches the list count; with 5 questions,
            // that happens at id 5, which hides the next button so the send step takes over.
            this.LastQuestion = ListQuestion.Count == CurrentQuestionId ? true : false;
            this.RaisePropertyChanged(() => ButtonNextVisibility);
        }

        void AdvanceQuestion(string reply, bool firstExecution = false)
        {
            if (!firstExecution)
            {
                // An empty reply keeps whatever text CurrentQuestion.Reply already holds.
                if (!string.IsNullOrEmpty(reply))
                {
                    CurrentQuestion.Reply = reply;
                }

                // For rating questions the slider overrides any reply passed in.
                if (CurrentQuestion.MultipleChoice)
                {
                    CurrentQuestion.Reply = (RatingValue - 1).ToString();
                }

                // Add throws if the key already exists, which is why BackQuestion removes the
                // entry for the question it returns to.
                CurrentSurvey.Answers.Add(CurrentQuestion.QuestionId, CurrentQuestion.Reply);

                CurrentQuestionId++;

                // The slider is reset to 1 for the next question; AnswerDescription shows 1 as the
                // not-applicable text.
                RatingValue = 1;
            }

            this.RaisePropertyChanged(() => RatingValue);

            GetQuestion();
        }

        void BackQuestion()
        {
            // From question 1, going back leaves the question grid instead of changing the id.
            if (CurrentQuestionId > 1)
            {
                if (LastQuestion)
                {
                    // Drops any reply for the last question that SendSurvey may already have
                    // stored through its indexer.
                    CurrentSurvey.Answers.Remove("q" + CurrentQuestionId);
                }

                CurrentQuestionId--;

                // A missing key yields a default pair whose Value is null.
                var answer = CurrentSurvey.Answers.Where(x => x.Key == "q" + CurrentQuestionId).FirstOrDefault();

                // The stored reply is turned back into a slider value: "3" becomes 4, while a
                // missing or non-numeric reply such as typed text resets it to 1.
                RatingValue = answer.Value != null && double.TryParse(answer.Value, out var storedRating) ? storedRating + 1 : 1;

                // The entry is removed so that AdvanceQuestion can Add it again without a
                // duplicate-key exception.
                CurrentSurvey.Answers.Remove("q" + CurrentQuestionId);
            }
            else
            {
                this.ShowQuestions = false;
                this.RaisePropertyChanged(() => ShowQuestions);
            }

            this.RaisePropertyChanged(() => RatingValue);

            GetQuestion();
        }

        void ResetProps()
        {
            ListQuestion = new ObservableCollection<SoldevoSatisfactionSurveyQuestion>();
            // The null-conditional chain leaves ClinicId null when there is no current user or
            // clinic, and ValidateFields then reports that error.
            CurrentSurvey = new SoldevoSatisfactionSurvey { ClinicId = SoldevoService.CurrentSoldevoUser?.Clinic?.Id };
            ShowQuestions = false;
            CurrentQuestion = new SoldevoSatisfactionQuestion();
            CurrentQuestionId = 1;
            BoxMailChecked = false;
            BoxPhoneChecked = false;
            RatingValue = 1;
        }

        #region binding

        /// <summary>
        /// Each read builds a new RelayCommand; the async lambda is fire-and-forget, and SendSurvey
        /// handles its own errors.
        /// </summary>
        public GalaSoft.MvvmLight.Command.RelayCommand SendSurveyCommand
        {
            get
            {
                return new GalaSoft.MvvmLight.Command.RelayCommand(
                async () =>
                {
                    await SendSurvey();
                });
            }
        }

        public GalaSoft.MvvmLight.Command.RelayCommand StartSurveyCommand
        {
            get
            {
                return new GalaSoft.MvvmLight.Command.RelayCommand(
                async () =>
                {
                    await ShowGridQuestions();
                });
            }
        }

        /// <summary>
        /// The command parameter is the reply passed to AdvanceQuestion; rating questions ignore
        /// it.
        /// </summary>
        public GalaSoft.MvvmLight.Command.RelayCommand<String> AdvanceQuestionCommand
        {
            get
            {
                return new GalaSoft.MvvmLight.Command.RelayCommand<String>(
                    (s) =>
                    {
                        AdvanceQuestion(s);
                    });
            }
        }

        public GalaSoft.MvvmLight.Command.RelayCommand BackQuestionCommand
        {
            get
            {
                return new GalaSoft.MvvmLight.Command.RelayCommand(
                    () =>
                    {
                        BackQuestion();
                    });
            }
        }

        ObservableCollection<SoldevoSatisfactionSurveyQuestion> _listQuestion;

        public ObservableCollection<SoldevoSatisfactionSurveyQuestion> ListQuestion
        {
            get { return _listQuestion; }
            set { Set(ref _listQuestion, value); }
        }

        SoldevoSatisfactionSurvey _currentSurvey;
        public SoldevoSatisfactionSurvey CurrentSurvey
        {
            get => _currentSurvey;
            set => Set(ref _currentSurvey, value);
        }

        bool? _boxMailChecked;
        public bool? BoxMailChecked
        {
            get => _boxMailChecked;
            set => Set(ref _boxMailChecked, value);
        }

        bool? _boxPhoneChecked;
        public bool? BoxPhoneChecked
        {
            get => _boxPhoneChecked;
            set => Set(ref _boxPhoneChecked, value);
        }


        bool _showQuestions;

        public bool ShowQuestions
        {
            get => _showQuestions;
            set => Set(ref _showQuestions, value);
        }

        /// <summary>
        /// True only while a question is loaded and that question is not the last one.
        /// </summary>
        public bool ButtonNextVisibility
        {
            get
            {
                if (CurrentQuestion == null)
                    return false;

                // False on the last question, where the send command replaces the next button.
                return LastQuestion == false ? true : false;
            }
        }

        bool _lastQuestion = false;

        public bool LastQuestion
        {
            get => _lastQuestion;
            set { Set(ref _lastQuestion, value); }
        }

        private int _currentQuestionId;
        public int CurrentQuestionId
        {
            get
            {
                return _currentQuestionId;
            }
            set
            {
                Set(ref _currentQuestionId, value);
            }
        }

        private SoldevoSatisfactionQuestion _currentQuestion;
        public SoldevoSatisfactionQuestion CurrentQuestion
        {
            get { return _currentQuestion; }
            set { Set(ref _currentQuestion, value); }
        }

        private double _ratingValue;
        public double RatingValue
        {
            get { return _ratingValue; }
            set { Set(ref _ratingValue, value); }
        }

        /// <summary>
        /// Maps slider values 2 to 5 to satisfaction labels; 1 and any other value, including a
        /// fractional one such as 2.5, fall to the not-applicable text.
        /// </summary>
        public string AnswerDescription
        {
            get
            {
                try
                {

                    var value = RatingValue;
                    switch (value)
                    {
                        case 2:
                            return "Muito Insatisfeito";
                        case 3:
                            return "Insatisfeito";
                        case 4:
                            return "Satisfeito";
                        case 5:
                            return "Muito Satisfeito";
                        default:
                            return "Não utilizado / Não se aplica";
                    }
                }
                catch (Exception)
                {
                    return "Não utilizado / Não se aplica";
                }


            }
        }
        #endregion


        
    }

    /// <summary>
    /// Holds the question shown on screen and the reply being built for it; QuestionId is the
    /// "q"-prefixed Answers key, not the list item's Id.
    /// </summary>
    public class SoldevoSatisfactionQuestion
    {
        public SoldevoSatisfactionQuestion()
        {
        }

        public string Question { get; set; }

        public string QuestionId { get; set; }

        public string Reply { get; set; }

        /// <summary>
        /// Set when the source question's type is "opt"; such questions take their reply from
        /// RatingValue minus one.
        /// </summary>
        public bool MultipleChoice { get; set; }
    }
}
