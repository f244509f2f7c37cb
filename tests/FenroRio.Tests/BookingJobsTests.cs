/*
 * Seeds backend records through small POST helpers, then drives a `Device` through booking,
 * appointment, opening-hours, lead, vacancy sign-up and rating screens, checking both the screen
 * text and the backend's records. Every record is created before the phone searches for or opens
 * it. `Post` returns the new record's Id, which later payloads use to link items, users, schedules
 * and configurations. `Member` creates the user on the backend, runs an optional seeding callback,
 * and only then signs that user in on a fresh device. The class-wide `K` suffix lets searches find
 * the items made in this run.
 */
using System;
using System.Linq;
using System.Net.Http;
using Newtonsoft.Json.Linq;
using Xunit;

namespace FenroRio.Tests
{
	public class BookingJobsTests
	{
		const string Store = "3b0e6a52-6f0c-4c58-9a57-2f1d6c0a0002", App = "3b0e6a52-6f0c-4c58-9a57-2f1d6c0a0001";
		/// <summary>
		/// Computed once when the class is first used, so every test in a run shares the same
		/// five-digit suffix (10000 to 99998). Each test therefore puts a different word in front
		/// of it, as in "Chalé " + K or "Consulta " + K.
		/// </summary>
		static readonly string K = Random.Shared.Next(10000, 99999).ToString();

		/// <summary>
		/// Parses the response as a JSON object and returns its "Id" as a string. The result is
		/// null when the response has no Id.
		/// </summary>
		static string Post(string set, string json) => (string)JObject.Parse(Backend.Send(HttpMethod.Post, set, json))["Id"];

		/// <summary>
		/// `extra` is raw JSON spliced in just before the closing brace, so it must start with a
		/// comma, e.g. ",\"ParentId\":\"…\"".
		/// </summary>
		static string Item(string type, string title, string extra = "") =>
			Post("DataItems", $"{{\"Type\":\"{type}\",\"DataStoreId\":\"{Store}\",\"Visible\":true,\"Description\":{{\"Title\":\"{title}\"}}{extra}}}");

		/// <summary>
		/// LastName is always "Teste", which is why the subscriber and notification checks look for
		/// names such as "Eva Teste".
		/// </summary>
		static string User(string first, string email) =>
			Post("ApplicationUsers", $"{{\"FirstName\":\"{first}\",\"LastName\":\"Teste\",\"Email\":\"{email}\",\"ApplicationId\":\"{App}\"}}");

		// A user made on the backend first (so data can name it), then signed in on a fresh phone, back on the dashboard.
		static Device Member(string name, out string userId, Action<string> data = null)
		{
			// The "N" format adds 32 hex digits, so each call gets a new e-mail even when the same
			// first name is used twice.
			var email = $"{name.ToLowerInvariant()}.{Guid.NewGuid():N}@example.com";
			userId = User(name, email);
			// The callback runs after the user exists but before sign-in, so whatever it seeds is
			// already there on the phone's first load.
			data?.Invoke(email);
			var phone = new Device().SignedIn(name, email);
			// Going back and waiting for the dashboard gives every caller the same starting
			// screen.
			phone.Do("back");
			phone.WaitFor("DashboardPage");
			return phone;
		}

