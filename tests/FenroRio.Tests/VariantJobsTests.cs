/*
 * Runs end-to-end scenarios for several app variants. Each test seeds backend records with JSON
 * POSTs and starts a phone for one variant. It walks the shared onboarding, then taps and types by
 * visible label and asserts on screen text or on records read back from the backend. Uid gives
 * each test an eight-character suffix that goes into ids, emails and names, so records left by
 * earlier runs on the same backend cannot satisfy its waits or assertions. Helpers nest: Soldevo
 * calls FirstLaunch and then logs in, and the user seeded by Clinic is the one its tests log in
 * with. Step order matters because each WaitFor expects the screen that the previous action
 * produced.
 */
using System;
using System.Net.Http;
using System.Text.Json;
using Xunit;

namespace FenroRio.Tests
{
	// Jobs of the other company variants; each phone selects its variant before the start.
	public class VariantJobsTests
	{
		/// <summary>
		/// The "N" format has 32 hex digits and no hyphens, so the range [..8] keeps the first
		/// eight hex characters. A suffix such as "1a2b3c4d" then appears in every name and id the
		/// test creates.
		/// </summary>
		static string Uid() => Guid.NewGuid().ToString("N")[..8];

		/// <summary>
		/// Anonymous objects are serialized with their property names as written, and nested
		/// anonymous objects become nested JSON objects. Every caller here ignores the returned
		/// response text.
		/// </summary>
		static string Post(string set, object o) => Backend.Send(HttpMethod.Post, set, JsonSerializer.Serialize(o));

		/// <summary>
		/// Returns the raw response text of an OData-style filter on Email. Tests search that text
		/// with Assert.Contains instead of parsing it.
		/// </summary>
		static string UserJson(string email) => Backend.Send(HttpMethod.Get, $"ApplicationUsers?$filter=Email eq '{email}'");

		/// <summary>
		/// Only the first "Próximo" is awaited. The following taps go out without waits, so the
		/// loop count must equal the number of intro pages, or the tap on "Permitir e Começar"
		/// lands on the wrong screen.
		/// </summary>
		static Device FirstLaunch(string variant, string notice = null)
		{
			var phone = new Device(variant);
			// Only the ZendaNia test passes a notice ("Entendido"). It is awaited and dismissed by
			// tapping that same label before the intro pages.
			if (notice != null)
			{
				phone.WaitFor(notice);
				phone.Do("tap " + notice);
			}
			phone.WaitFor("Próximo");
			for (int i = 0; i < 4; i++)
				phone.Do("tap Próximo");
			phone.Do("tap Permitir e Começar");
			return phone;
		}

		/// <summary>
		/// Returns the same device so callers can chain WaitFor. Nothing here waits for the opened
		/// page, so callers must wait for the target screen themselves.
		/// </summary>
		static Device Open(Device phone, string item)
		{
			phone.Do("menu");
			phone.WaitFor(item);
			phone.Do("tap " + item);
			return phone;
		}

		// A clinic known to the partner; its partner user has the clinic's id, as the partner's password change expects.
		static string Clinic(string u)
		{
			// One id serves as the clinic's Id, the user's Id and the user's Clinic.Id. For u
			// "1a2b3c4d" it is "cl-1a2b3c4d", and the login username is "cli1a2b3c4d" with
			// password "abc123", which tests pass to Soldevo.
			var id = "cl-" + u;
			Post("SoldevoClinics", new { Id = id, FantasyName = "Clínica " + u, Password = "abc123" });
			Post("SoldevoUsers", new { Id = id, Username = "cli" + u, Password = "abc123", Name = "Clínica " + u, Clinic = new { Id = id, FantasyName = "Clínica " + u } });
			return id;
		}

