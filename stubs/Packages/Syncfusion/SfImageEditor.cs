// Stand-in for Syncfusion.SfImageEditor.XForms: shows the given image with a crop/save toolbar; saving writes the image to a file and raises ImageSaved.
using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Resources;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Syncfusion.SfImageEditor.XForms
{
    public enum ImageEditorElements { None }

    public class ToolbarSettings
    {
        public Color BackgroundColor { get; set; } = Color.Default;
        public Color TextColor { get; set; } = Color.Default;
    }

    public class ImageSavedEventArgs : EventArgs
    {
        public ImageSavedEventArgs(string location) => Location = location;
        public string Location { get; }
    }

    public class ImageLoadedEventArgs : EventArgs { }

    public static class ImageEditorResourceManager
    {
        /// <summary>
        /// Ignored by this stub, so the toolbar captions stay fixed, whereas Syncfusion looks its
        /// strings up through this manager.
        /// </summary>
        public static ResourceManager Manager { get; set; }
    }

    public class SfImageEditor : ContentView
    {
        public static readonly BindableProperty SourceProperty = BindableProperty.Create(nameof(Source), typeof(ImageSource), typeof(SfImageEditor), null,
            propertyChanged: (b, o, n) => ((SfImageEditor)b).Load());

        static readonly HttpClient http = new HttpClient();
        readonly Image image = new Image { VerticalOptions = LayoutOptions.FillAndExpand };
        readonly Label cropping = new Label { IsVisible = false };
        readonly StackLayout toolbar = new StackLayout { Orientation = StackOrientation.Horizontal };
        ToolbarSettings toolbarSettings = new ToolbarSettings();
        byte[] data;

        public SfImageEditor()
        {
            toolbar.Children.Add(new Button { Text = "Recortar", StyleId = "Crop", Command = new Command(() => ToggleCropping()) });
            toolbar.Children.Add(new Button { Text = "Salvar", StyleId = "Save", Command = new Command(Save) });
            Content = new StackLayout { Children = { image, cropping, toolbar } };
        }

        public ImageSource Source { get => (ImageSource)GetValue(SourceProperty); set => SetValue(SourceProperty, value); }
        /// <summary>
        /// Stored but never read here, so rotation is not limited as it is in Syncfusion.
        /// </summary>
        public ImageEditorElements RotatableElements { get; set; }

        public ToolbarSettings ToolbarSettings
        {
            get => toolbarSettings;
            set
            {
                toolbarSettings = value ?? new ToolbarSettings();
                toolbar.BackgroundColor = toolbarSettings.BackgroundColor;
                foreach (var button in toolbar.Children.OfType<Button>()) button.TextColor = toolbarSettings.TextColor;
            }
        }

        public event EventHandler<ImageSavedEventArgs> ImageSaved;
        public event EventHandler<ImageLoadedEventArgs> ImageLoaded;

        /// <summary>
        /// Only shows a caption: no crop rectangle appears and the image is never cropped, unlike
        /// Syncfusion's editor.
        /// </summary>
        public void ToggleCropping() => ShowCropping("Recorte livre");

        public void ToggleCropping(float x, float y) => ShowCropping($"Recorte {x}:{y}");

        void ShowCropping(string text)
        {
            cropping.IsVisible = !cropping.IsVisible || cropping.Text != text;
            cropping.Text = text;
        }

        public void SetToolbarItemVisibility(string toolbarItemNames, bool isVisible)
        {
            var names = toolbarItemNames.Split(',').Select(n => n.Trim());
            foreach (var item in toolbar.Children.Where(c => names.Contains(c.StyleId, StringComparer.OrdinalIgnoreCase))) item.IsVisible = isVisible;
        }

        async void Load()
        {
            var source = Source;
            image.Source = source;
            data = null;
            byte[] bytes = null;
            try { bytes = await Read(source); }
            catch (Exception) { }
            Device.BeginInvokeOnMainThread(() =>
            {
                if (source != Source || bytes == null) return;
                data = bytes;
                ImageLoaded?.Invoke(this, new ImageLoadedEventArgs());
            });
        }

        static async Task<byte[]> Read(ImageSource source)
        {
            var stream = source is FileImageSource file ? File.OpenRead(file.File)
                : source is StreamImageSource streamSource ? await streamSource.Stream(CancellationToken.None)
                : source is UriImageSource uri ? await http.GetStreamAsync(uri.Uri) : null;
            if (stream == null) return null;
            using (stream)
            using (var memory = new MemoryStream())
            {
                await stream.CopyToAsync(memory);
                return memory.ToArray();
            }
        }

        /// <summary>
        /// Writes the bytes as they were loaded, with no edits applied, to a temp folder rather
        /// than to the device's picture store that Syncfusion saves to.
        /// </summary>
        void Save()
        {
            if (data == null) return;
            var folder = Path.Combine(Path.GetTempPath(), "ImageEditor");
            Directory.CreateDirectory(folder);
            var location = Path.Combine(folder, $"{DateTime.Now:yyyyMMddHHmmssfff}{(data.Length > 3 && data[0] == 0x89 && data[1] == 'P' ? ".png" : ".jpg")}");
            File.WriteAllBytes(location, data);
            ImageSaved?.Invoke(this, new ImageSavedEventArgs(location));
        }
    }
}
