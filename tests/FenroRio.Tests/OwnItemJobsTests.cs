/*
 * Drives a signed-in Device through the profile's "Meus …" lists and checks each outcome both on
 * screen and through Backend. Every test first seeds its item with Item, which also triggers the
 * one-time posting of the subscription solutions. Only after that does it open a device. Two
 * pieces of state are shared across tests: the lazily posted solutions and one fixed temporary
 * photo path. Item rewrites that photo file, and PickPhoto types its path into the device's pick
 * dialog. Results are read back either through Backend queries or through Where, which filters a
 * whole set on the client side.
 */
using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using Newtonsoft.Json.Linq;
using Xunit;

namespace FenroRio.Tests
{
	// The user's own items, reached from the profile's "Meus …" entries.
	public class OwnItemJobsTests
	{
		/// <summary>
		/// Same store id as the order tests, so the items land in the one seeded store.
		/// </summary>
		const string Store = "3b0e6a52-6f0c-4c58-9a57-2f1d6c0a0002";

		// The subscription solutions Product, Pet and Company of the seeded company enable "Meus Produtos/Pets/Empresas".
		static readonly Lazy<bool> solutions = new Lazy<bool>(() =>
		{
			// Because the Lazy runs its factory once per process, these three posts happen only on
			// the first Item call, not once per test.
			foreach (var id in new[] { "651F394F-F5D6-451F-BCBC-288390894627", "C64FAD6D-2817-4C81-AF67-C765310131C0", "4600D14A-0BF7-4BBC-84EE-A73145B7538E" })
				Backend.Send(HttpMethod.Post, "SubscriptionSolutions", $"{{\"CompanyId\":\"3b0e6a52-6f0c-4c58-9a57-2f1d6c0a0003\",\"SolutionId\":\"{id}\",\"Name\":\"{id}\"}}");
			return true;
		});

		static readonly string Photo = Path.Combine(Path.GetTempPath(), "fenrorio-own-item.png");