		// The partner login page after the start and a new account, then the partner's user and password.
		static Device Soldevo(string u, string user, string password)
		{
			// The account email is derived from u, so each test must call this at most once per
			// suffix. The final wait for DashboardPage lets callers open menu items right away.
			var phone = FirstLaunch("Soldevo").CreateAccount("Sol", $"sol{u}@example.com");
			phone.WaitFor("Acessar");
			phone.Do($"type Usuário / Carteirinha {user}");
			phone.Do($"type Senha {password}");
			phone.Do("tap Acessar");
			phone.WaitFor("DashboardPage");
			return phone;
		}

		// Field checks, wrong password, then the partner login joins the clinic group; the next start signs in silently.
		[Fact]
		public void SoldevoPartnerLoginJoinsGroupAndIsSilentOnNextStart()
		{
			var u = Uid();
			Clinic(u);
			// Repeats the steps of Soldevo inline because the empty-field and wrong-password
			// messages are checked between them.
			var phone = FirstLaunch("Soldevo").CreateAccount("Sol", $"sol{u}@example.com");
			phone.WaitFor("Acessar");
			phone.Do("tap Acessar");
			phone.WaitFor("Necessário preencher o campo Usuário / Carteirinha");
			phone.Do("tap Ok");
			phone.Do($"type Usuário / Carteirinha cli{u}");
			phone.Do("type Senha errada1");
			phone.Do("tap Acessar");
			phone.WaitFor("Usuário / Carteirinha e/ou Senha inválidos");
			phone.Do("tap OK");
			// Only the password is retyped; the user field keeps "cli{u}" from the wrong attempt.
			phone.Do("type Senha abc123");
			phone.Do("tap Acessar");
			// After the login, the backend user found by email must carry the fixed group id and a
			// Registration equal to the username typed.
			Open(phone, "Coletas").WaitFor("SoldevoCollectListPage");
			var user = UserJson($"sol{u}@example.com");
			// The id is matched as a substring of the raw JSON, so its letter case must match what
			// the backend returns.
			Assert.Contains("8AE9D83F-6C66-4248-942E-0D6F87032ED3", user);
			Assert.Contains($"\"Registration\":\"cli{u}\"", user);

			// The second Device reuses the first phone's DeviceDir and skips FirstLaunch and the
			// login. It must still reach DashboardPage and open the clinic registration.
			var again = new Device("Soldevo", phone.DeviceDir);
			again.WaitFor("DashboardPage");
			Assert.Contains("Cadastro da clínica", Open(again, "Cadastro da clínica").WaitFor("Nome Fantasia"));
		}

		// Evrodex: empty fields, a refused login, then the partner's modules as menu items.
		[Fact]
		public void EvrodexLoginAddsPartnerModulesToMenu()
		{
			var u = Uid();
			// Only the two menu entries with InitialModule 0 carry the suffix, and those are the
			// ones looked for in the menu.
			Post("EvrodexUsers", new { Registration = "m" + u, Password = "pw" + u, Url = "http://127.0.0.1/evrodex", ListMenu = new object[]
			{
				new { InitialModule = 1, Name = "Painel", Url = "http://127.0.0.1/evrodex/painel" },
				new { InitialModule = 0, Name = "Holerites " + u, Url = "http://127.0.0.1/evrodex/holerites" },
				new { InitialModule = 0, Name = "Férias " + u, Url = "http://127.0.0.1/evrodex/ferias" }
			} });
			var phone = FirstLaunch("Evrodex");
			// In this variant a login prompt comes after the intro, before the account is created.
			phone.WaitFor("É preciso fazer o login");
			phone.Do("tap Ok");
			phone.CreateAccount("Evo", $"evo{u}@example.com").WaitFor("Matrícula / CPF");
			phone.Do("tap Acessar");
			phone.WaitFor("Necessário preencher a matrícula");
			phone.Do("tap Ok");
			phone.Do($"type Matrícula / CPF m{u}");
			phone.Do("type Senha errada");
			phone.Do("tap Acessar");
			phone.WaitFor("Matrícula ou senha inválida");
			phone.Do("tap OK");
			phone.Do($"type Senha pw{u}");
			phone.Do("tap Acessar");
			phone.WaitFor("DashboardPage");
			phone.Do("menu");
			// Waiting for one module guarantees the menu has rendered, so reading Screen once is
			// enough for the second.
			phone.WaitFor("Holerites " + u);
			Assert.Contains("Férias " + u, phone.Screen);
		}

