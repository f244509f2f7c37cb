/*
 * Opens the parameter's image in a Syncfusion editor that is stripped down to cropping, at the
 * aspect ratio the parameter asks for. On save, it passes the saved image's location back through
 * the parameter's command and then navigates back.
 */
using Xamarin.Forms;
using FenroRio.ViewModels;
using FenroRio.Helpers;
using Syncfusion.SfImageEditor.XForms;

namespace FenroRio.Views
{	
	public class ImageEditorPage : ContentPageDataBase<ImageEditorViewModel>
	{
		public ImageEditorPage() : base(true)
		{
        }

		public override void OnCreate()
		{
            Title = "Editor de imagem";

            // Rotation of added elements is turned off, and the toolbar takes the app's accent
            // colors.
            var editor = new SfImageEditor() { RotatableElements = ImageEditorElements.None,
                ToolbarSettings = new ToolbarSettings() { BackgroundColor = StyleKit.AccentColor, TextColor = StyleKit.TextColorOfAccentColor } };

            editor.ImageSaved += (sender, args) =>
            {
                // The command runs before GoBack, so the caller receives the location before this
                // page leaves.
                Vm.CurrentParameter.Command.Execute(args.Location);
                Vm.NavigationService.GoBack();
            };

            editor.ImageLoaded += (sender, args) =>
            {
                // A Square cut starts cropping at 1:1 and a Wide cut at 16:9. Any other value
                // starts cropping with no fixed ratio.
                switch (Vm.CurrentParameter.CutType)
                {
                    case CutType.Square:
                        editor.ToggleCropping(1, 1);
                        break;
                    case CutType.Wide:
                        editor.ToggleCropping(16, 9);
                        break;
                    default:
                        editor.ToggleCropping();
                        break;
                }
            };

            // Passing false hides every toolbar item named in this list, which leaves the cropping
            // tools.
            editor.SetToolbarItemVisibility("Back, Text, Add, TextColor, FontFamily, Arial, Noteworthy, Marker Felt, Bradley Hand, SignPainter, Opacity, Path, StrokeThickness, Colors, Opacity, Shape, Rectangle, StrokeThickness, Circle, Arrow, free, original, 3:1, 3:2, 4:3, 5:4,9:16, Reset, Undo, Redo, Rotate", false);

            editor.SetBinding(SfImageEditor.SourceProperty, CreateBinding(vm => vm.CurrentParameter.ImageSource));

            Content = editor;
        }				
	}
}
