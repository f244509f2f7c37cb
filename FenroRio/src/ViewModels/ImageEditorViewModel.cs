/*
 * Holds the image-editing request passed in on navigation: the source image, the cut shape and a
 * command. A default, empty request is used when none is passed.
 */
using FenroRio.ViewModels.Base;
using Naylah.Xamarin.Services.NavigationService;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace FenroRio.ViewModels
{
    public class ImageEditorViewModel : FenroRioViewModelBase
    {
        #region Props

        private ImageEditorParameter _currentParameter;
        public ImageEditorParameter CurrentParameter
        {
            get { return _currentParameter; }
            set { Set(ref _currentParameter, value); }
        }


        private string _currentImage;
        public string CurrentImage
        {
            get { return _currentImage; }
            set { Set(ref _currentImage, value); }
        }









        #endregion




        #region OnNavigated
        public override async Task OnNavigatedToAsync(object parameter, NavigationMode mode)
        {
            // A null parameter becomes a new request whose image, cut type and command are all
            // left at their defaults.
            CurrentParameter = (ImageEditorParameter)parameter ?? new ImageEditorParameter();
        }

        #endregion



    }




    public class ImageEditorParameter
    {
        public ImageSource ImageSource { get; set; }

        public CutType CutType { get; set; }

        public Command Command { get; set; }
    }
}
