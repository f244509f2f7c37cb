/*
 * Talks to a partner clinic API under the Soldevo resource. Login stores the authenticated user in
 * a static property shared by every instance. Every other call builds its path from escaped ids
 * and returns the server's result, a bool, or a list that falls back to empty on null. Single-item
 * reads are wrapped by NullIfNotFound.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;

namespace FenroRio.Services.Custom.Soldevo
{
    using FenroRio.Core.Data.Commands.Custom.Soldevo;
    using FenroRio.Core.Data.Commands.Login;
    using FenroRio.Core.Data.DataModels;
    using FenroRio.Services.Custom.Soldevo.Models;

    public class SoldevoService : EntityService<object>
    {
        public SoldevoService(FenroRioServiceClient client) : base(client, "Soldevo")
        {
        }

        /// <summary>
        /// Being static, this is shared process-wide. Each Login replaces it, and it becomes null
        /// when authentication fails.
        /// </summary>
        public static SoldevoUser CurrentSoldevoUser { get; private set; }

        public async Task<SoldevoResponseLogin> Login(LoginCommand cmd)
        {
            // The response is read as a JObject so that both the login result and the nested User
            // can be taken from the same payload.
            var json = await Invoke<JObject>(HttpMethod.Post, "Login", cmd);
            var result = json?.ToObject<SoldevoResponseLogin>();
            // Comparing with true also covers a null result.
            CurrentSoldevoUser = result?.Authenticated == true ? json["User"]?.ToObject<SoldevoUser>() : null;
            // When the returned user has no password, the one from the login command is copied
            // onto it.
            if (CurrentSoldevoUser != null && CurrentSoldevoUser.Password == null)
                CurrentSoldevoUser.Password = cmd.Password;
            return result;
        }

        public Task<bool> UpdateClinic(SoldevoClinic clinic) => Invoke<bool>(HttpMethod.Put, "Clinics/" + Id(clinic.Id), clinic);

        public Task<bool> UpdateClinicPassword(SoldevoClinicPasswordCommand cmd) => Invoke<bool>(HttpMethod.Post, "Clinics/" + Id(cmd.ClinicId) + "/Password", cmd);

        public Task<SoldevoResponsibleFull> GetResponsibleById(string id) => NullIfNotFound(Invoke<SoldevoResponsibleFull>(HttpMethod.Get, "Responsibles/" + Id(id)));

        public Task<bool> UpdateResponsible(SoldevoResponsibleFull responsible) => Invoke<bool>(HttpMethod.Put, "Responsibles/" + Id(responsible.Id), responsible);

        public Task<bool> UpdateResponsiblePassword(SoldevoResponsiblePasswordCommand cmd) => Invoke<bool>(HttpMethod.Post, "Responsibles/" + Id(cmd.ResponsibleId) + "/Password", cmd);

        public async Task<List<SoldevoPetFull>> GetAllPetsByResponsibleId(string responsibleId) => await Invoke<List<SoldevoPetFull>>(HttpMethod.Get, "Responsibles/" + Id(responsibleId) + "/Pets") ?? new List<SoldevoPetFull>();

        public Task<SoldevoPetFull> GetPetById(string id) => NullIfNotFound(Invoke<SoldevoPetFull>(HttpMethod.Get, "Pets/" + Id(id)));

        public async Task<List<SoldevoSpecie>> GetAllSpecies() => await Invoke<List<SoldevoSpecie>>(HttpMethod.Get, "Species") ?? new List<SoldevoSpecie>();

        public async Task<List<SoldevoRaceFull>> GetAllRaces() => await Invoke<List<SoldevoRaceFull>>(HttpMethod.Get, "Races") ?? new List<SoldevoRaceFull>();

        public async Task<List<SoldevoRaceFull>> GetAllRacesBySpecieId(string specieId) => await Invoke<List<SoldevoRaceFull>>(HttpMethod.Get, "Species/" + Id(specieId) + "/Races") ?? new List<SoldevoRaceFull>();

        public Task<bool> CreateCollect(SoldevoCollectCreateCommand cmd) => Invoke<bool>(HttpMethod.Post, "Collects", cmd);

        /// <summary>
        /// Paging goes as start and amount query parameters. A null response becomes an empty list.
        /// </summary>
        public async Task<List<SoldevoCollect>> GetCollects(string clinicId, int start, int amount)
            => await Invoke<List<SoldevoCollect>>(HttpMethod.Get, "Clinics/" + Id(clinicId) + "/Collects", null, Param("start", start), Param("amount", amount)) ?? new List<SoldevoCollect>();

        public async Task<List<MedicalReportListPresentation>> GetAllMedicalReport(SoldevoMedicalReportFilterCommand cmd)
            => await Invoke<List<MedicalReportListPresentation>>(HttpMethod.Post, "MedicalReports/Search", cmd) ?? new List<MedicalReportListPresentation>();

        public Task<ResponseMedicalReport> GetMedicalReportById(string protocol) => NullIfNotFound(Invoke<ResponseMedicalReport>(HttpMethod.Get, "MedicalReports/" + Id(protocol)));

        /// <summary>
        /// Any ServiceException becomes null, while other exceptions propagate.
        /// </summary>
        public async Task<byte[]> GetPdfByMedicalReportId(string protocol)
        {
            try
            {
                return await Invoke<byte[]>(HttpMethod.Get, "MedicalReports/" + Id(protocol) + "/Pdf");
            }
            catch (ServiceException)
            {
                return null;
            }
        }

        public async Task<List<SoldevoSatisfactionSurveyQuestion>> GetSatisfactionSurveyQuestions()
            => await Invoke<List<SoldevoSatisfactionSurveyQuestion>>(HttpMethod.Get, "SatisfactionSurvey/Questions") ?? new List<SoldevoSatisfactionSurveyQuestion>();

        public Task<bool> SendSatisfactionSurvey(SoldevoSatisfactionSurvey survey) => Invoke<bool>(HttpMethod.Post, "SatisfactionSurvey", survey);

        /// <summary>
        /// A null id becomes empty before escaping, so "a/b" becomes "a%2Fb" and a null clinic id
        /// gives "Clinics//Password".
        /// </summary>
        static string Id(string id) => Uri.EscapeDataString(id ?? "");
    }
}
