/*
 * Options bag for a CustomLabel; every styling property is nullable, so callers set only what they
 * need, as the AboutPage labels do by giving just Text and FontColor.
 */
using FenroRio.Controls;
using FenroRio.Helpers;
using Xamarin.Forms;

public class CustomLabelParameter
{
    public string Text { get; set; }
    public FontHelper.FontType? FontType { get; set; }
    public CustomLabelFontSize? FontSize { get; set; }
    public CustomLabelColor? FontColor { get; set; }
    public TextAlignment? VerticalTextAlign { get; set; }
    public TextAlignment? HorizontalTextAlignment { get; set; }
    public LineBreakMode? LineBreakMode{ get; set; }
    public Xamarin.Forms.Color? FontColorXamarin { get; set; }
    public CustomLabelParameter() { }
}
