namespace FenroRio.ViewModels
{
    /// <summary>
    /// Navigation parameter of a page opened from a menu structure: its title and the structure's
    /// target parameter.
    /// </summary>
    public class TargetPageParameter
    {
        public string PageTitle { get; set; }
        public object Parameter { get; set; }
    }
}
