/*
 * Observable data shapes for a pet-clinic service: clinic and medic registrations, pet owners with
 * their pets and contacts, sample collection requests, medical reports with a header and per-exam
 * result lines, a password change form and a satisfaction survey. Every stored property goes
 * through ObservableModel.Set, so a bound view sees each change. Only a few members add logic:
 * SoldevoPetFull maps a boolean Active onto the integer Inactive, SoldevoResponsibleFull copies
 * itself into a new instance, and SoldevoUser tells clinic accounts apart by whether Clinic is
 * set.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Newtonsoft.Json;
using FenroRio.Core.Data;

namespace FenroRio.Services.Custom.Soldevo.Models
{
	/// <summary>
	/// One result line of an exam inside SoldevoMedicalReport.Attributes. Result, Unity and
	/// ReferenceValue are plain strings, so values are kept as given and nothing here parses them
	/// or compares a result with its reference; Position and Type are bare integers with no meaning
	/// assigned in this code.
	/// </summary>
	public class MedicalReportAttribute : ObservableModel
	{
		int _position; public int Position { get => _position; set => Set(ref _position, value); }
		int _type; public int Type { get => _type; set => Set(ref _type, value); }
		string _result; public string Result { get => _result; set => Set(ref _result, value); }
		string _unity; public string Unity { get => _unity; set => Set(ref _unity, value); }
		string _referenceValue; public string ReferenceValue { get => _referenceValue; set => Set(ref _referenceValue, value); }
		string _name; public string Name { get => _name; set => Set(ref _name, value); }
	}

	/// <summary>
	/// A summary row for listing reports, carrying only the date, status, protocol and the lighter
	/// pet and responsible types, which hold id and name or name only. MedicalReportDate is
	/// non-nullable, so an unset date reads as DateTime default and, if formatted with Text.Date,
	/// shows as empty text.
	/// </summary>
	public class MedicalReportListPresentation : ObservableModel
	{
		DateTime _medicalReportDate; public DateTime MedicalReportDate { get => _medicalReportDate; set => Set(ref _medicalReportDate, value); }
		string _status; public string Status { get => _status; set => Set(ref _status, value); }
		string _protocol; public string Protocol { get => _protocol; set => Set(ref _protocol, value); }
		SoldevoPetBase _pet; public SoldevoPetBase Pet { get => _pet; set => Set(ref _pet, value); }
		SoldevoResponsibleBase _responsible; public SoldevoResponsibleBase Responsible { get => _responsible; set => Set(ref _responsible, value); }
	}

	/// <summary>
	/// A note with a message and a level, both free strings; no set of allowed levels is defined
	/// here.
	/// </summary>
	public class MedicalReportObservation : ObservableModel
	{
		string _message; public string Message { get => _message; set => Set(ref _message, value); }
		string _level; public string Level { get => _level; set => Set(ref _level, value); }
	}

	/// <summary>
	/// A complete report: one header plus the list of exams, each exam with its own result lines.
	/// Neither member has an initializer, so both are null on a new instance until assigned.
	/// </summary>
	public class ResponseMedicalReport : ObservableModel
	{
		List<SoldevoMedicalReport> _medicalReportList; public List<SoldevoMedicalReport> MedicalReportList { get => _medicalReportList; set => Set(ref _medicalReportList, value); }
		ResponseMedicalReportHeader _header; public ResponseMedicalReportHeader Header { get => _header; set => Set(ref _header, value); }
	}

	/// <summary>
	/// Clinic, medic, patient and owner details for the top of a report. IssueDate, RequisitionDate
	/// and PatientAge are strings rather than DateTime or numbers, so they are shown as received
	/// and Text's date helpers cannot format them without parsing first.
	/// </summary>
	public class ResponseMedicalReportHeader : ObservableModel
	{
		string _clinicID; public string ClinicID { get => _clinicID; set => Set(ref _clinicID, value); }
		string _patientId; public string PatientId { get => _patientId; set => Set(ref _patientId, value); }
		string _protocol; public string Protocol { get => _protocol; set => Set(ref _protocol, value); }
		string _clinicName; public string ClinicName { get => _clinicName; set => Set(ref _clinicName, value); }
		string _clinicAdress; public string ClinicAdress { get => _clinicAdress; set => Set(ref _clinicAdress, value); }
		string _clinicCity; public string ClinicCity { get => _clinicCity; set => Set(ref _clinicCity, value); }
		string _clinicDistrict; public string ClinicDistrict { get => _clinicDistrict; set => Set(ref _clinicDistrict, value); }
		string _clinicStateProvince; public string ClinicStateProvince { get => _clinicStateProvince; set => Set(ref _clinicStateProvince, value); }
		string _clinicPhone; public string ClinicPhone { get => _clinicPhone; set => Set(ref _clinicPhone, value); }
		string _clinicFax; public string ClinicFax { get => _clinicFax; set => Set(ref _clinicFax, value); }
		string _issueDate; public string IssueDate { get => _issueDate; set => Set(ref _issueDate, value); }
		string _requisitionDate; public string RequisitionDate { get => _requisitionDate; set => Set(ref _requisitionDate, value); }
		string _medicName; public string MedicName { get => _medicName; set => Set(ref _medicName, value); }
		string _medicPhone; public string MedicPhone { get => _medicPhone; set => Set(ref _medicPhone, value); }
		string _medicRegister; public string MedicRegister { get => _medicRegister; set => Set(ref _medicRegister, value); }
		string _patientName; public string PatientName { get => _patientName; set => Set(ref _patientName, value); }
		string _patientAge; public string PatientAge { get => _patientAge; set => Set(ref _patientAge, value); }
		string _patientSex; public string PatientSex { get => _patientSex; set => Set(ref _patientSex, value); }
		string _race; public string Race { get => _race; set => Set(ref _race, value); }
		string _specie; public string Specie { get => _specie; set => Set(ref _specie, value); }
		string _responsibleName; public string ResponsibleName { get => _responsibleName; set => Set(ref _responsibleName, value); }
	}

	/// <summary>
	/// A clinic account's registration: legal and trade names, company and state or municipal
	/// registrations, address, contact people and phones, and the medics working there. Medics is a
	/// plain List, so adding or removing a medic raises no PropertyChanged; only assigning a new
	/// list does.
	/// </summary>
	public class SoldevoClinic : ObservableModel
	{
		string _id; public string Id { get => _id; set => Set(ref _id, value); }
		string _password; public string Password { get => _password; set => Set(ref _password, value); }
		bool _registerAnalysis; public bool RegisterAnalysis { get => _registerAnalysis; set => Set(ref _registerAnalysis, value); }
		string _city; public string City { get => _city; set => Set(ref _city, value); }
		string _district; public string District { get => _district; set => Set(ref _district, value); }
		string _adress; public string Adress { get => _adress; set => Set(ref _adress, value); }
		string _stateProvince; public string StateProvince { get => _stateProvince; set => Set(ref _stateProvince, value); }
		string _postalCode; public string PostalCode { get => _postalCode; set => Set(ref _postalCode, value); }
		List<SoldevoMedic> _medics; public List<SoldevoMedic> Medics { get => _medics; set => Set(ref _medics, value); }
		string _fantasyName; public string FantasyName { get => _fantasyName; set => Set(ref _fantasyName, value); }
		string _socialName; public string SocialName { get => _socialName; set => Set(ref _socialName, value); }
		string _cNPJ; public string CNPJ { get => _cNPJ; set => Set(ref _cNPJ, value); }
		string _stateRegistration; public string StateRegistration { get => _stateRegistration; set => Set(ref _stateRegistration, value); }
		string _municipalRegistration; public string MunicipalRegistration { get => _municipalRegistration; set => Set(ref _municipalRegistration, value); }
		string _website; public string Website { get => _website; set => Set(ref _website, value); }
		string _contactName; public string ContactName { get => _contactName; set => Set(ref _contactName, value); }
		string _contactPlace; public string ContactPlace { get => _contactPlace; set => Set(ref _contactPlace, value); }
		string _primaryPhone; public string PrimaryPhone { get => _primaryPhone; set => Set(ref _primaryPhone, value); }
		string _secundaryPhone; public string SecundaryPhone { get => _secundaryPhone; set => Set(ref _secundaryPhone, value); }
		string _email; public string Email { get => _email; set => Set(ref _email, value); }
		string _fax; public string Fax { get => _fax; set => Set(ref _fax, value); }
	}

	/// <summary>
	/// A sample collection request. The three dates are nullable, so null means that date is not
	/// set rather than DateTime default; AmountPaid is a string, so Text.Currency cannot format it
	/// without conversion.
	/// </summary>
	public class SoldevoCollect : ObservableModel
	{
		DateTime? _solicitationDate; public DateTime? SolicitationDate { get => _solicitationDate; set => Set(ref _solicitationDate, value); }
		DateTime? _solicitationScheduledDate; public DateTime? SolicitationScheduledDate { get => _solicitationScheduledDate; set => Set(ref _solicitationScheduledDate, value); }
		DateTime? _solicitationDateOutForDelivery; public DateTime? SolicitationDateOutForDelivery { get => _solicitationDateOutForDelivery; set => Set(ref _solicitationDateOutForDelivery, value); }
		string _requesterName; public string RequesterName { get => _requesterName; set => Set(ref _requesterName, value); }
		string _observation; public string Observation { get => _observation; set => Set(ref _observation, value); }
		SoldevoMotoboy _motoboy; public SoldevoMotoboy Motoboy { get => _motoboy; set => Set(ref _motoboy, value); }
		string _amountPaid; public string AmountPaid { get => _amountPaid; set => Set(ref _amountPaid, value); }
	}

	/// <summary>
	/// A medic registered to a clinic. Deleted is a flag on the record itself, so a clinic's Medics
	/// list can still hold entries with it set; Birthday is non-nullable and reads as DateTime
	/// default when unset.
	/// </summary>
	public class SoldevoMedic : ObservableModel
	{
		bool _deleted; public bool Deleted { get => _deleted; set => Set(ref _deleted, value); }
		string _name; public string Name { get => _name; set => Set(ref _name, value); }
		string _medicRegister; public string MedicRegister { get => _medicRegister; set => Set(ref _medicRegister, value); }
		string _cpf; public string Cpf { get => _cpf; set => Set(ref _cpf, value); }
		string _phone; public string Phone { get => _phone; set => Set(ref _phone, value); }
		string _mobilePhone; public string MobilePhone { get => _mobilePhone; set => Set(ref _mobilePhone, value); }
		string _email; public string Email { get => _email; set => Set(ref _email, value); }
		string _fax; public string Fax { get => _fax; set => Set(ref _fax, value); }
		DateTime _birthday; public DateTime Birthday { get => _birthday; set => Set(ref _birthday, value); }
	}

	/// <summary>
	/// One exam in a report: its name, the sampled material, the method and the result lines in
	/// Attributes.
	/// </summary>
	public class SoldevoMedicalReport : ObservableModel
	{
		List<MedicalReportAttribute> _attributes; public List<MedicalReportAttribute> Attributes { get => _attributes; set => Set(ref _attributes, value); }
		string _name; public string Name { get => _name; set => Set(ref _name, value); }
		string _material; public string Material { get => _material; set => Set(ref _material, value); }
		string _method; public string Method { get => _method; set => Set(ref _method, value); }
	}

	/// <summary>
	/// Only a name, referenced by SoldevoCollect.Motoboy.
	/// </summary>
	public class SoldevoMotoboy : ObservableModel
	{
		string _name; public string Name { get => _name; set => Set(ref _name, value); }
	}

	/// <summary>
	/// Holds the three fields of a password change; this type only stores them and does not compare
	/// NewPassword with NewPasswordConfirmation.
	/// </summary>
	public class SoldevoPasswordModel : ObservableModel
	{
		string _oldPassword; public string OldPassword { get => _oldPassword; set => Set(ref _oldPassword, value); }
		string _newPassword; public string NewPassword { get => _newPassword; set => Set(ref _newPassword, value); }
		string _newPasswordConfirmation; public string NewPasswordConfirmation { get => _newPasswordConfirmation; set => Set(ref _newPasswordConfirmation, value); }
	}

	public class SoldevoPet : ObservableModel
	{
	}

	/// <summary>
	/// The lightest pet form, id and name, used by report list rows; SoldevoPetFull extends it with
	/// the full record.
	/// </summary>
	public class SoldevoPetBase : ObservableModel
	{
		string _id; public string Id { get => _id; set => Set(ref _id, value); }
		string _name; public string Name { get => _name; set => Set(ref _name, value); }
	}

	public class SoldevoPetFull : SoldevoPetBase
	{
		string _responsibleId; public string ResponsibleId { get => _responsibleId; set => Set(ref _responsibleId, value); }
		/// <summary>
		/// Set may return early on an equal value, but the Active notification is raised after it
		/// on every assignment, because Active has no field and is computed from Inactive.
		/// </summary>
		int _inactive; public int Inactive { get => _inactive; set { Set(ref _inactive, value); OnPropertyChanged(nameof(Active)); } }
		string _dateOfBirth; public string DateOfBirth { get => _dateOfBirth; set => Set(ref _dateOfBirth, value); }
		string _sex; public string Sex { get => _sex; set => Set(ref _sex, value); }
		bool _deleted; public bool Deleted { get => _deleted; set => Set(ref _deleted, value); }
		string _raceId; public string RaceId { get => _raceId; set => Set(ref _raceId, value); }
		string _specieName; public string SpecieName { get => _specieName; set => Set(ref _specieName, value); }
		string _raceName; public string RaceName { get => _raceName; set => Set(ref _raceName, value); }
		string _pelage; public string Pelage { get => _pelage; set => Set(ref _pelage, value); }
		/// <summary>
		/// Any non-zero Inactive reads as inactive, while writing stores only 0 or 1: with Inactive
		/// 2, Active is false, and assigning Active = false stores 1 and raises Inactive and
		/// Active. Assigning Active = true when Inactive is already 0 raises only Active.
		/// </summary>
		public bool Active { get => Inactive == 0; set => Inactive = value ? 0 : 1; }
		/// <summary>
		/// Specie and Race hold objects beside the flat RaceId, SpecieName and RaceName strings;
		/// nothing in this class keeps the two forms in step.
		/// </summary>
		SoldevoSpecie _specie; public SoldevoSpecie Specie { get => _specie; set => Set(ref _specie, value); }
		SoldevoRace _race; public SoldevoRace Race { get => _race; set => Set(ref _race, value); }
	}

	public class SoldevoRace : ObservableModel
	{
		string _id; public string Id { get => _id; set => Set(ref _id, value); }
		string _name; public string Name { get => _name; set => Set(ref _name, value); }
	}

	/// <summary>
	/// A race together with the species it belongs to, where SoldevoRace alone carries id and name.
	/// </summary>
	public class SoldevoRaceFull : SoldevoRace
	{
		SoldevoSpecie _specie; public SoldevoSpecie Specie { get => _specie; set => Set(ref _specie, value); }
	}

	public class SoldevoResponsibleBase : ObservableModel
	{
		string _name; public string Name { get => _name; set => Set(ref _name, value); }
	}

	public class SoldevoResponsibleContact : ObservableModel
	{
		bool _deleted; public bool Deleted { get => _deleted; set => Set(ref _deleted, value); }
		/// <summary>
		/// Static, so one list is shared by every instance and Json.NET skips it when serializing;
		/// the list is mutable, and ContactTypeFromList is a free string that nothing here checks
		/// against it.
		/// </summary>
		public static List<string> SoldevoContactTypes { get; } = new List<string> { "Telefone", "Celular", "WhatsApp", "E-mail" };
		string _contactTypeFromList; public string ContactTypeFromList { get => _contactTypeFromList; set => Set(ref _contactTypeFromList, value); }
		string _description; public string Description { get => _description; set => Set(ref _description, value); }
		string _observation; public string Observation { get => _observation; set => Set(ref _observation, value); }
	}

	public class SoldevoResponsibleFull : ObservableModel
	{
		/// <summary>
		/// The pet currently picked; GetSoldevoResponsible leaves it out of the copy.
		/// </summary>
		SoldevoPetFull _selectedPet; public SoldevoPetFull SelectedPet { get => _selectedPet; set => Set(ref _selectedPet, value); }
		string _password; public string Password { get => _password; set => Set(ref _password, value); }
		string _id; public string Id { get => _id; set => Set(ref _id, value); }
		string _name; public string Name { get => _name; set => Set(ref _name, value); }
		string _cPF; public string CPF { get => _cPF; set => Set(ref _cPF, value); }
		string _cNPJ; public string CNPJ { get => _cNPJ; set => Set(ref _cNPJ, value); }
		string _rG; public string RG { get => _rG; set => Set(ref _rG, value); }
		string _stateProvince; public string StateProvince { get => _stateProvince; set => Set(ref _stateProvince, value); }
		bool _registerAnalysis; public bool RegisterAnalysis { get => _registerAnalysis; set => Set(ref _registerAnalysis, value); }
		string _city; public string City { get => _city; set => Set(ref _city, value); }
		string _district; public string District { get => _district; set => Set(ref _district, value); }
		string _adress; public string Adress { get => _adress; set => Set(ref _adress, value); }
		string _postalCode; public string PostalCode { get => _postalCode; set => Set(ref _postalCode, value); }
		/// <summary>
		/// An ObservableCollection, so adding or removing pets raises CollectionChanged for bound
		/// lists, while PropertyChanged fires only when the whole collection is replaced; Contacts
		/// is a plain List and raises neither on item changes.
		/// </summary>
		ObservableCollection<SoldevoPetFull> _pets; public ObservableCollection<SoldevoPetFull> Pets { get => _pets; set => Set(ref _pets, value); }
		List<SoldevoResponsibleContact> _contacts; public List<SoldevoResponsibleContact> Contacts { get => _contacts; set => Set(ref _contacts, value); }
		/// <summary>
		/// Builds a new instance with the identity, document and address fields and with new Pets
		/// and Contacts collections holding the same pet and contact objects: adding or removing
		/// items in the copy leaves this one unchanged, but editing a shared pet affects both.
		/// Password, SelectedPet and RegisterAnalysis are not copied and keep their defaults; a
		/// null collection stays null.
		/// </summary>
		public SoldevoResponsibleFull GetSoldevoResponsible() => new SoldevoResponsibleFull { Id = Id, Name = Name, CPF = CPF, CNPJ = CNPJ, RG = RG, StateProvince = StateProvince, City = City, District = District, Adress = Adress, PostalCode = PostalCode, Pets = Pets == null ? null : new ObservableCollection<SoldevoPetFull>(Pets), Contacts = Contacts?.ToList() };
	}

	public class SoldevoSatisfactionSurvey : ObservableModel
	{
		/// <summary>
		/// Starts as an empty dictionary, so a new survey can take answers without a null check;
		/// adding entries changes it in place and raises no PropertyChanged, since only replacing
		/// the whole dictionary goes through Set.
		/// </summary>
		Dictionary<string, string> _answers = new Dictionary<string, string>(); public Dictionary<string, string> Answers { get => _answers; set => Set(ref _answers, value); }
		string _clinicId; public string ClinicId { get => _clinicId; set => Set(ref _clinicId, value); }
		string _appraiserName; public string AppraiserName { get => _appraiserName; set => Set(ref _appraiserName, value); }
		string _appraiserMail; public string AppraiserMail { get => _appraiserMail; set => Set(ref _appraiserMail, value); }
		string _appraiserPosition; public string AppraiserPosition { get => _appraiserPosition; set => Set(ref _appraiserPosition, value); }
		string _appraiserPhone; public string AppraiserPhone { get => _appraiserPhone; set => Set(ref _appraiserPhone, value); }
		string _appraiserContactMail; public string AppraiserContactMail { get => _appraiserContactMail; set => Set(ref _appraiserContactMail, value); }
		string _appraiserContactPhone; public string AppraiserContactPhone { get => _appraiserContactPhone; set => Set(ref _appraiserContactPhone, value); }
	}

	/// <summary>
	/// A survey question: its id, text and a Type string; no set of allowed types is defined here.
	/// </summary>
	public class SoldevoSatisfactionSurveyQuestion : ObservableModel
	{
		string _id; public string Id { get => _id; set => Set(ref _id, value); }
		string _description; public string Description { get => _description; set => Set(ref _description, value); }
		string _type; public string Type { get => _type; set => Set(ref _type, value); }
	}

	public class SoldevoSpecie : ObservableModel
	{
		string _id; public string Id { get => _id; set => Set(ref _id, value); }
		string _name; public string Name { get => _name; set => Set(ref _name, value); }
	}

	/// <summary>
	/// An app account with login fields and an optional Clinic and Responsible profile.
	/// </summary>
	public class SoldevoUser : ObservableModel
	{
		string _id; public string Id { get => _id; set => Set(ref _id, value); }
		string _name; public string Name { get => _name; set => Set(ref _name, value); }
		string _email; public string Email { get => _email; set => Set(ref _email, value); }
		string _phone; public string Phone { get => _phone; set => Set(ref _phone, value); }
		string _password; public string Password { get => _password; set => Set(ref _password, value); }
		/// <summary>
		/// True exactly when Clinic is set, so an account with both Clinic and Responsible counts
		/// as a clinic. It is not serialized and has no field, so setting Clinic raises a change
		/// only for Clinic, not for IsClinic.
		/// </summary>
		[JsonIgnore] public bool IsClinic => Clinic != null;
		SoldevoClinic _clinic; public SoldevoClinic Clinic { get => _clinic; set => Set(ref _clinic, value); }
		SoldevoResponsibleFull _responsible; public SoldevoResponsibleFull Responsible { get => _responsible; set => Set(ref _responsible, value); }
	}
}
