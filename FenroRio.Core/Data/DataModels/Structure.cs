/*
 * Configures a navigation entry with a title, icon, target, terms of use, index and menu position,
 * limited to the user groups listed in TargetGroups.
 */
using System.Collections.Generic;
using System.Linq;

namespace FenroRio.Core.Data.DataModels
{
	public class StructureConfiguration : EntityBaseExtended
	{
		public enum StructurePosition
		{
			BottomMenu, HamburuerMenu, Middle
		}
		List<string> _targetGroups = new List<string>(); public List<string> TargetGroups { get => _targetGroups; set => Set(ref _targetGroups, value); }
		string _title; public string Title { get => _title; set => Set(ref _title, value); }
		FontIcon _icon; public FontIcon Icon { get => _icon; set => Set(ref _icon, value); }
		Target _target; public Target Target { get => _target; set => Set(ref _target, value); }
		int _index; public int Index { get => _index; set => Set(ref _index, value); }
		TermsOfUse _termsOfUse; public TermsOfUse TermsOfUse { get => _termsOfUse; set => Set(ref _termsOfUse, value); }
		StructureConfiguration.StructurePosition _position; public StructureConfiguration.StructurePosition Position { get => _position; set => Set(ref _position, value); }
		/// <summary>
		/// Deleted entries are hidden. A null or empty TargetGroups shows the entry to everyone,
		/// even a null user. Otherwise the user needs at least one group whose Id is listed, and a
		/// user without groups does not see the entry.
		/// </summary>
		public bool IsVisible(ApplicationUser user) => !Deleted && (TargetGroups == null || TargetGroups.Count == 0 || (user?.Groups?.Any(g => TargetGroups.Contains(g.Id)) ?? false));
	}
}
