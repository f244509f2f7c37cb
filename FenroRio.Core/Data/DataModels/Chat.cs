/*
 * Models one chat message: its text, its date, the relation it belongs to, and two direction
 * flags, IsIncoming and SentBySelfUser, which this class stores independently.
 */
using System;

namespace FenroRio.Core.Data.DataModels
{
	public class ChatMessage : ObservableModel
	{
		string _relationId; public string RelationId { get => _relationId; set => Set(ref _relationId, value); }
		string _text; public string Text { get => _text; set => Set(ref _text, value); }
		bool _isIncoming; public bool IsIncoming { get => _isIncoming; set => Set(ref _isIncoming, value); }
		DateTime _date; public DateTime Date { get => _date; set => Set(ref _date, value); }
		bool _sentBySelfUser; public bool SentBySelfUser { get => _sentBySelfUser; set => Set(ref _sentBySelfUser, value); }
	}
}
