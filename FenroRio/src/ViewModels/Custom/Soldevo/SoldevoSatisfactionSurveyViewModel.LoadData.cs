/*
 * Sets the page title while the change handler is still attached, then resets state with it
 * detached and loads the questions between setting and clearing the loading flag.
 */
using System.Threading.Tasks;

namespace FenroRio.ViewModels.Custom.Soldevo
{
    public partial class SoldevoSatisfactionSurveyViewModel
    {
        private async Task LoadData(string title)
        {
            SetIsLoading(true);
            PageTitle = title;
            PropertyChanged -= SoldevoSatisfactionSurveyViewModel_PropertyChanged;
            ResetProps();
            PropertyChanged += SoldevoSatisfactionSurveyViewModel_PropertyChanged;
            await LoadQuestions();
            SetIsLoading(false);
        }
    }
}
