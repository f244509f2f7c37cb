/*
 * An observable command holding the recipient id and the text of a message to an app user.
 */
using FenroRio.Core.Data;

namespace FenroRio.Services.Account
{
	public class SendAppUserMessageCommand : ObservableModel
	{
		string _toId; public string ToId { get => _toId; set => Set(ref _toId, value); }
		string _content; public string Content { get => _content; set => Set(ref _content, value); }
	}
}
