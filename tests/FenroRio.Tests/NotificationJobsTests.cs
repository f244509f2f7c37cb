using System;
using System.Linq;
using System.Net.Http;
using System.Text;
using Newtonsoft.Json.Linq;
using Xunit;

namespace FenroRio.Tests
{
	public class NotificationJobsTests
	{
		/// <summary>
		/// Serializes the anonymous object with JObject.FromObject and returns the raw response
		/// body, which callers parse when they need the created record's Id.
		/// </summary>
		static string Post(string path, object body) => Backend.Send(HttpMethod.Post, path, JObject.FromObject(body).ToString());

		/// <summary>
		/// Takes the first match of the e-mail filter; if no user has that e-mail, indexing the
		/// empty array throws and the test fails.
		/// </summary>
		static string UserId(string email) => (string)JArray.Parse(Backend.Send(HttpMethod.Get, $"ApplicationUsers?$filter=Email eq '{email}'"))[0]["Id"];

		/// <summary>
		/// Addresses a single user; parameterId is only passed for a Publication notification,
		/// which needs the Id of the publication it opens.
		/// </summary>
		static void Notify(string email, string title, string text, string type, string parameterId = null) =>
			Post("Notifications/Send", new { ApplicationNotification = new { Title = title, Description = text, Type = type, ParameterId = parameterId }, UsersIds = new[] { UserId(email) } });

		/// <summary>
		/// Picks the application whose AppId matches the AppId header that Backend.Send sends, so
		/// changes go to the application the phone loads; First throws when none matches.
		/// </summary>
		static JObject App() => (JObject)JArray.Parse(Backend.Send(HttpMethod.Get, "Applications")).First(a => (string)a["AppId"] == "APP_ID_PLACEHOLDER");

		// A notification sent through the backend reaches the signed-in device as a push, one sent while the phone was off
		// once it starts again; tapping it opens the newest notification; the dashboard bell opens the list, newest first,
		// where "mark all" marks every one read.
		[Fact]
		public void PushedNotificationOpensDetailAndListMarksAllRead()
		{
			const string email = "nina.push@example.com";
			// This first phone only signs in and is then left; its storage folder is kept so the
			// next Device starts already signed in.
			var dir = new Device().SignedIn("Nina", email).DeviceDir;
			// Sent while no phone runs on that storage, so it can only arrive once the next phone
			// starts.
			Notify(email, "Aviso antigo", "Primeiro aviso", "System");
			var phone = new Device(deviceDir: dir);
			phone.WaitFor("[Notification Aviso antigo: Primeiro aviso]");
			Notify(email, "Promoção relâmpago", "Desconto de 10% hoje", "Message");
			phone.WaitFor("[Notification Promoção relâmpago: Desconto de 10% hoje]");
			phone.Do("tap Promoção relâmpago");
			phone.WaitFor("NotificationDetailPage: Promoção relâmpago");
			Open(phone, "Início");
			phone.WaitFor("DashboardPage");
			phone.Do("tap #3");
			var list = phone.WaitFor("Aviso antigo");
			// A smaller index means higher on the screen, so the newer notification must be listed
			// above the older one.
			Assert.True(list.IndexOf("Promoção relâmpago") < list.IndexOf("Aviso antigo"));
			phone.Do("tap #1");
			phone.WaitFor("Marcar todas as notificações como lidas?");
			phone.Do("tap Sim");
			phone.WaitFor("NotificationsPage");
			var read = JArray.Parse(Backend.Send(HttpMethod.Get, $"ApplicationUserNotifications?$filter=ApplicationUserId eq '{UserId(email)}'"));
			// A missing ReadData.Read gives null, which is not counted; both notifications, the
			// old and the new, must be read.
			Assert.Equal(2, read.Count(n => (bool?)n.SelectToken("ReadData.Read") == true));
		}

		// A publication on the dashboard's feed strip opens its detail, which the user shares.
		[Fact]
		public void FeedPublicationOpensDetailToShare()
		{
			// Both the publication and the Middle feed entry are created before the phone starts,
			// so the dashboard the new phone loads already has them.
			Post("Publications", new { DataStoreId = App()["DataStoreId"], TargetType = "Profile", Description = new { Title = "Feira de verão", SubTitle = "Sábado no centro", Body = "Venha conhecer as novidades." } });
			AddStructure("Novidades da semana", "Feed", null, "Middle");
			var phone = new Device().PastIntroduction();
			phone.WaitFor("Feira de verão");
			phone.Do("tap Feira de verão");
			Assert.Contains("Venha conhecer as novidades.", phone.WaitFor("PublicationDetailPage: Feira de verão"));
			Assert.Contains("[opens] share \"Feira de verão\": Venha conhecer as novidades.", phone.Do("tap Compartilhar"));
		}

		// A tapped notification opens what its type names: a message or a system notice its detail, a
		// publication the publication.
		[Fact]
		public void NotificationOpensByType()
		{
			const string email = "otto.tipos@example.com";
			var phone = new Device().SignedIn("Otto", email);
			// The created publication's Id becomes the notification's ParameterId, which the last
			// case relies on to open that publication.
			var publication = JObject.Parse(Post("Publications", new { DataStoreId = App()["DataStoreId"], TargetType = "Profile", Description = new { Title = "Oficina aberta", Body = "Inscrições até sexta." } }));
			Notify(email, "Recado", "Texto do recado", "Message");
			Notify(email, "Manutenção", "Sistema fora do ar às 22h", "System");
			Notify(email, "Nova publicação", "Oficina aberta", "Publication", (string)publication["Id"]);
			Open(phone, "Notificações");
			// Each pair is a list cell's "title | description" text and the page tapping it must
			// open; "back" returns to the list before the next cell.
			foreach (var (cell, page) in new[] { ("Recado | Texto do recado", "NotificationDetailPage: Recado"), ("Manutenção | Sistema fora do ar às 22h", "NotificationDetailPage: Manutenção"), ("Nova publicação | Oficina aberta", "PublicationDetailPage: Oficina aberta") })
			{
				phone.WaitFor(cell);
				phone.Do("tap " + cell);
				phone.WaitFor(page);
				phone.Do("back");
			}
		}

