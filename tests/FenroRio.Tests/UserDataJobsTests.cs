using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using Newtonsoft.Json.Linq;
using Xunit;

namespace FenroRio.Tests
{
	public class UserDataJobsTests
	{
		/// <summary>
		/// Appends the first 8 hex digits of a new Guid, which always has 32, e.g. "end" becomes 11
		/// characters like "end3f9a0c12".
		/// </summary>
		static string Unique(string name) => $"{name}{Guid.NewGuid():N}".Substring(0, name.Length + 8);

		/// <summary>
		/// Fresh device storage, introduction passed, then an account is created under this e-mail,
		/// so each call is a new user.
		/// </summary>
		static Device Profile(string email) => new Device().SignedIn("Ana", email);

		// The address list (with the device's current location), a new address by postal code, its checks, saving it as the preferred one.
		[Fact]
		public void AddressByPostalCodeIsSavedAndListed()
		{
			var phone = Profile(Unique("end") + "@example.com");
			phone.Do("tap Meus Endereços");
			phone.WaitFor("Localização do aparelho");
			// Answers the device-location prompt with coordinates; the next prompt asks for the
			// address of those coordinates.
			phone.Do("type -23.5503,-46.6339");
			phone.Do("tap OK");
			phone.WaitFor("rua, número");
			// The address line typed here is what the list shows as the current location.
			phone.Do("type Rua Augusta, 100, Consolação, São Paulo, SP, 01305-000, Brasil, BR");
			phone.Do("tap OK");
			phone.WaitFor("Localização Atual: Rua Augusta, 100");
			phone.Do("tap Cadastrar Novo Endereço");
			phone.WaitFor("AddressEditPage");
			// A partial postal code is refused before any lookup; only the full hyphenated code
			// goes on to ask for coordinates.
			phone.Do("type Digite um endereço ou local 01001");
			phone.Do("enter Digite um endereço ou local");
			phone.WaitFor("Cep inválido");
			phone.Do("tap OK");
			phone.Do("type Digite um endereço ou local 01001-000");
			phone.Do("enter Digite um endereço ou local");
			phone.WaitFor("Coordenadas de");
			phone.Do("type -23.5503,-46.6339");
			phone.Do("tap OK");
			phone.WaitFor("[Entry Rua: Praça da Sé]");
			phone.Do("tap Salvar");
			// Saving without a house number is refused, so a number is typed and saving is tried
			// again.
			phone.WaitFor("- Número não informado");
			phone.Do("tap OK");
			phone.Do("type Número * 12");
			phone.Do("tap Salvar");
			phone.WaitFor("seja o seu endereço padrão?");
			phone.Do("tap OK");
			phone.WaitFor("Praça da Sé, 12");
			Assert.Contains("Localização Atual", phone.Screen);
			// The second indexed control acts on the address just saved, which is now the
			// preferred one, and is refused for that reason.
			phone.Do("tap #2");
			phone.WaitFor("pois está marcado como o preferêncial");
		}

		// A person's phones from its edit page: the list, a new WhatsApp number, a wrong SMS code refused, the code the backend sent saves it.
		[Fact]
		public void PhoneIsSavedWithTheSmsCodeAndListed()
		{
			var email = Unique("fone") + "@example.com";
			var title = Unique("Pessoa");
			// A "9" and then eight random digits make a nine-digit mobile number, e.g. 912345678.
			// The SMS sent to it can then be found among the backend's other SMS.
			var number = "9" + new Random().Next(10000000, 99999999);
			// The signed-in e-mail is made Manager of a new person, which is what shows
			// "Gerenciar" on its page.
			var item = JObject.Parse(Backend.Send(HttpMethod.Post, "DataItems", new JObject
			{
				["Type"] = "Person", ["DataStoreId"] = "3b0e6a52-6f0c-4c58-9a57-2f1d6c0a0002", ["Visible"] = true, ["Description"] = new JObject { ["Title"] = title },
				["CollaboratorUserLevels"] = new JArray(new JObject { ["Identity"] = email, ["Level"] = "Manager" })
			}.ToString()));
			// A phone that already exists must stay in the list beside the new one.
			Backend.Send(HttpMethod.Post, "Phones", new JObject { ["DataItemId"] = item["Id"], ["CountryCode"] = "55", ["Number"] = "2133334444", ["PhoneNumberType"] = "Mobile" }.ToString());
			var phone = Profile(email);
			phone.Do("back");
			phone.WaitFor("DashboardPage");
			phone.Do("tap #2");
			phone.Do("type Buscar " + title);
			phone.WaitFor("- <" + title);
			phone.Do("tap " + title);
			phone.WaitFor("[Toolbar Gerenciar]");
			phone.Do("tap Gerenciar");
			phone.WaitFor("Editar " + title);
			phone.Do("tap Editar " + title);
			phone.WaitFor("Telefones");
			phone.Do("tap Telefones");
			phone.WaitFor("- 2133334444");
			phone.Do("tap Cadastrar");
			phone.WaitFor("PhoneEditPage");
			phone.Do("tap Salvar");
			phone.WaitFor("- O Número informado não é valido");
			phone.Do("tap OK");
			phone.Do("type DDI 55");
			phone.Do("type DDD 11");
			phone.Do("type Número " + number);
			phone.Do("tap Salvar");
			phone.WaitFor($"O número 55 (11) {number} está correto?");
			phone.Do("tap Sim");
			phone.WaitFor("Informe o código recebido por SMS");
			// Reads the code the backend logged for "+55", "11" and the number; Last takes the
			// newest message to that recipient.
			var code = (string)JArray.Parse(Backend.Send(HttpMethod.Get, "SentSms")).Last(s => (string)s["To"] == "+5511" + number)["Code"];
			// Every character changes: '0' becomes '1' and any other becomes '0', e.g. "40712"
			// gives "01000".
			var wrong = string.Concat(code.Select(c => c == '0' ? '1' : '0'));
			for (int i = 0; i < 5; i++)
				phone.Do($"type campo{i + 1} {wrong[i]}");
			phone.WaitFor("Ops! Código inválido.");
			for (int i = 0; i < 5; i++)
				phone.Do($"type campo{i + 1} {code[i]}");
			phone.WaitFor("Telefone salvo com sucesso");
			Assert.Contains("Sucesso! Código válido.", phone.Screen);
			phone.Do("back");
			phone.Do("back");
			phone.WaitFor("DataItemEditPage");
			phone.Do("tap Telefones");
			// The saved number is listed as DDD plus number, without the DDI.
			phone.WaitFor("- 11" + number);
			Assert.Contains("- 2133334444", phone.Screen);
		}