		// TelmeLin: the profile group is asked before the dashboard; the choice is confirmed and kept on the user.
		[Fact]
		public void TelmeLinChoosesProfileGroup()
		{
			var u = Uid();
			// Both groups share the ApplicationId and allow auto-invitation. The suffix keeps the
			// list wait tied to this run's groups.
			foreach (var name in new[] { "Músicos " + u, "Contratantes " + u })
				Post("ApplicationUserGroups", new { Name = name, ApplicationId = "3b0e6a52-6f0c-4c58-9a57-2f1d6c0a0001", AllowAutoInvitation = true });
			var phone = FirstLaunch("TelmeLin");
			phone.WaitFor("Contratantes " + u);
			// Advancing with no profile selected must be refused before any account exists.
			phone.Do("tap Avançar");
			phone.WaitFor("Necessário selecionar ao menos um perfil");
			phone.Do("tap OK");
			phone.Do("tap Músicos " + u);
			phone.Do("tap Avançar");
			phone.Do("tap Ok");
			phone.CreateAccount("Tel", $"tel{u}@example.com");
			// The confirmation shows the group name in upper case, so the suffix is upper-cased
			// too; u "ab12cd34" gives "MÚSICOS AB12CD34".
			phone.WaitFor($"perfil de MÚSICOS {u.ToUpper()}");
			phone.Do("tap Sim");
			phone.WaitFor("Início");
			Assert.Contains("Músicos " + u, UserJson($"tel{u}@example.com"));
		}

		// FabricaApp: the segment list, the switch restarts the start in the chosen app; the menu's segment item and the QR code pick another.
		[Fact]
		public void FabricaAppSelectsApplicationBySegmentAndQrCode()
		{
			// Nothing is seeded; both segment names must already exist on the backend for this
			// variant.
			var phone = FirstLaunch("FabricaApp");
			phone.WaitFor("QR Code - Inicie seu aplicativo");
			phone.Do("tap Selecionar por segmento");
			phone.WaitFor("FARMÁCIA BRISA");
			phone.Do("tap PADARIA AURORA");
			phone.WaitFor("SEGMENTO SELECIONADO: | PADARIA AURORA");
			phone.Do("menu");
			phone.WaitFor("Selecionar por segmento");
			phone.Do("tap Selecionar por segmento");
			phone.WaitFor("QR Code - Inicie seu aplicativo");
			phone.Do("tap QR Code - Inicie seu aplicativo");
			phone.WaitFor("Aponte para o QR Code na plataforma Dornerex");
			// Typed text takes the place of the scan. After OK the selection must switch from
			// PADARIA AURORA to FARMÁCIA BRISA.
			phone.Do("type CHOICE_APP_ID_PLACEHOLDER_2");
			phone.Do("tap OK");
			phone.WaitFor("SEGMENTO SELECIONADO: | FARMÁCIA BRISA");
		}