		// "Sobre o App" shows who made the app; "A empresa" shows the company and calls it; the WhatsApp menu item
		// tells when the company has no number; a web page menu item opens its address.
		[Fact]
		public void AboutCompanyWhatsAppAndWebPage()
		{
			// The answer is a JSON string; parsing it and calling ToString yields the bare upload
			// address.
			var sas = JToken.Parse(Backend.Send(HttpMethod.Get, "Storage/SasUri?fileName=portal.html&extension=html")).ToString();
			using (var http = new HttpClient())
				http.PutAsync(sas, new StringContent("<html><body><p>Atendimento das 8h às 18h</p></body></html>", Encoding.UTF8, "text/html")).GetAwaiter().GetResult();
			AddStructure("Fale pelo WhatsApp", "WhatsApp", null);
			// The query part is cut off, so the menu item opens the plain file address of the page
			// just uploaded.
			AddStructure("Portal do cliente", "WebView", sas.Split('?')[0]);
			var phone = new Device().PastIntroduction();
			Open(phone, "Sobre o App");
			Assert.Contains("Dornerex Solutions", phone.WaitFor("Rua Modelo, 200"));
			Open(phone, "A empresa");
			phone.WaitFor("Zenrofen: produtos e serviços perto de você.");
			Assert.Contains("[opens] tel:1130000000", phone.Do("tap Ligar"));
			Open(phone, "Fale pelo WhatsApp");
			phone.WaitFor("A empresa não possui um número cadastrado");
			phone.Do("tap OK");
			Open(phone, "Portal do cliente");
			phone.WaitFor("Atendimento das 8h às 18h");
		}

		// The subscribers of an inscription item, one subscriber's profile, and a chat whose messages come back
		// from the backend when it is opened again; an empty message is not sent.
		[Fact]
		public void SubscribersProfileAndChat()
		{
			var app = App();
			// Created with a count of 2 to match the two sign-ups added below.
			var item = JObject.Parse(Post("DataItems", new { Type = "Inscription", DataStoreId = app["DataStoreId"], Visible = true, Description = new { Title = "Oficina de pintura" }, Helper = new { Auxiliary = new { Type = new { IsInscription = true }, InscriptionCount = 2 } } }));
			foreach (var name in new[] { "Carla", "Davi" })
			{
				var user = JObject.Parse(Post("ApplicationUsers", new { FirstName = name, LastName = "Inscrita", Email = name.ToLower() + ".oficina@example.com", ApplicationId = app["Id"] }));
				Post("DataItemUsers", new { DataItemId = item["Id"], ApplicationUserId = user["Id"], RelationType = "SignedUp" });
			}
			var phone = new Device().SignedIn("Rita", "rita.chat@example.com");
			// Signing in ends on the account page, so "back" returns to the dashboard and its
			// search icon.
			phone.Do("back");
			phone.WaitFor("DashboardPage");
			phone.Do("tap #2");
			phone.Do("type Buscar Oficina de pintura");
			phone.Do("tap Oficina de pintura");
			phone.WaitFor("Inscrição");
			phone.Do("tap Inscrição");
			Assert.Contains("Davi Inscrita", phone.WaitFor("Carla Inscrita"));
			phone.Do("tap Carla Inscrita");
			phone.WaitFor("Conversar");
			phone.Do("tap Conversar");
			phone.WaitFor("Escreva sua mensagem...");
			// Tapped while the box is still empty; the single message asserted at the end shows
			// this tap sent nothing.
			phone.Do("tap Enviar");
			phone.Do("type Escreva sua mensagem... Olá, Carla!");
			phone.Do("tap Enviar");
			phone.Do("back");
			phone.Do("tap Conversar");
			phone.WaitFor("Olá, Carla!");
			Assert.Single(JArray.Parse(Backend.Send(HttpMethod.Get, $"ChatMessages?$filter=ToId eq '{UserId("carla.oficina@example.com")}'")));
		}

		static void Open(Device phone, string menuItem)
		{
			phone.Do("menu");
			phone.Do("tap " + menuItem);
		}

		/// <summary>
		/// Copies the first existing structure so its other fields stay valid, then gives it a new
		/// Id and an Index equal to the current count, which puts it last. The PATCH sends back the
		/// whole Structures array with the new entry added.
		/// </summary>
		static void AddStructure(string title, string page, string parameter, string position = "HamburuerMenu")
		{
			var app = App();
			var structures = (JArray)app["Structures"];
			var item = (JObject)structures[0].DeepClone();
			item["Id"] = Guid.NewGuid().ToString();
			item["Title"] = title;
			item["Index"] = structures.Count;
			item["Position"] = position;
			item["Target"] = JObject.FromObject(new { TargetInfo = new { Page = page, NavigationType = "InPlace" }, Parameter = parameter });
			structures.Add(item);
			Backend.Send(HttpMethod.Patch, "Applications/" + app["Id"], new JObject { ["Structures"] = structures }.ToString());
		}
	}
}