		// A stay picked on the calendar asks for the missing CPF and phone, then goes to the order and to "Minhas Reservas".
		[Fact]
		public void BookingAsksUserDataThenJoinsOrderAndMyBookings()
		{
			// The first day of next month keeps every chosen day in the future and inside the
			// configuration's 40-day window. Calendar day n is month.AddDays(n - 1).
			var month = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1).AddMonths(1);
			// A stay lasts 1440 minutes (24 hours) from the 14:00 check-in. Dates use the sortable
			// "s" format.
			var cfg = Post("BookingConfigurations", $"{{\"DataStoreId\":\"{Store}\",\"DurationInMinutesToCheckOut\":1440,\"FirstDateToStart\":\"{month:s}\",\"LastDateToStart\":\"{month.AddDays(40):s}\",\"HourToCheckIn\":{{\"HourSelected\":14}}}}");
			var item = Item("Product", $"Chalé {K}", $",\"Price\":{{\"InitialPrice\":100,\"FinalPrice\":100}},\"BookingConfigurationId\":\"{cfg}\",\"Helper\":{{\"Auxiliary\":{{\"Actions\":{{\"Booking\":true}}}}}}");
			var phone = Member("Bia", out var user);
			// This pre-made booking covers all of day 20, from midnight to midnight, and is why
			// "[Button 20]" is disabled. The list later shows it as "00:00".
			Post("Bookings", $"{{\"DataStoreId\":\"{Store}\",\"DataItemId\":\"{item}\",\"CheckInDate\":\"{month.AddDays(19):s}\",\"CheckOutDate\":\"{month.AddDays(20):s}\",\"Price\":{{\"InitialPrice\":100}},\"User\":{{\"UserApplicationInfo\":{{\"ApplicationUserId\":\"{user}\"}}}}}}");
			// This booking runs from 14:00 on day 25 to 12:00 on day 26.
			Post("Bookings", $"{{\"DataStoreId\":\"{Store}\",\"DataItemId\":\"{item}\",\"CheckInDate\":\"{month.AddDays(24).AddHours(14):s}\",\"CheckOutDate\":\"{month.AddDays(25).AddHours(12):s}\",\"Price\":{{\"InitialPrice\":100}},\"User\":{{\"UserApplicationInfo\":{{\"ApplicationUserId\":\"{user}\"}}}}}}");
			phone.OpenBySearch($"Chalé {K}");
			phone.Do("tap Fazer Reserva");
			phone.WaitFor("BookingEditPage");
			Assert.Contains("[Button 20] (disabled)", phone.Screen);
			// A night from 14:00 to 12:00 blocks its day, though it ends before the check-in hour.
			Assert.Contains("[Button 25] (disabled)", phone.Screen);
			// Picking day 10 gives 14:00 on that day to 14:00 the next day (24 hours), priced at
			// one stay, R$ 100,00.
			phone.Do("tap 10");
			phone.WaitFor("Reservar, Preço: R$ 100,00");
			phone.Do("tap Reservar");
			Assert.Contains($"{month.AddDays(9):dd/MM/yyyy} 14:00 - {month.AddDays(10):dd/MM/yyyy} 14:00", phone.WaitFor("Confirmar Reserva?"));
			phone.Do("tap Sim");
			// `User` set no CPF or phone, so the app lists the missing fields, each prefixed by "-
			// ", and sends the user to the account page to fill them.
			Assert.Contains("- CPF", phone.WaitFor("é necessário preencher esses dados"));
			phone.Do("tap OK");
			phone.WaitFor("AccountPage");
			phone.Do("type CPF 52998224725");
			phone.Do("type DDD 11");
			phone.Do("type Número 987654321");
			phone.Do("tap Salvar");
			phone.WaitFor("Reserva adicionada no pedido!");
			phone.WaitFor("DashboardPage");
			phone.Do("tap Conta");
			phone.Do("tap Minhas Reservas");
			// Waits for the new booking to appear, then checks that the pre-made one is listed
			// too.
			var list = phone.WaitFor($"{month.AddDays(9):dd/MM/yyyy} 14:00");
			Assert.Contains($"{month.AddDays(19):dd/MM/yyyy} 00:00", list);
			phone.Do($"tap {month.AddDays(9):dd/MM/yyyy} 14:00");
			Assert.Contains($"Chalé {K}", phone.WaitFor("Detalhes da Reserva"));
		}