		// ZendaNia: the start offers the variant's choice list; the dashboard's segment bar switches to another, but not with a cart open.
		[Fact]
		public void ZendaniaChoosesFromItsAppList()
		{
			var u = Uid();
			// The product is posted visible with the SalesOrder action set. The test later expects
			// its page to offer "Adicionar ao Carrinho".
			Post("SubscriptionSolutions", new { CompanyId = "3b0e6a52-6f0c-4c58-9a57-2f1d6c0a0003", Name = "Pedidos", SolutionId = "17C87E70-A730-4DDB-9A74-3CCB36322DA7" });
			Post("DataItems", new { Type = "Product", DataStoreId = "3b0e6a52-6f0c-4c58-9a57-2f1d6c0a0002", Visible = true, Description = new { Title = "Broa " + u }, Price = new { InitialPrice = 8 },
				Helper = new { Auxiliary = new { Actions = new { SalesOrder = true } } } });
			var phone = FirstLaunch("ZendaNia", "Entendido");
			phone.WaitFor("O que está procurando?");
			// WaitFor returns the screen text, so one wait checks that both segments are listed.
			Assert.Contains("PADARIA AURORA", phone.WaitFor("FARMÁCIA BRISA"));
			phone.Do("tap FARMÁCIA BRISA");
			phone.WaitFor("SEGMENTO SELECIONADO: | FARMÁCIA BRISA");
			phone.Do("tap SEGMENTO SELECIONADO");
			phone.WaitFor("O que está procurando?");
			phone.Do("tap PADARIA AURORA");
			phone.WaitFor("SEGMENTO SELECIONADO: | PADARIA AURORA");
			phone.Do("tap Produtos");
			phone.WaitFor("Broa " + u);
			phone.Do("tap Broa " + u);
			phone.WaitFor("Adicionar ao Carrinho");
			phone.Do("tap Adicionar ao Carrinho");
			// Going back with an item added leaves an open cart, shown by "VER PEDIDO". From then
			// on the segment bar must refuse to switch.
			phone.Do("back");
			phone.WaitFor("VER PEDIDO");
			phone.Do("tap SEGMENTO SELECIONADO");
			phone.WaitFor("Não é possível mudar de segmento no momento, pois você possui um carrinho em aberto");
		}

		// The responsible's active pets, the name filter, the detail and its reports; then the responsible's registration.
		[Fact]
		public void SoldevoResponsibleSeesPetsAndTheirReports()
		{
			var u = Uid();
			var rs = "rs-" + u;
			// The responsible and its user share the id rs. Of the three pets, "Antigo" is posted
			// with Inactive 1 and must not be listed, and the only report belongs to Mimi.
			Post("SoldevoResponsibles", new { Id = rs, Name = "Rita " + u, Password = "xyz789" });
			Post("SoldevoUsers", new { Id = rs, Username = "tut" + u, Password = "xyz789", Name = "Rita", Responsible = new { Id = rs, Name = "Rita " + u } });
			Post("SoldevoPets", new { Id = "pa-" + u, Name = "Bolinha", ResponsibleId = rs, Inactive = 0, Sex = "M", SpecieName = "Canina", RaceName = "Labrador" });
			Post("SoldevoPets", new { Id = "pb-" + u, Name = "Mimi", ResponsibleId = rs, Inactive = 0, Sex = "F", SpecieName = "Felina", RaceName = "Siamês" });
			Post("SoldevoPets", new { Id = "pc-" + u, Name = "Antigo", ResponsibleId = rs, Inactive = 1 });
			Post("SoldevoMedicalReports", new { Id = "L" + u, Protocol = "L" + u, Status = "LIBERADO", MedicalReportDate = "2026-11-01T10:00:00", Pet = new { Id = "pb-" + u, Name = "Mimi" }, Responsible = new { Id = rs, Name = "Rita " + u } });
			var phone = Open(Soldevo(u, "tut" + u, "xyz789"), "Meus animais");
			phone.WaitFor("Mimi");
			Assert.Contains("Bolinha", phone.Screen);
			Assert.DoesNotContain("Antigo", phone.Screen);
			phone.Do("tap Pesquisar");
			// Do returns the screen after typing, so the filter "Mi" must already hide Bolinha.
			Assert.DoesNotContain("Bolinha", phone.Do("type Pesquisar... Mi"));
			phone.Do("tap Mimi");
			// The pet detail must show the pet's id, "pb-" plus u.
			phone.WaitFor("pb-" + u);
			phone.Do("tap Consultar Laudos");
			phone.Do("tap Pesquisar");
			phone.Do("type Nome do paciente Mimi");
			// The search runs on "enter" in the field, and only then is the report protocol
			// awaited.
			phone.Do("enter Nome do paciente");
			phone.WaitFor("L" + u);

			// The responsible's registration, completed from the postal code; an active pet turned off there leaves "Meus animais".
			Open(phone, "Meu cadastro").WaitFor("Salvar");
			phone.Do("tap Animais");
			// Bolinha's switch must start on. Turning it off and saving must later drop Bolinha
			// from "Meus animais" while Mimi stays.
			Assert.Contains("[Switch Ativo on]", phone.Do("tap Bolinha"));
			phone.Do("tap Ativo");
			phone.Do("tap Geral");
			phone.Do("type CEP 20010000");
			phone.Do("tap Salvar");
			phone.WaitFor("Solicitação de atualização de cadastro enviada com sucesso");
			// The city comes from the postal-code lookup, so reading the stored record proves the
			// lookup filled the address before the save.
			Assert.Contains("\"City\":\"Rio de Janeiro\"", Backend.Send(HttpMethod.Get, $"Soldevo/Responsibles/{rs}"));
			phone.Do("tap OK");
			Open(phone, "Meus animais").WaitFor("Mimi");
			Assert.DoesNotContain("Bolinha", phone.Screen);
		}

