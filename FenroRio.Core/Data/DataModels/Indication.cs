/*
 * Ties a data item, an application and an application user to an Identity string of a given kind,
 * with an Accept flag. The JsonIgnore helpers are computed on read and not serialized.
 */
using Newtonsoft.Json;

namespace FenroRio.Core.Data.DataModels
{
	public class Indication : EntityBaseExtended
	{
		string _dataItemId; public string DataItemId { get => _dataItemId; set => Set(ref _dataItemId, value); }
		string _applicationId; public string ApplicationId { get => _applicationId; set => Set(ref _applicationId, value); }
		string _applicationUserId; public string ApplicationUserId { get => _applicationUserId; set => Set(ref _applicationUserId, value); }
		string _identity; public string Identity { get => _identity; set => Set(ref _identity, value); }
		bool _accept; public bool Accept { get => _accept; set => Set(ref _accept, value); }
		[JsonIgnore] public bool NotAccept => !Accept;
		IndicationIdentityType _indicationIdentityType; public IndicationIdentityType IndicationIdentityType { get => _indicationIdentityType; set => Set(ref _indicationIdentityType, value); }
		/// <summary>
		/// Phone and Mobile both count as phone identities; only Email counts as an email identity.
		/// </summary>
		[JsonIgnore] public bool IsPhoneIdentity => IndicationIdentityType == IndicationIdentityType.Phone || IndicationIdentityType == IndicationIdentityType.Mobile;
		[JsonIgnore] public bool IsEmailIdentity => IndicationIdentityType == IndicationIdentityType.Email;
	}
}
