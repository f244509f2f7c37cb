/*
 * A publication targets a data item, the feed or another target type. Most of its display text
 * comes from the linked DataItem, whose schedule, delivery info and distance supply the open-now,
 * hours and delivery labels. Each label is null when the data it needs is missing.
 */
using Newtonsoft.Json;

namespace FenroRio.Core.Data.DataModels
{
	public class Publication : EntityBaseExtended
	{
		string _dataItemId; public string DataItemId { get => _dataItemId; set => Set(ref _dataItemId, value); }
		DataItem _dataItem; public DataItem DataItem { get => _dataItem; set => Set(ref _dataItem, value); }
		string _htmlUri; public string HtmlUri { get => _htmlUri; set => Set(ref _htmlUri, value); }
		PublicationTargetType _targetType; public PublicationTargetType TargetType { get => _targetType; set => Set(ref _targetType, value); }
		string _dataStoreId; public string DataStoreId { get => _dataStoreId; set => Set(ref _dataStoreId, value); }
		bool _showOnFeed; public bool ShowOnFeed { get => _showOnFeed; set => Set(ref _showOnFeed, value); }
		/// <summary>
		/// Description and image data start as new instances instead of null.
		/// </summary>
		DataItemDescription _description = new DataItemDescription(); public DataItemDescription Description { get => _description; set => Set(ref _description, value); }
		ApplicationUser _createdBy; public ApplicationUser CreatedBy { get => _createdBy; set => Set(ref _createdBy, value); }
		MediaImageData _mediaImageData = new MediaImageData(); public MediaImageData MediaImageData { get => _mediaImageData; set => Set(ref _mediaImageData, value); }
		/// <summary>
		/// True for every TargetType except DataItem; this is the same test as IsPublication.
		/// </summary>
		[JsonIgnore] public bool NotIsDornerexType => TargetType != PublicationTargetType.DataItem;
		[JsonIgnore] public bool NotIsFeedType => !IsFeedType;
		[JsonIgnore] public bool IsFeedType => TargetType == PublicationTargetType.Feed;
		[JsonIgnore] public string DistancePresentation => DataItem?.DistanceFromActualLocation?.Presentation;
		/// <summary>
		/// Null without a DataItem or DeliveryInfo. InHands selects hand delivery; otherwise the
		/// label is delivery to the address.
		/// </summary>
		[JsonIgnore] public string DeliveryInfo => DataItem?.DeliveryInfo == null ? null : DataItem.DeliveryInfo.InHands ? "Entrega em mãos" : "Entrega no endereço";
		/// <summary>
		/// Null without a schedule; otherwise reflects Schedule.AvailableNow, which is worked out
		/// against the schedule's own time zone on each read.
		/// </summary>
		[JsonIgnore] public string OperatingNowPresentation => DataItem?.Schedule == null ? null : DataItem.Schedule.AvailableNow ? "Aberto agora" : "Fechado agora";
		/// <summary>
		/// The pattern match fails on null, so having no configuration for today gives null.
		/// Otherwise the label shows the start and end hours chosen by
		/// Schedule.ScheduleConfigOfTheDay.
		/// </summary>
		[JsonIgnore] public string OperatingTimePresentation => DataItem?.Schedule?.ScheduleConfigOfTheDay is ScheduleConfigOfTheDay today ? $"Hoje: {Text.Hour(today.StartTime)} - {Text.Hour(today.EndTime)}" : null;
		bool _showMessageBlockIfNotOperating; public bool ShowMessageBlockIfNotOperating { get => _showMessageBlockIfNotOperating; set => Set(ref _showMessageBlockIfNotOperating, value); }
		[JsonIgnore] public bool NotIsPublication => !IsPublication;
		[JsonIgnore] public bool IsPublication => TargetType != PublicationTargetType.DataItem;
		[JsonIgnore] public string FirstAddressPresentation => DataItem?.FirstAddressPresentation;
		[JsonIgnore] public string CreatedByPresentation => CreatedBy?.FullName;
		[JsonIgnore] public string OperatingPresentation => DataItem?.OperatingPresentation;
	}
}