		// The slots come from the item's schedule less the appointments taken; a day without slots is refused.
		[Fact]
		public void AppointmentTakesFreeSlotsAndListsThem()
		{
			// Opens 09:00–11:00 Monday to Saturday with no Sunday entry. With a one-hour TimeSpent
			// this gives exactly the slots 09:00–10:00 and 10:00–11:00.
			var days = string.Join(",", new[] { "Monday", "Tuesday", "Wednesday", "Thursday", "Friday", "Saturday" }.Select(d => $"{{\"DayOfWeek\":\"{d}\",\"Start\":\"09:00:00\",\"End\":\"11:00:00\"}}"));
			var schedule = Post("Schedules", $"{{\"DataStoreId\":\"{Store}\",\"Description\":\"Consultório {K}\",\"Configs\":[{days}]}}");
			Item("Service", $"Consulta {K}", $",\"Price\":{{\"InitialPrice\":80}},\"ScheduleId\":\"{schedule}\",\"AgendaInfo\":{{\"AppointmentConfig\":{{\"TimeSpent\":\"01:00:00\"}}}},\"Helper\":{{\"Auxiliary\":{{\"Actions\":{{\"Appointment\":true}}}}}}");
			// DayOfWeek has Sunday = 0, so this is always the next Sunday after today. From a
			// Wednesday (3) it adds 4 days; from a Sunday it adds 7. The day after it is a Monday.
			var sunday = DateTime.Today.AddDays(7 - (int)DateTime.Today.DayOfWeek);
			var phone = Member("Rui", out _);
			phone.OpenBySearch($"Consulta {K}");
			phone.Do("tap Agendar");
			phone.WaitFor("AppointmentCreatePage");
			// Sunday has no schedule entry, so no slots appear, and "Agendar" without a slot is
			// refused.
			phone.Do($"type Selecione a data para o agendamento {sunday:dd/MM/yyyy}");
			phone.WaitFor("Nenhum horário disponível");
			phone.Do("tap Agendar");
			phone.WaitFor("Necessário selecionar um horário");
			phone.Do("tap OK");
			// The first pass books 09:00 while both slots show. On the second pass only 10:00
			// remains, so 10:00 is asserted both times. slot[..5] gives the start time, e.g.
			// "09:00".
			foreach (var slot in new[] { "09:00 | às | 10:00", "10:00 | às | 11:00" })
			{
				phone.Do($"type Selecione a data para o agendamento {sunday.AddDays(1):dd/MM/yyyy}");
				Assert.Contains("10:00 | às | 11:00", phone.WaitFor(slot));
				phone.Do("tap " + slot);
				phone.Do("tap Agendar");
				Assert.Contains("Início às " + slot[..5], phone.WaitFor("Confirmação de Agendamento"));
				phone.Do("tap OK");
				phone.WaitFor("Agendamento realizado com sucesso");
				// Reopens the creation page for the next pass.
				phone.Do("tap Agendar");
				phone.WaitFor("AppointmentCreatePage");
			}
			// No condition waits for absence, so a fixed 1.5 s pause lets the slot list load
			// before checking that no slot rows remain.
			phone.Do($"type Selecione a data para o agendamento {sunday.AddDays(1):dd/MM/yyyy}");
			phone.Do("wait 1500");
			Assert.DoesNotContain(" | às | ", phone.Do("screen"));
			phone.Do("back");
			phone.Do("back");
			phone.Do("back");
			phone.WaitFor("DashboardPage");
			phone.Do("tap Agenda");
			var list = phone.WaitFor("10:00 - 11:00");
			Assert.Contains("09:00 - 10:00", list);
			phone.Do("tap 10:00 - 11:00");
			Assert.Contains($"Consulta {K}", phone.WaitFor("AppointmentDetailPage"));
		}

