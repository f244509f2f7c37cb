/*
 * Builds a two-stage satisfaction survey screen: a contact form with a start button, then a
 * question screen that takes either free text or a five-star rating and offers back, next and send
 * buttons. Every input is bound to the view model, and every button tap runs one of its commands.
 * Both stages sit in the same cell of the root grid, and visibility bindings on ShowQuestions
 * decide which one is seen. The whole control tree and all bindings are created in OnCreate.
 */
using Syncfusion.SfRating.XForms;
using Syncfusion.XForms.Buttons;
using Xamarin.Forms;
using FenroRio.Controls;
using FenroRio.Converters;
using FenroRio.Helpers;
using FenroRio.ViewModels.Custom.Soldevo;

namespace FenroRio.Views.Custom.Soldevo
{
    public class SoldevoSatisfactionSurveyPage : ContentPageDataBase<SoldevoSatisfactionSurveyViewModel>
    {
        public SoldevoSatisfactionSurveyPage() : base(true)  {}

        /// <summary>
        /// Builds all controls and bindings in one pass and assigns the tree to Content at the end.
        /// No control is kept in a field, so the page changes later only through the view model's
        /// bound properties.
        /// </summary>
        public override void OnCreate()
        {
            SetBinding(TitleProperty, CreateBinding(x => x.PageTitle));

            // Each contact field is bound two-way to a property of CurrentSurvey, so typing writes
            // straight into the survey object the view model holds. The trailing string is the
            // caption passed to CustomSfTextInputLayout.
            var workEntry = new CustomSfTextInputLayout(new CustomEntry
            {
                ReturnType = ReturnType.Next,
            }.Assign(x => x.SetBinding(Entry.TextProperty, CreateBinding(x => x.CurrentSurvey.AppraiserName, BindingMode.TwoWay))), "Nome");

            var positionEntry = new CustomSfTextInputLayout(new CustomEntry
            {
                ReturnType = ReturnType.Next,
            }.Assign(x => x.SetBinding(Entry.TextProperty, CreateBinding(x => x.CurrentSurvey.AppraiserPosition, BindingMode.TwoWay))), "Cargo");

            var mailEntry = new CustomSfTextInputLayout(new CustomEntry
            {
                ReturnType = ReturnType.Next,
                Keyboard = Keyboard.Email
            }.Assign(x => x.SetBinding(Entry.TextProperty, CreateBinding(x => x.CurrentSurvey.AppraiserMail, BindingMode.TwoWay))), "Email");

            // Done marks the end of the keyboard chain, and no Completed handler is attached to
            // this field.
            var phoneEntry = new CustomSfTextInputLayout(new CustomEntry
            {
                ReturnType = ReturnType.Done,
                Keyboard = Keyboard.Telephone
            }.Assign(x => x.SetBinding(Entry.TextProperty, CreateBinding(x => x.CurrentSurvey.AppraiserPhone, BindingMode.TwoWay))), "Telefone");

            // Pressing return moves focus down the form in display order: name, position, mail,
            // then phone. Each handler focuses the entry inside the next layout through
            // InnerElement.
            workEntry.InnerElement.Completed += (s, e) => { positionEntry.InnerElement.Focus(); };
            positionEntry.InnerElement.Completed += (s, e) => { mailEntry.InnerElement.Focus(); };
            mailEntry.InnerElement.Completed += (s, e) => { phoneEntry.InnerElement.Focus(); };


            var informationsPage = new StackLayout()
            {
                Children =
                {
                    workEntry,
                    positionEntry,
                    mailEntry,
                    phoneEntry,
                    new Label
                    {
                        Text = "Melhor forma para contato",
                        FontSize = 15,
                        Margin = new Thickness(0,0,0,10)
                    },
                    new StackLayout()
                    {
                        Orientation = StackOrientation.Horizontal,
                        Spacing = 10,
                        Children =
                        {
                            new SfCheckBox
                            {
                                // The two checkboxes are bound to separate view model flags,
                                // BoxMailChecked and BoxPhoneChecked. Nothing here links them, so
                                // both can be checked at once.
                                Text = "Email"
                            }.Assign(x => x.SetBinding(Syncfusion.XForms.Buttons.ToggleButton.IsCheckedProperty, CreateBinding(x => x.BoxMailChecked, BindingMode.TwoWay))),
                            new SfCheckBox
                            {
                                Text = "Telefone"
                            }.Assign(x => x.SetBinding(Syncfusion.XForms.Buttons.ToggleButton.IsCheckedProperty, CreateBinding(x => x.BoxPhoneChecked, BindingMode.TwoWay)))

                        }
                    }

                }
            };





            // Each navigation button is a ButtonStackLayout whose tap behaviour calls a view model
            // command's Execute with a null parameter. CanExecute is not checked by this wrapper.
            var btnStart = new ButtonStackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
            }.Assign(x => x.LabelButton.Text = "Iniciar");
            btnStart.Behaviors.Add(new TapViewBehavior
            {
                Command = new Command(() =>
                {
                    Vm.StartSurveyCommand.Execute(null);
                })
            });

