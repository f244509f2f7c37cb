/*
 * A Group has a title, a free-form Type string, an image URI and a list of SubGroups that starts
 * empty. Each SubGroup holds its own title, image URI and a GroupId string. TagExtensions.ToGroup
 * builds Groups with Type set to Tag.
 */
using System.Collections.Generic;

namespace FenroRio.Core.Data.DataModels
{
	public class Group : EntityBaseExtended
	{
		string _title; public string Title { get => _title; set => Set(ref _title, value); }
		List<SubGroup> _subGroups = new List<SubGroup>(); public List<SubGroup> SubGroups { get => _subGroups; set => Set(ref _subGroups, value); }
		string _type; public string Type { get => _type; set => Set(ref _type, value); }
		string _imageUri; public string ImageUri { get => _imageUri; set => Set(ref _imageUri, value); }
	}

	public class SubGroup : EntityBaseExtended
	{
		string _title; public string Title { get => _title; set => Set(ref _title, value); }
		string _groupId; public string GroupId { get => _groupId; set => Set(ref _groupId, value); }
		string _imageUri; public string ImageUri { get => _imageUri; set => Set(ref _imageUri, value); }
	}
}