		// "Meus dados": a wrong CPF is refused, a right one and a birth date picked on the date picker save the profile, the profile
		// page shows the phone number; a new photo is uploaded.
		[Fact]
		public void ProfileIsSavedAndShowsThePhone()
		{
			var email = Unique("perfil") + "@example.com";
			var phone = Profile(email);
			phone.Do("tap Informações Adicionais");
			phone.WaitFor("Editar Informações");
			// This CPF fails the check, while the CPF typed after it passes.
			phone.Do("type CPF 123.456.789-00");
			phone.Do("type DDD 21");
			phone.Do("type Número 987654321");
			phone.Do("tap Salvar");
			phone.WaitFor("- CPF Inválido");
			phone.Do("tap OK");
			phone.Do("type CPF 529.982.247-25");
			// Opens the date picker; the month is typed as its abbreviated Portuguese name.
			phone.Do("tap campo1");
			phone.Do("type Dia 15");
			phone.Do("type Mês mar.");
			phone.Do("type Ano 1990");
			phone.Do("tap OK");
			Assert.Contains("15 de março de 1990", phone.Screen);
			phone.Do("tap Salvar");
			phone.WaitFor("Salvo com sucesso");
			phone.WaitFor("ApplicationUserPage");
			Assert.Contains("+55 (21) 987654321", phone.Screen);
			var photo = Path.Combine(phone.DeviceDir, "foto.png");
			// Writes a small PNG into the device folder so that the photo chooser can be answered
			// with its path.
			File.WriteAllBytes(photo, Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAIAAACQd1PeAAAADElEQVR4nGP4z8AAAAMBAQDJ/pLvAAAAAElFTkSuQmCC"));
			phone.Do("tap #1");
			phone.WaitFor("Escolha uma foto");
			phone.Do("type " + photo);
			phone.Do("tap OK");
			phone.WaitFor("ImageEditorPage");
			phone.Do("tap Salvar");
			phone.WaitFor("Salvo com sucesso!");
			var user = JArray.Parse(Backend.Send(HttpMethod.Get, "ApplicationUsers")).First(u => (string)u["Email"] == email);
			Assert.Contains("/uploads/", user["ImageUri"]?.ToString());
			// Only the date part is compared, so a time or offset stored with it does not matter.
			Assert.Equal(new DateTime(1990, 3, 15), ((DateTime)user["BirthDay"]).Date);
		}

		// Invitations from the menu: by e-mail (sent) and by phone (WhatsApp), listed, with its checks.
		[Fact]
		public void InvitationsByEmailAndPhone()
		{
			var email = Unique("convite") + "@example.com";
			var friend = Unique("amigo") + "@example.com";
			var phone = Profile(email);
			phone.Do("back");
			phone.Do("menu");
			phone.Do("tap Convidar amigos");
			phone.WaitFor("InvitedPage");
			phone.Do("type WhatsApp ou E-mail " + friend);
			phone.Do("enter WhatsApp ou E-mail");
			phone.WaitFor("Convite enviado com sucesso!");
			phone.Do("type WhatsApp ou E-mail 11999990000");
			var opened = phone.Do("enter WhatsApp ou E-mail");
			// A phone number opens WhatsApp with 55 put in front: 11999990000 becomes
			// 5511999990000.
			Assert.Contains("[opens] https://api.whatsapp.com/send?phone=5511999990000", opened);
			phone.WaitFor("- " + friend);
			Assert.Contains("- 11999990000", phone.Screen);
			Assert.Contains(friend, Backend.Send(HttpMethod.Get, "SentEmails"));
			Assert.Contains("[opens] share", phone.Do("tap Compartilhar"));
		}

		// The invitation's checks: empty, invalid, already added and own e-mail are refused with their message.
		[Fact]
		public void InvitationChecks()
		{
			var email = Unique("checa") + "@example.com";
			var phone = Profile(email);
			phone.Do("back");
			phone.Do("menu");
			phone.Do("tap Convidar amigos");
			phone.WaitFor("InvitedPage");
			// The own e-mail is typed in upper case, so it is refused regardless of case. The
			// first entry of the number is accepted with no message, and the second entry of the
			// same number is refused as a duplicate.
			foreach (var (typed, message) in new[] { ("", "É preciso informar um email ou número para adicionar."), ("fulano@", "Email informado não é válido."),
				(email.ToUpper(), "Não é preciso convidar você mesmo."), ("21988887777", null), ("21988887777", "21988887777 já está adicionado.") })
			{
				// The empty case skips typing and presses enter on the field, which is still empty
				// because it is the first case.
				if (typed != "")
					phone.Do("type WhatsApp ou E-mail " + typed);
				phone.Do("enter WhatsApp ou E-mail");
				// An accepted entry has no dialog to wait for or dismiss.
				if (message == null)
					continue;
				phone.WaitFor(message);
				phone.Do("tap Ok");
			}
		}
	}
}
