using FenroRio.Core.Data.Commands;

using FenroRio.Core.Data.DataModels;

using FenroRio.Services;

using FenroRio.Services.Collaborator;

using FenroRio.ViewModels.Base;

using FenroRio.Views;

using GalaSoft.MvvmLight.Command;


using System.Collections.Generic;

using System.Linq;





namespace FenroRio.ViewModels
{
	public class CollaboratorUserLevelViewModelParameter
	{
		public CollaboratorUserLevelViewModelParameter()
		{
			CurrentCollaboratorUserLevel = new CollaboratorUserLevel()
			{
				Level = CollaboratorUserLevelType.Manager,
				IdentityReference = CollaboratorUserLevelIdentityReference.MobileAppUser
			};
			CollaboratorUserLevelPresentationList = new List<CollaboratorUserLevelPresentation>()
			{
				new CollaboratorUserLevelPresentation()
				{
					Level = CollaboratorUserLevelType.Manager,
					Name ="Gerente"
				},
					new CollaboratorUserLevelPresentation()
				{
					Level = CollaboratorUserLevelType.Owner,
					Name = "Dono"
				},
					new CollaboratorUserLevelPresentation()
				{
					Level = CollaboratorUserLevelType.Interested,
					Name = "Parte Interessada"
				}
			};
			SelectedCollaboratorUserLevelPresentation = CollaboratorUserLevelPresentationList.FirstOrDefault(x => x.Level == CollaboratorUserLevelType.Manager);
		}
		public CollaboratorUserLevel CurrentCollaboratorUserLevel { get; set; }
		public List<CollaboratorUserLevelPresentation> CollaboratorUserLevelPresentationList { get; set; }
		public CollaboratorUserLevelPresentation SelectedCollaboratorUserLevelPresentation { get; set; }

		public DataItem CurrentDataItem { get; set; }

	}
	public class CollaboratorUserLevelPresentation
	{
		public string Name { get; set; }
		public CollaboratorUserLevelType Level { get; set; }
	}
}
