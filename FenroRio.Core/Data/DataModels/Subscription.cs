/*
 * Links a named solution app subscription to a company and a solution through their id strings.
 */
namespace FenroRio.Core.Data.DataModels
{
	public class SubscriptionSolutionApp : EntityBaseExtended
	{
		string _companyId; public string CompanyId { get => _companyId; set => Set(ref _companyId, value); }
		string _name; public string Name { get => _name; set => Set(ref _name, value); }
		string _solutionId; public string SolutionId { get => _solutionId; set => Set(ref _solutionId, value); }
	}
}