		// From a company's edit page, a new opening-hours schedule is checked, saved and given to the company.
		[Fact]
		public void ScheduleIsCheckedSavedAndGivenToTheCompany()
		{
			Post("Schedules", $"{{\"DataStoreId\":\"{Store}\",\"Description\":\"Manhã {K}\",\"Configs\":[]}}");
			// The callback creates the company and a collaborator level keyed by the user's
			// e-mail. The test relies on this to list the company under "Meus Empresas".
			var phone = Member("Leo", out _, email => Post("CollaboratorUserLevels", $"{{\"Identity\":\"{email}\",\"DataItemId\":\"{Item("Company", $"Empresa {K}")}\"}}"));
			phone.Do("tap Conta");
			phone.WaitFor("Meus Empresas");
			phone.Do("tap Meus Empresas");
			phone.WaitFor("DataItemListByCurrentApplicationUserPage");
			phone.Do("tap Novo");
			phone.WaitFor("Horário de Funcionamento");
			phone.Do("tap Horário de Funcionamento");
			Assert.Contains($"Manhã {K}", phone.WaitFor($"Manhã {K}"));
			phone.Do("tap Criar novo horário");
			phone.WaitFor("Domingo");
			// Saving with nothing set is refused with "Nenhum horário configurado".
			phone.Do("tap Salvar");
			phone.Do("tap Sim");
			phone.WaitFor("Nenhum horário configurado");
			phone.Do("tap OK");
			// A Sunday range with equal start and end is refused, and the error names the day
			// ("DOM:"). Changing the end to 18:00 makes the range valid.
			phone.Do("type De:  08:00");
			phone.Do("type Até:  08:00");
			phone.Do("tap Salvar");
			Assert.Contains("DOM:", phone.WaitFor("Horario inicial é igual o horário final"));
			phone.Do("tap OK");
			phone.Do("type Até:  18:00");
			phone.Do("tap Salvar");
			phone.WaitFor("Confirmar a seguinte configuração");
			phone.Do("tap Sim");
			Assert.Contains("Horário de Funcionamento: | Configuração", phone.WaitFor("DataItemEditPage"));
		}

		// Interest in an item of a store that takes payments asks how to pay, then the lead is registered.
		[Fact]
		public void LeadAsksHowToPayThenIsRegistered()
		{
			// A 10% store discount on a child priced 200 gives 200 − 20 = 180, shown as "R$
			// 180,00".
			var store = Item("Store", $"Loja {K}", ",\"Price\":{\"DiscountPercent\":10},\"PaymentInfo\":{\"AcceptMoney\":true,\"AcceptsCreditCard\":true}");
			var item = Item("Product", $"Bike {K}", $",\"ParentId\":\"{store}\",\"Price\":{{\"InitialPrice\":200,\"FinalPrice\":200}}");
			var phone = Member("Ana", out _);
			phone.OpenBySearch($"Bike {K}");
			phone.Do("tap Tenho Interesse");
			Assert.Contains("R$ 180,00", phone.WaitFor("Enviar Lead"));
			phone.Do("tap Enviar Lead");
			// Sending before choosing a payment method is refused. After choosing one, the note
			// carrying K is checked on the backend through the lead's InterestedItemId.
			phone.WaitFor("Selecione como deseja pagar");
			phone.Do("tap OK");
			phone.Do("type Como deseja pagar? Dinheiro");
			phone.Do($"type Coloque uma observação (Opcional) Entrega {K}");
			phone.Do("tap Enviar Lead");
			phone.Do("tap Sim");
			phone.WaitFor("Leads enviado com sucesso!");
			Assert.Contains($"Entrega {K}", Backend.Send(HttpMethod.Get, $"Leads?$filter=InterestedItemId eq '{item}'"));
		}