		// Reports searched by name, one still in progress, an unknown protocol, the detail and its PDF.
		[Fact]
		public void SoldevoClinicSearchesReportsAndDownloadsPdf()
		{
			var u = Uid();
			var cl = Clinic(u);
			// Report A is released and carries a header and one exam attribute for the detail
			// page. Report B is in progress with no body, and tapping it must show that no
			// information is available.
			Post("SoldevoMedicalReports", new { Id = "A" + u, Protocol = "A" + u, Status = "LIBERADO", MedicalReportDate = "2026-11-01T10:00:00", ClinicId = cl, Pet = new { Id = "p1" + u, Name = "Thor" }, Responsible = new { Name = "Rita " + u },
				Header = new { ClinicID = cl, PatientId = "p1" + u, Protocol = "A" + u, PatientName = "Thor", ClinicName = "Clínica " + u },
				MedicalReportList = new[] { new { Name = "Hemograma", Material = "Sangue", Attributes = new[] { new { Position = 1, Type = 1, Name = "Hemácias", Result = "6,5", Unity = "milhões/mm3" } } } } });
			Post("SoldevoMedicalReports", new { Id = "B" + u, Protocol = "B" + u, Status = "EM ANDAMENTO", MedicalReportDate = "2026-11-05T10:00:00", ClinicId = cl, Pet = new { Id = "p2" + u, Name = "Luna" }, Responsible = new { Name = "Rita " + u } });
			var phone = Open(Soldevo(u, "cli" + u, "abc123"), "Laudos");
			// Both protocols must be listed; the wait for B returns the text that is checked for
			// A.
			Assert.Contains("A" + u, phone.WaitFor("B" + u));
			phone.Do("tap Pesquisar");
			phone.Do("type Nome do responsável Rita " + u);
			phone.Do("enter Nome do responsável");
			phone.WaitFor("B" + u);
			Assert.Contains("A" + u, phone.Screen);
			phone.Do("tap Luna");
			phone.WaitFor("Nenhuma informação disponível sobre o laudo");
			phone.Do("tap OK");
			// No report with protocol "X" plus u is seeded, so this search must find nothing.
			phone.Do("type Nº Protocolo X" + u);
			phone.Do("enter Nº Protocolo");
			phone.WaitFor("Nenhum laudo localizado");
			phone.Do("tap OK");
			phone.Do("tap Thor");
			phone.WaitFor("Hemácias");
			// The downloaded file is named after the protocol; for u "1a2b3c4d" that is
			// "A1a2b3c4d.pdf".
			Assert.Contains($"A{u}.pdf", phone.Do("tap Download"));
		}

