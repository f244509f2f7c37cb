/*
 * Holds customization settings: which data-item actions are visible, which profile field an
 * application requires, and a default price for each data-item type. ActivityVisible and
 * CustomizationVisible nest as Activity.ActionDataItem.
 */
using System.Collections.Generic;

namespace FenroRio.Core.Data.DataModels
{
	public class ActivityVisible : ObservableModel
	{
		public enum ActionTypeDataitem
		{
			Create, Edit, Delete, Share
		}
		/// <summary>
		/// Starts null, so readers may see either a null list or an empty one.
		/// </summary>
		List<ActivityVisible.ActionTypeDataitem> _actionDataItem; public List<ActivityVisible.ActionTypeDataitem> ActionDataItem { get => _actionDataItem; set => Set(ref _actionDataItem, value); }
	}

	public class AllowedInteraction : ObservableModel
	{
	}

	public class CustomizationAppUserProfile : EntityBaseExtended
	{
		string _applicationId; public string ApplicationId { get => _applicationId; set => Set(ref _applicationId, value); }
		ProfileField _type; public ProfileField Type { get => _type; set => Set(ref _type, value); }
		/// <summary>
		/// Required applies to the single ProfileField in Type, so each required field is its own
		/// entity.
		/// </summary>
		bool _required; public bool Required { get => _required; set => Set(ref _required, value); }
	}

	public class CustomizationDataItem : EntityBaseExtended
	{
		string _dataStoreId; public string DataStoreId { get => _dataStoreId; set => Set(ref _dataStoreId, value); }
		string _dataItemType; public string DataItemType { get => _dataItemType; set => Set(ref _dataItemType, value); }
		DataItemPriceInfo _defaultPrice; public DataItemPriceInfo DefaultPrice { get => _defaultPrice; set => Set(ref _defaultPrice, value); }
	}

	public class CustomizationVisible : ObservableModel
	{
		ActivityVisible _activity; public ActivityVisible Activity { get => _activity; set => Set(ref _activity, value); }
	}
}