		// Signing up for a vacancy tells its owner, marks the user as signed up and lists them among the subscribers.
		[Fact]
		public void SignUpForVacancyListsTheSubscribers()
		{
			var owner = User("Dono", $"dono.{K}@example.com");
			var company = Item("Company", $"Bar {K}", $",\"ApplicationUserId\":\"{owner}\"");
			var vacancy = Item("Inscription", $"Vaga {K}", $",\"ParentId\":\"{company}\",\"ApplicationUserId\":\"{owner}\",\"Helper\":{{\"Auxiliary\":{{\"Actions\":{{\"Inscription\":true}},\"Type\":{{\"IsInscription\":true}}}}}}");
			// Another user is signed up directly on the backend, so the subscriber list must show
			// both "Caio Teste" and "Eva Teste".
			Post("DataItemUsers", $"{{\"ApplicationUserId\":\"{User("Caio", $"caio.{K}@example.com")}\",\"DataItemId\":\"{vacancy}\",\"RelationType\":\"SignedUp\"}}");
			var phone = Member("Eva", out _);
			phone.OpenBySearch($"Vaga {K}");
			phone.Do("tap Aceitar Vaga");
			phone.WaitFor("Deseja realmente se inscrever?");
			phone.Do("tap OK");
			phone.WaitFor("Inscrição realizada com sucesso!");
			phone.Do("tap OK");
			phone.Do($"tap Vaga {K}");
			var detail = phone.WaitFor("Sua inscrição já foi registrada!");
			Assert.DoesNotContain("Aceitar Vaga", detail);
			phone.Do("tap Inscrição");
			var subscribers = phone.WaitFor("FollowerListPage");
			Assert.Contains("Eva Teste", subscribers);
			Assert.Contains("Caio Teste", subscribers);
			Assert.Contains($"Eva Teste se inscreveu em Vaga {K}", Backend.Send(HttpMethod.Get, "ApplicationNotifications"));
		}

		// A user allowed to rate a company rates it; the rating joins the item's list and the best-rated aggregates.
		[Fact]
		public void RatingJoinsTheItemListAndTheBestRatedAggregate()
		{
			var company = Item("Company", $"Cantina {K}", ",\"Helper\":{\"Auxiliary\":{\"HasRating\":true}}");
			// An existing 5-star rating, shown on the rating page before the new one is added.
			Post("ApplicationUserInteractionRatings", $"{{\"DataStoreId\":\"{Store}\",\"DataItemId\":\"{company}\",\"ApplicationUserId\":\"{User("Caio", $"caio.r{K}@example.com")}\",\"Value\":5,\"Comment\":\"Excelente {K}\"}}");
			var phone = Member("Ivo", out var user);
			// Added after sign-in but before the item is opened. The test relies on this relation
			// to let the user rate.
			Post("DataItemUsers", $"{{\"ApplicationUserId\":\"{user}\",\"DataItemId\":\"{company}\",\"RelationType\":\"CategoryAutomatic\"}}");
			phone.OpenBySearch($"Cantina {K}");
			phone.Do("tap Avaliar");
			phone.WaitFor($"Excelente {K}");
			phone.Do("tap 4☆");
			phone.Do($"type Descreva sua experiência (opcional) Bom {K}");
			phone.Do("tap Avaliar");
			var list = phone.WaitFor("Salvo com sucesso!");
			Assert.Contains("Atualizar a última avaliação", list);
			// A 4-star rating shows four filled stars and one empty one.
			Assert.Contains($"<1★> | <2★> | <3★> | <4★> | <5☆> | Bom {K}", list);
			// (5 + 4) / 2 = 4.5, written "4,5", is expected on a fresh, signed-out device.
			Assert.Contains($"Cantina {K} | 4,5", new Device().PastIntroduction().WaitFor($"Cantina {K} | 4,5"));
		}

		// Booking refuses an item without a price before asking for a login; an appointment needs no price and asks for the login at once.
		[Theory]
		[InlineData("Fazer Reserva", "Booking", "não possui um preço")]
		[InlineData("Agendar", "Appointment", "É preciso fazer o login")]
		public void BookingChecksThePriceBeforeTheLoginAndAppointmentDoesNot(string button, string action, string message)
		{
			// Each theory case draws its own number rather than using K. Otherwise both cases
			// would share a title and the search would find two items.
			var title = $"Sem preço {Random.Shared.Next(1000, 9999)}";
			Item("Product", title, $",\"Helper\":{{\"Auxiliary\":{{\"Actions\":{{\"{action}\":true}}}}}}");
			var phone = new Device().PastIntroduction();
			phone.OpenBySearch(title);
			phone.Do("tap " + button);
			phone.WaitFor(message);
		}
	}
}
