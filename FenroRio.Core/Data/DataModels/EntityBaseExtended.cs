/*
 * Base for stored entities. It adds a string id, nullable creation and update timestamps, a
 * deleted flag and a version string to ObservableModel, each written through its Set helper.
 */
using System;

namespace FenroRio.Core.Data.DataModels
{
	public class EntityBaseExtended : ObservableModel
	{
		/// <summary>
		/// Id is virtual, so a derived type can change how it is read or stored.
		/// </summary>
		string _id; public virtual string Id { get => _id; set => Set(ref _id, value); }
		/// <summary>
		/// The timestamps stay null until they are assigned.
		/// </summary>
		DateTimeOffset? _createdAt; public DateTimeOffset? CreatedAt { get => _createdAt; set => Set(ref _createdAt, value); }
		DateTimeOffset? _updatedAt; public DateTimeOffset? UpdatedAt { get => _updatedAt; set => Set(ref _updatedAt, value); }
		bool _deleted; public bool Deleted { get => _deleted; set => Set(ref _deleted, value); }
		string _version; public string Version { get => _version; set => Set(ref _version, value); }
	}
}
