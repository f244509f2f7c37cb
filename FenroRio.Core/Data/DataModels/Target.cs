/*
 * A navigation target: TargetInfo names the page, its order type and the navigation type through
 * enums, and Parameter carries an extra string alongside them.
 */
namespace FenroRio.Core.Data.DataModels
{
	public class Target : ObservableModel
	{
		TargetInfo _targetInfo; public TargetInfo TargetInfo { get => _targetInfo; set => Set(ref _targetInfo, value); }
		string _parameter; public string Parameter { get => _parameter; set => Set(ref _parameter, value); }
	}

	public class TargetInfo : ObservableModel
	{
		PageNameType _page; public PageNameType Page { get => _page; set => Set(ref _page, value); }
		PageOrderType _orderType; public PageOrderType OrderType { get => _orderType; set => Set(ref _orderType, value); }
		NavigationType _navigationType; public NavigationType NavigationType { get => _navigationType; set => Set(ref _navigationType, value); }
	}
}