		// An item of the store with the e-mail as its collaborator; returns its id.
		static string Item(string type, string title, string email, string extra = "")
		{
			// Forcing the Lazy here guarantees the solutions exist before any item is created or
			// any device signs in.
			_ = solutions.Value;
			// The file at the fixed path is overwritten on every call. PickPhoto relies on it
			// existing before any pick dialog opens.
			File.WriteAllBytes(Photo, Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAQAAAAECAIAAAAmkwkpAAAAEElEQVR4nGM4IScHRwzEcQCxYxBBO0tjggAAAABJRU5ErkJggg=="));
			// Whatever extra holds is spliced right after Description inside the item object, so
			// it must begin with a comma, as in the Pet weight passed by the vaccination test.
			var id = (string)JObject.Parse(Backend.Send(HttpMethod.Post, "DataItems", $"{{\"Type\":\"{type}\",\"DataStoreId\":\"{Store}\",\"Visible\":true,\"Description\":{{\"Title\":\"{title}\"}}{extra}}}"))["Id"];
			// The e-mail becomes an Owner-level collaborator identified by Email. The other tests
			// rely on this link for the item to appear in the user's list and for "Gerenciar" to
			// show.
			Backend.Send(HttpMethod.Post, "CollaboratorUserLevels", $"{{\"DataItemId\":\"{id}\",\"Identity\":\"{email}\",\"IdentityReference\":\"Email\",\"Level\":\"Owner\"}}");
			return id;
		}

		/// <summary>
		/// Fetches the whole set unfiltered and keeps the entries whose field equals id as a
		/// string. It returns a fresh JArray, so its Count reflects only the matches.
		/// </summary>
		static JArray Where(string set, string field, string id) =>
			new JArray(JArray.Parse(Backend.Send(HttpMethod.Get, set)).Where(x => (string)x[field] == id));

		// Picks the test photo in the device's pick dialog and keeps it in the image editor.
		static void PickPhoto(Device phone)
		{
			// PickPhoto must be called right after an action that opens the pick dialog; it waits
			// for that dialog rather than opening it.
			phone.WaitFor("Escolha uma foto");
			phone.Do("type " + Photo);
			phone.Do("tap OK");
			phone.WaitFor("Editor de imagem");
			phone.Do("tap Salvar");
		}

		// Signed in, the profile's "Meus {tipo}" list, then the item's detail.
		static Device OpenOwnItem(string name, string email, string list, string title)
		{
			// A new device each call, so a second user (as in the administrator test) gets its own
			// signed-in session.
			var phone = new Device().SignedIn(name, email);
			// Waiting for the entry before tapping it avoids tapping while the profile is still
			// loading.
			phone.WaitFor(list);
			phone.Do("tap " + list);
			phone.WaitFor(title);
			phone.Do("tap " + title);
			phone.WaitFor("DataItemDetailPage");
			return phone;
		}

		// "Meus Produtos" lists the user's item; "Novo Produto" opens the edit page, whose checks list what is missing; a filled item is saved and listed.
		[Fact]
		public void NewProductIsCheckedSavedAndListed()
		{
			Item("Product", "Bolo Caseiro", "lia.own@example.com");
			var phone = new Device().SignedIn("Lia", "lia.own@example.com");
			phone.Do("tap Meus Produtos");
			phone.WaitFor("Bolo Caseiro");
			phone.Do("tap Novo Produto");
			phone.WaitFor("DataItemEditPage");
			phone.Do("tap Salvar");
			// WaitFor returns the screen text that matched, so all the missing-field messages can
			// be checked from one capture.
			var screen = phone.WaitFor("Ops! Parece que faltou algo");
			Assert.Contains("- Nenhuma imagem selecionada.", screen);
			Assert.Contains("- Nenhum Titulo informado.", screen);
			Assert.Contains("- Informar um valor diferente de 0", screen);
			phone.Do("tap OK");
			// The first tappable slot opens the pick dialog that PickPhoto waits for.
			phone.Do("tap #1");
			PickPhoto(phone);
			phone.WaitFor("DataItemEditPage");
			phone.Do("type Titulo Pão de Queijo");
			// The price field takes the typed digits so that 1500 later shows as R$ 15,00 in the
			// list.
			phone.Do("type  Preço do/daProduto* 1500");
			phone.Do("tap Salvar");
			phone.WaitFor("Tem certeza que deseja salvar agora?");
			phone.Do("tap OK");
			screen = phone.WaitFor("R$ 15,00");
			Assert.Contains("DataItemListByCurrentApplicationUserPage", screen);
			Assert.Contains("Bolo Caseiro", screen);
			Assert.Contains("Pão de Queijo", screen);
		}

		// The rules of own items: "Meus {tipo}" shows only for types with own items; "Gerenciar" shows for a collaborator, not for the item's owner alone.
		[Fact]
		public void OwnEntriesFollowCollaboration()
		{
			Item("Product", "Cesta Verde", "ana.own@example.com");
			var phone = new Device().SignedIn("Ana", "ana.own@example.com");
			var userId = (string)JArray.Parse(Backend.Send(HttpMethod.Get, "ApplicationUsers?$filter=" + Uri.EscapeDataString("Email eq 'ana.own@example.com'")))[0]["Id"];
			// This second product is tied to the user only through ApplicationUserId, with no
			// collaborator entry. That difference is what the two detail checks below contrast.
			Backend.Send(HttpMethod.Post, "DataItems", $"{{\"Type\":\"Product\",\"DataStoreId\":\"{Store}\",\"Visible\":true,\"ApplicationUserId\":\"{userId}\",\"Description\":{{\"Title\":\"Cesta Rosa\"}}}}");
			var screen = phone.WaitFor("Meus Produtos");
			// The solutions for Pets and Companies are subscribed, yet these entries stay hidden
			// because the user has no item of those types.
			Assert.DoesNotContain("Meus Pets", screen);
			Assert.DoesNotContain("Meus Empresas", screen);
			phone.Do("tap Meus Produtos");
			phone.WaitFor("Cesta Rosa");
			phone.Do("tap Cesta Verde");
			Assert.Contains("[Toolbar Gerenciar]", phone.WaitFor("Você é administrador"));
			phone.Do("back");
			phone.WaitFor("Cesta Rosa");
			phone.Do("tap Cesta Rosa");
			Assert.DoesNotContain("Gerenciar", phone.WaitFor("DataItemDetailPage: Cesta Rosa"));
		}

		// "Gerenciar" on a company the user collaborates on (its menu shows its phone): the workflow pages check and save (the CNPJ typed keeps its mask), the main image is changed.
		[Fact]
		public void CompanyIsManagedThroughItsMenu()
		{
			var id = Item("Company", "Padaria Aurora", "rui.own@example.com");
			// The phone is posted directly so the menu's WhatsApp line can be checked without
			// editing it first.
			Backend.Send(HttpMethod.Post, "Phones", $"{{\"DataItemId\":\"{id}\",\"CountryCode\":\"55\",\"Number\":\"2133334444\",\"PhoneNumberType\":\"Mobile\"}}");
			var phone = OpenOwnItem("Rui", "rui.own@example.com", "Meus Empresas", "Padaria Aurora");
			phone.Do("tap Gerenciar");
			Assert.Contains("Editar WhatsApp | 55 2133334444", phone.WaitFor("Gerenciar Padaria Aurora"));
			phone.Do("tap Editar Informações Básicas");
			phone.WaitFor("Informações Básicas");
			phone.Do("tap Salvar");
			var screen = phone.WaitFor("Ops! Parece que faltou algo");
			Assert.Contains("- Descrição está vazia", screen);
			Assert.Contains("- Número do documento está vazio", screen);
			phone.Do("tap OK");
			// The CNPJ is typed without punctuation. Reopening the page and the backend both
			// expect 11.222.333/0001-81.
			phone.Do("type Documento 11222333000181");
			phone.Do("type Descrição Pães e bolos");
			phone.Do("tap Salvar");
			phone.WaitFor("Editar Informações Básicas | Padaria Aurora | Pães e bolos");
			phone.Do("tap Editar Informações Básicas");
			Assert.Contains("[Entry Documento: 11.222.333/0001-81]", phone.WaitFor("[Entry Documento: "));
			// Saving again with the masked value must succeed, which shows the mask does not break
			// the document check.
			phone.Do("tap Salvar");
			phone.WaitFor("Editar Informações Básicas | Padaria Aurora | Pães e bolos");
			phone.Do("tap Editar Formas de Pagamento");
			phone.WaitFor("Aceita Dinheiro");
			// Saving the payment page unchanged still stores its defaults; AcceptMoney is asserted
			// true at the end.
			phone.Do("tap Salvar");
			phone.WaitFor("Dinheiro, Cartão de crédito");
			phone.Do("tap Imagem Principal");
			phone.WaitFor("Deseja alterar a imagem principal de Padaria Aurora?");
			phone.Do("tap OK");
			PickPhoto(phone);
			phone.WaitFor("Salvar agora?");
			phone.Do("tap Sim");
			phone.WaitFor("Imagem enviada com sucesso.");
			var item = JObject.Parse(Backend.Send(HttpMethod.Get, "DataItems/" + id));
			Assert.Equal("11.222.333/0001-81", (string)item["Company"]["DocumentNumber"]);
			Assert.True((bool)item["PaymentInfo"]["AcceptMoney"]);
			// The uploaded test file is a PNG, so the stored wide image URI is expected to keep
			// that extension.
			Assert.EndsWith(".png", (string)item["MediaImageData"]["WideImageUri"]);
		}

		// The company's administrators: the e-mail checks, then the added administrator sees "Gerenciar" on the item.
		[Fact]
		public void AddedAdministratorManagesTheItem()
		{
			Item("Company", "Oficina Norte", "eva.own@example.com");
			var phone = OpenOwnItem("Eva", "eva.own@example.com", "Meus Empresas", "Oficina Norte");
			phone.Do("tap Gerenciar");
			phone.WaitFor("Adicionar Administradores");
			phone.Do("tap Adicionar Administradores");
			phone.WaitFor("Convidar");
			phone.Do("tap Adicionar");
			phone.WaitFor("Nennhum e-mail informado.");
			phone.Do("tap Ok");
			phone.Do("type Email davi-sem-arroba");
			phone.Do("tap Adicionar");
			phone.WaitFor("Email informado não é válido.");
			phone.Do("tap Ok");
			phone.Do("type Email davi.own@example.com");
			phone.Do("type Gerente Dono");
			phone.Do("tap Adicionar");
			Assert.Contains("davi.own@example.com | Dono", phone.WaitFor("davi.own@example.com adicionado com sucesso!"));

			// The added administrator never had an item seeded for them. The invitation alone must
			// make the company appear under their "Meus Empresas" with "Gerenciar".
			var other = OpenOwnItem("Davi", "davi.own@example.com", "Meus Empresas", "Oficina Norte");
			Assert.Contains("[Toolbar Gerenciar]", other.Screen);
		}

		// The gallery opened from the detail holds the main image's slot; reloaded without images it says so and closes; an admin uploads a picked image.
		[Fact]
		public void GalleryShowsAndUploadsImages()
		{
			var id = Item("Product", "Vaso Azul", "ivo.own@example.com");
			var phone = OpenOwnItem("Ivo", "ivo.own@example.com", "Meus Produtos", "Vaso Azul");
			phone.Do("tap Gerenciar");
			phone.WaitFor("Adicionar Imagens");
			phone.Do("tap Adicionar Imagens");
			phone.WaitFor("ImageGalleryPage");
			phone.Do("back");
			phone.WaitFor("DataItemMenuPage");
			// The second opening of the gallery reloads the item's media. With none stored, it
			// shows the empty message and closes back to the menu.
			phone.Do("tap Adicionar Imagens");
			phone.WaitFor("Nenhuma imagem cadastrada");
			// A media is posted straight to the backend so the next opening of the gallery starts
			// with one image.
			Backend.Send(HttpMethod.Post, "DataItemMedias", $"{{\"DataItemId\":\"{id}\",\"ResourceUri\":\"{Backend.Uri}/uploads/vaso.png\",\"DataItemMediaType\":\"Image\"}}");
			phone.Do("tap OK");
			phone.WaitFor("DataItemMenuPage");
			phone.Do("back");
			phone.WaitFor("DataItemDetailPage");
			phone.Do("tap Gerenciar");
			phone.WaitFor("Adicionar Imagens");
			phone.Do("tap Adicionar Imagens");
			phone.WaitFor("Adicionar Imagem");
			phone.Do("tap Adicionar Imagem");
			PickPhoto(phone);
			phone.WaitFor("Enviar imagem agora?");
			phone.Do("tap OK");
			var screen = phone.WaitFor("Imagem Enviada com sucesso!");
			// Slot #2 exists because the posted media and the uploaded image make two, which the
			// Where count below also checks.
			Assert.Contains("<#2>", screen);
			Assert.Equal(2, Where("DataItemMedias", "DataItemId", id).Count);
		}

		// A pet's vaccination cards: the name check, two new cards, an edit and a delete.
		[Fact]
		public void VaccinationCardsAreCreatedEditedAndDeleted()
		{
			var id = Item("Pet", "Rex", "noa.own@example.com", ",\"Pet\":{\"Weight\":12.5}");
			var phone = OpenOwnItem("Noa", "noa.own@example.com", "Meus Pets", "Rex");
			phone.Do("tap Vacinas");
			phone.WaitFor("Cadastrar Vacina");
			phone.Do("tap Cadastrar Vacina");
			phone.WaitFor("Cartão de Vacinação");
			phone.Do("tap Salvar");
			phone.WaitFor("Necessário preencher o nome da vacina");
			phone.Do("tap OK");
			phone.Do("type Vacina V10");
			// A dose typed as 1.5 is expected back as "1,5 mL" on the card list.
			phone.Do("type Dose (ml) 1.5");
			phone.Do("tap Salvar");
			phone.WaitFor("1,5 mL");
			phone.Do("tap Cadastrar Vacina");
			phone.WaitFor("Cartão de Vacinação");
			// The second card gets only a name, which is enough to pass the name check.
			phone.Do("type Vacina Antirrábica");
			phone.Do("tap Salvar");
			phone.WaitFor("Antirrábica");
			phone.Do("tap V10");
			phone.WaitFor("Cartão de Vacinação");
			phone.Do("type Observação Reforço anual");
			phone.Do("tap Salvar");
			phone.WaitFor("VaccinationCardListPage");
			phone.Do("tap Antirrábica");
			phone.WaitFor("Cartão de Vacinação");
			phone.Do("tap Excluir");
			phone.WaitFor("Deseja realmente excluir? Esta ação não poderá ser desfeita");
			phone.Do("tap Sim");
			// After the delete, only V10 should remain, carrying the observation added in the edit
			// step.
			var screen = phone.WaitFor("Excluido com sucesso");
			Assert.DoesNotContain("Antirrábica", screen);
			var cards = Where("VaccinationCards", "DataItemId", id);
			Assert.Equal("Reforço anual", (string)Assert.Single(cards)["Observation"]);
		}
	}
}