            var btnSend = new ButtonStackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
            }.Assign(x => x.LabelButton.Text = "Enviar");
            btnSend.Behaviors.Add(new TapViewBehavior
            {
                Command = new Command(() =>
                {
                    Vm.SendSurveyCommand.Execute(null);
                })
            });
            // Send is shown only while LastQuestion is true. Next follows ButtonNextVisibility,
            // and Back has no visibility binding, so it stays visible throughout the question
            // stage.
            btnSend.SetBinding(IsVisibleProperty, CreateBinding(x => x.LastQuestion));



            var nextBtn = new ButtonStackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
            }.Assign(x => x.LabelButton.Text = "Próximo");
            nextBtn.Behaviors.Add(new TapViewBehavior
            {
                Command = new Command(() =>
                {
                    Vm.AdvanceQuestionCommand.Execute(null);
                })
            });
            nextBtn.SetBinding(IsVisibleProperty, CreateBinding(x => x.ButtonNextVisibility));

            var backBtn = new ButtonStackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
            }.Assign(x => x.LabelButton.Text = "Voltar");
            backBtn.Behaviors.Add(new TapViewBehavior
            {
                Command = new Command(() =>
                {
                    Vm.BackQuestionCommand.Execute(null);
                })
            });


            // The star row gives the form all the spare height. The auto row sizes to the start
            // button and keeps it at the bottom of the grid.
            var gridSurvey = new Grid()
            {
                Padding = 10.As<double>(),
                RowDefinitions =
                {
                    new RowDefinition
                    {
                        Height = GridLength.Star
                    },
                    new RowDefinition
                    {
                        Height = GridLength.Auto
                    },
                }
            };
            // The form grid's visibility comes from ShowQuestions through
            // InverseBoolToVisibilityConverter. The question grid binds the same flag directly,
            // which lets one flag switch between the two stages.
            gridSurvey.SetBinding(IsVisibleProperty, CreateBinding(x => x.ShowQuestions, converter: new InverseBoolToVisibilityConverter()));

            gridSurvey.Children.Add(informationsPage, 0, 0);
            gridSurvey.Children.Add(btnStart, 0, 1);



            var questionLabel = new Label
            {
                FontSize = 20,
                TextColor = Color.Black,
                Margin = new Thickness(0, 0, 0, 20)
            };
            // The header follows CurrentQuestion.Question. Changing the question in the view model
            // changes the text, the editor and the star control together.
            questionLabel.SetBinding(Label.TextProperty, CreateBinding(x => x.CurrentQuestion.Question));

            var editor = new Editor
            {
                Placeholder = "Opcional",
                Keyboard = Keyboard.Text,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(0, 10, 0, 0)
            };
            // The free-text reply is written two-way into the current question's Reply, so the
            // answer stays with that question object.
            editor.SetBinding(Editor.TextProperty, CreateBinding(x => x.CurrentQuestion.Reply, BindingMode.TwoWay));
            // The editor appears for questions whose MultipleChoice is false, and the rating
            // control is bound to the same flag directly. As a result, each question shows either
            // the editor or the stars.
            editor.SetBinding(IsVisibleProperty, CreateBinding(x => x.CurrentQuestion.MultipleChoice, converter: new InverseBoolToVisibilityConverter()));

            var questionPage = new StackLayout()
            {
                Children =
                {
                   questionLabel,
                   PageHelper.GenerateLine(),
                   editor
                }
            };

            var buttonsNav = new StackLayout()
            {
                Orientation = StackOrientation.Horizontal,
                Children =
                {
                   backBtn,
                   nextBtn,
                   btnSend
                }
            };

            // The control shows five stars. Its value is bound two-way to RatingValue on the view
            // model itself, not to a property of CurrentQuestion.
            var ratingPage = new SfRating()
            {
                ItemCount = 5
            };
            ratingPage.SetBinding(SfRating.ValueProperty, CreateBinding(x => x.RatingValue, BindingMode.TwoWay));
            ratingPage.SetBinding(IsVisibleProperty, CreateBinding(x => x.CurrentQuestion.MultipleChoice));


            var questionStack = new StackLayout();
            questionStack.Spacing = 10;
            questionStack.Children.Add(ratingPage);
            // AnswerDescription from the view model is shown below the stars in black, through the
            // label helper.
            questionStack.Children.Add(PageHelper.GenerateLabelWithDescription(new PageHelper.LabelWithDescriptionCommand
            {
                BindingValue = CreateBinding(x => x.AnswerDescription),
                ValueColor = Color.Black
            }));


            // Three rows hold the question header and editor at their natural height, the rating
            // block in the remaining space, and the navigation bar at the bottom.
            var gridQuestion = new Grid()
            {
                RowDefinitions =
                {
                    new RowDefinition
                    {
                        Height = GridLength.Auto
                    },
                    new RowDefinition
                    {
                        Height = GridLength.Star
                    },
                    new RowDefinition
                    {
                        Height = GridLength.Auto
                    },
                }
            };
            gridQuestion.SetBinding(IsVisibleProperty, CreateBinding(x => x.ShowQuestions));

            gridQuestion.Children.Add(questionPage, 0, 0);
            gridQuestion.Children.Add(questionStack, 0, 1);
            gridQuestion.Children.Add(buttonsNav, 0, 2);

            // Neither child is given a row or column, so both land in cell 0,0 and overlap. Only
            // the visibility bindings keep a single stage on screen.
            Content = new Grid
            {
                Padding = 5.As<double>(),
                Children = { gridSurvey, gridQuestion }
            };
        }
    }
}
