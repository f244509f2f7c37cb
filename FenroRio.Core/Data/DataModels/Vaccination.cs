/*
 * One vaccination record as an observable entity: optional animal weight and dose, vaccine name,
 * notes, the person responsible and the next due date, linked to a data item both by id and by
 * object.
 */
using System;

namespace FenroRio.Core.Data.DataModels
{
	public class VaccinationCard : EntityBaseExtended
	{
		decimal? _animalWeight; public decimal? AnimalWeight { get => _animalWeight; set => Set(ref _animalWeight, value); }
		decimal? _dose; public decimal? Dose { get => _dose; set => Set(ref _dose, value); }
		string _dataItemId; public string DataItemId { get => _dataItemId; set => Set(ref _dataItemId, value); }
		DataItem _dataItem; public DataItem DataItem { get => _dataItem; set => Set(ref _dataItem, value); }
		/// <summary>
		/// NextDate is non-nullable, so an unset date reads as DateTime default, which Text.Date
		/// turns into empty text.
		/// </summary>
		DateTime _nextDate; public DateTime NextDate { get => _nextDate; set => Set(ref _nextDate, value); }
		string _observation; public string Observation { get => _observation; set => Set(ref _observation, value); }
		string _responsible; public string Responsible { get => _responsible; set => Set(ref _responsible, value); }
		string _vaccineName; public string VaccineName { get => _vaccineName; set => Set(ref _vaccineName, value); }
	}
}