		// The clinic's collects and a new request, listed with the date the partner recorded.
		[Fact]
		public void SoldevoClinicCreatesCollect()
		{
			var u = Uid();
			var cl = Clinic(u);
			// The pre-seeded collect must appear before a new one is requested.
			Post("SoldevoCollects", new { ClinicId = cl, RequesterName = "Ana " + u, Observation = "Portaria", SolicitationDate = "2026-11-02T09:00:00" });
			var phone = Open(Soldevo(u, "cli" + u, "abc123"), "Coletas");
			phone.WaitFor("Ana " + u);
			phone.Do("tap Gerar Solicitação");
			phone.WaitFor("Observação");
			phone.Do("type Observação Urgente " + u);
			phone.Do("tap Gerar Solicitação");
			phone.WaitFor("Pedido criado com sucesso");
			phone.Do("tap OK");
			Open(phone, "Coletas").WaitFor("Urgente " + u);
			phone.Do("tap Urgente " + u);
			// The new collect's date is expected to be today's local date as dd/MM/yyyy; day 5 of
			// month 3 renders as "05/03/" followed by the four-digit year.
			phone.WaitFor("Data da solicitação: " + DateTime.Now.ToString("dd/MM/yyyy"));
		}

		// Clinic registration (unknown postal code, update under review), password change and the satisfaction survey.
		[Fact]
		public void SoldevoClinicUpdatesRegistrationPasswordAndAnswersSurvey()
		{
			var u = Uid();
			var cl = Clinic(u);
			var phone = Open(Soldevo(u, "cli" + u, "abc123"), "Cadastro da clínica");
			phone.WaitFor("Nome Fantasia");
			// An unknown postal code must ask for manual entry. A known one is then typed, and the
			// city stored after saving is checked on the backend.
			phone.Do("type CEP 99999999");
			phone.WaitFor("CEP não encontrado, por favor preencha as informações manualmente");
			phone.Do("tap OK");
			phone.Do("type CEP 01001000");
			phone.Do("type Razão Social Clínica Veterinária " + u);
			phone.Do("tap Salvar");
			phone.WaitFor("Solicitação de atualização de cadastro enviada com sucesso");
			phone.Do("tap OK");
			Assert.Contains("\"City\":\"São Paulo\"", Backend.Send(HttpMethod.Get, $"Soldevo/Clinics/{cl}"));
			// Reopening the page must report that the update is still waiting for release; the OK
			// dismisses that before the password form.
			Open(phone, "Cadastro da clínica").WaitFor("aguardando liberação");
			phone.Do("tap OK");
			phone.Do("tap #1");
			phone.WaitFor("Alterar senha");
			// The wrong current password must be refused. Afterwards only the current password is
			// retyped, and the new-password fields keep "nova123".
			phone.Do("type Senha Atual errada1");
			phone.Do("type Nova Senha nova123");
			phone.Do("type Confirmar nova senha nova123");
			phone.Do("tap Alterar senha");
			phone.WaitFor("Senha atual incorreta");
			phone.Do("tap OK");
			phone.Do("type Senha Atual abc123");
			phone.Do("tap Alterar senha");
			phone.WaitFor("Senha atualizada com sucesso");
			// The new password must be stored on the clinic record whose id the seeded user
			// shares.
			Assert.Contains("\"Password\":\"nova123\"", Backend.Send(HttpMethod.Get, $"Soldevo/Clinics/{cl}"));
			phone.Do("tap OK");

			Open(phone, "Pesquisa de satisfação").WaitFor("Iniciar");
			phone.Do("tap Iniciar");
			// A single tap of Iniciar with both fields empty must report both the invalid email
			// and the missing name.
			phone.WaitFor("Email Inválido");
			Assert.Contains("Necessário informar o nome", phone.Screen);
			phone.Do("tap OK");
			phone.Do("type Nome Carla " + u);
			phone.Do("type Email carla@example.com");
			phone.Do("tap Iniciar");
			phone.WaitFor("Como avalia o atendimento?");
			// The rating is tapped by its label "4☆".
			phone.Do("tap 4☆");
			phone.Do("tap Próximo");
			phone.Do("type Opcional Muito bom");
			phone.Do("tap Enviar");
			phone.WaitFor("Formulário enviado com sucesso");
			// The sent form must be stored with the name typed, which carries the suffix.
			Assert.Contains("Carla " + u, Backend.Send(HttpMethod.Get, "SoldevoSatisfactionSurvey"));
		}
	}
}
