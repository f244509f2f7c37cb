using FenroRio.ViewModels;
using Xamarin.Forms;

namespace FenroRio.Services.NativeApiAccess
{
    /// <summary>
    /// Sends the picked image through the image editor; CommandSave receives the edited file path.
    /// </summary>
    public class WithEditor
    {
        public CutType CutType { get; set; }

        public Command<string> CommandSave { get; set; }
    }
}
