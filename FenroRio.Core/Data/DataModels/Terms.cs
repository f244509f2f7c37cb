/*
 * Observable entity records for terms of use and for a user's acceptance of them. TermsOfUse holds
 * the terms either as inline text or as a URL, and two computed flags tell which is present;
 * TermsOfUseAccepted stores a reference id and the acceptance time.
 */
using System;
using Newtonsoft.Json;

namespace FenroRio.Core.Data.DataModels
{
	public class TermsOfUse : EntityBaseExtended
	{
		string _titleInTerms; public string TitleInTerms { get => _titleInTerms; set => Set(ref _titleInTerms, value); }
		string _terms; public string Terms { get => _terms; set => Set(ref _terms, value); }
		string _animationInTerms; public string AnimationInTerms { get => _animationInTerms; set => Set(ref _animationInTerms, value); }
		[JsonIgnore] public bool IsWebSite => !string.IsNullOrWhiteSpace(UrlTerms);
		string _urlTerms; public string UrlTerms { get => _urlTerms; set => Set(ref _urlTerms, value); }
		/// <summary>
		/// Whitespace-only UrlTerms and Terms both count as absent; neither flag is serialized, and
		/// setting UrlTerms or Terms raises change events only for those names, not for these
		/// flags.
		/// </summary>
		[JsonIgnore] public bool HasTerms => IsWebSite || !string.IsNullOrWhiteSpace(Terms);
		DateTime _lastUpdate; public DateTime LastUpdate { get => _lastUpdate; set => Set(ref _lastUpdate, value); }
	}

	public class TermsOfUseAccepted : EntityBaseExtended
	{
		public enum TypeTerm
		{
			Menu
		}
		string _referencyId; public string ReferencyId { get => _referencyId; set => Set(ref _referencyId, value); }
		DateTimeOffset _date; public DateTimeOffset Date { get => _date; set => Set(ref _date, value); }
	}
}
