/*
 * Observable shapes for a place autocomplete answer: a list of predictions, each pairing a place
 * id with description text for display. The list has no initializer, so it is null until assigned.
 */
using System.Collections.Generic;
using FenroRio.Core.Data;

namespace FenroRio.Services.ExternalDependence.Location
{
	public class GooglePlaceAutoCompletePrediction : ObservableModel
	{
		string _placeId; public string PlaceId { get => _placeId; set => Set(ref _placeId, value); }
		string _description; public string Description { get => _description; set => Set(ref _description, value); }
	}

	public class GooglePlaceAutoCompleteResult : ObservableModel
	{
		List<GooglePlaceAutoCompletePrediction> _autoCompletePlaces; public List<GooglePlaceAutoCompletePrediction> AutoCompletePlaces { get => _autoCompletePlaces; set => Set(ref _autoCompletePlaces, value); }
	}
}
