/*
 * Tags carry presentation text and an image, can point to a selected data item, and relate to data
 * items and to child tags through relation entities. TagExtensions.ToGroup converts tags into
 * Group records.
 */
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;

namespace FenroRio.Core.Data.DataModels
{
	public class Tag : EntityBaseExtended
	{
		string _dataStoreId; public string DataStoreId { get => _dataStoreId; set => Set(ref _dataStoreId, value); }
		TagPresentation _presentation; public TagPresentation Presentation { get => _presentation; set => Set(ref _presentation, value); }
		DataItem _selectedDataItem; public DataItem SelectedDataItem { get => _selectedDataItem; set => Set(ref _selectedDataItem, value); }
		/// <summary>
		/// True until a data item is selected; not serialized.
		/// </summary>
		[JsonIgnore] public bool NotHasSelectedDataItem => SelectedDataItem == null;
	}

	public class TagDataItemRelation : EntityBaseExtended
	{
		/// <summary>
		/// Normal is the first member and so the default RelationType.
		/// </summary>
		public enum TagDataItemRelationType
		{
			Normal, Required, NotRequired
		}
		string _tagId; public string TagId { get => _tagId; set => Set(ref _tagId, value); }
		DataItem _dataItem; public DataItem DataItem { get => _dataItem; set => Set(ref _dataItem, value); }
		TagDataItemRelation.TagDataItemRelationType _relationType; public TagDataItemRelation.TagDataItemRelationType RelationType { get => _relationType; set => Set(ref _relationType, value); }
	}

	public class TagPresentation : ObservableModel
	{
		string _title; public string Title { get => _title; set => Set(ref _title, value); }
		string _description; public string Description { get => _description; set => Set(ref _description, value); }
		string _imageUri; public string ImageUri { get => _imageUri; set => Set(ref _imageUri, value); }
	}

	public class TagTagRelation : EntityBaseExtended
	{
		string _tagId; public string TagId { get => _tagId; set => Set(ref _tagId, value); }
		Tag _childTag; public Tag ChildTag { get => _childTag; set => Set(ref _childTag, value); }
	}

	public static class TagExtensions
	{
		/// <summary>
		/// Null input gives an empty list. Null and deleted tags are skipped, and each remaining
		/// tag becomes a Group with the tag's Id, its presentation title and image (null when
		/// Presentation is null), Type set to Tag by nameof, and an empty SubGroups list.
		/// </summary>
		public static List<Group> ToGroup(this IEnumerable<Tag> tags) => tags?.Where(t => t != null && !t.Deleted)
			.Select(t => new Group { Id = t.Id, Title = t.Presentation?.Title, ImageUri = t.Presentation?.ImageUri, Type = nameof(Tag), SubGroups = new List<SubGroup>() }).ToList() ?? new List<Group>();
	}
}
