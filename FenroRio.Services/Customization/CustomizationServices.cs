/*
 * Three customization services. The profile query takes its scope from the current application,
 * data-item customizations are scoped by store and type, and a personalized item is looked up by
 * three keys.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace FenroRio.Services.Customization
{
    using FenroRio.Core.Data.DataModels;
    using FenroRio.Services.Application;

    public class CustomizationAppUserProfileService : EntityService<CustomizationAppUserProfile>
    {
        /// <summary>
        /// Read at query time, so the current application must already be loaded.
        /// </summary>
        readonly ApplicationService applicationService;

        public CustomizationAppUserProfileService(FenroRioServiceClient client, ApplicationService applicationService) : base(client, "CustomizationAppUserProfiles")
        {
            this.applicationService = applicationService;
        }

        /// <summary>
        /// The scope is null until LoadApplicationData has run.
        /// </summary>
        public Task<List<CustomizationAppUserProfile>> GetAllByApplicationId() => Query(scope: ("ApplicationId", applicationService.CurrentApplication?.Id));
    }

    public class CustomizationDataItemService : EntityService<CustomizationDataItem>
    {
        public CustomizationDataItemService(FenroRioServiceClient client) : base(client, "CustomizationDataItems")
        {
        }

        /// <summary>
        /// Both pairs are passed together as the scope, one per data store and item type.
        /// </summary>
        public Task<List<CustomizationDataItem>> GetAllByDataStoreIdAndReferency(string dataStoreId, string dataItemType)
            => Query(scope: new (string, object)[] { ("DataStoreId", dataStoreId), ("DataItemType", dataItemType) });
    }

    public class PersonalizedDataItemService : EntityService<PersonalizedDataItem>
    {
        public PersonalizedDataItemService(FenroRioServiceClient client) : base(client, "PersonalizedDataItems")
        {
        }

        /// <summary>
        /// Returns the first match on all three pairs, with referency passed as its enum value.
        /// </summary>
        public Task<PersonalizedDataItem> GetByReferency(CustomizationReferencyDescription referency, string dataItemType, string applicationId)
            => First(("Referency", referency), ("DataItemType", dataItemType), ("ApplicationId", applicationId));
    }
}
