/*
 * Models a collaborator level on the data item named by DataItemId, pairing a
 * CollaboratorUserLevelType, an Identity string and a CollaboratorUserLevelIdentityReference.
 */
namespace FenroRio.Core.Data.DataModels
{
	public class CollaboratorUserLevel : EntityBaseExtended
	{
		CollaboratorUserLevelType _level; public CollaboratorUserLevelType Level { get => _level; set => Set(ref _level, value); }
		CollaboratorUserLevelIdentityReference _identityReference; public CollaboratorUserLevelIdentityReference IdentityReference { get => _identityReference; set => Set(ref _identityReference, value); }
		string _identity; public string Identity { get => _identity; set => Set(ref _identity, value); }
		string _dataItemId; public string DataItemId { get => _dataItemId; set => Set(ref _dataItemId, value); }
	}
}
