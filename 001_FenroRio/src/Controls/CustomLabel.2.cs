namespace FenroRio.Controls
{
    /// <summary>
    /// Named sizes that CustomLabel maps to actual font sizes.
    /// </summary>
    public enum CustomLabelFontSize
    {
        Title,
        Subtitle,
        Default,
        Micro,
        Small,
        Medium,
        Large
    }

    public enum CustomLabelColor
    {
        Primary,
        Secondary,
        Accent,
        White,
        OnPrimaryColor,
        OnAccentColor
    }

    /// <summary>
    /// Named colors for icons, resolved against the app style.
    /// </summary>
    public enum IconColor
    {
        White,
        Accent,
        OnAccentColor,
        OnPrimaryColor,
        PrimaryColor,
        SecondaryColor
    }
}
