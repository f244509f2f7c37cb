/*
 * A single observable string property, Imagem, that raises PropertyChanged when set to a new
 * value.
 */
namespace FenroRio.Core.Data.Presentation
{
	public class IntroductionApp : ObservableModel
	{
		string _imagem; public string Imagem { get => _imagem; set => Set(ref _imagem, value); }
	}
}
