/*
 * Seeds groups, sub-groups, tags, items, media and favourites through backend POSTs, then drives a
 * `Device` through the dashboard strips, paged and filtered lists, the tag tree, an item's detail,
 * variation choice, search and document lists. `Member` first forces the lazy `Solutions` setup,
 * creates the user in or out of the catalogue group, runs an optional seeding callback with the
 * new user's Id, and then signs in. Tests that use an unsigned device force `Solutions` themselves
 * or do without it. Each test builds a six-hex-character suffix from a new Guid, so its titles
 * differ from those of other tests and runs.
 */
using System;
using System.Linq;
using System.Net.Http;
using FenroRio.Core.Data.DataModels;
using Newtonsoft.Json.Linq;
using Xunit;

namespace FenroRio.Tests
{
	public class CatalogueJobsTests
	{
		const string Store = "3b0e6a52-6f0c-4c58-9a57-2f1d6c0a0002";
		// The seeded user group that sees the dashboard's catalogue strips, and the root tag of its "Coleções" strip.
		const string CatalogueGroup = "C47A1060-0000-4000-8000-000000000001", RootTag = "7a9e0c55-0000-4000-8000-000000000001";

		// The company's sales-order and favourites solutions.
		static readonly Lazy<bool> Solutions = new Lazy<bool>(() =>
		{
			// The lambda runs on the first read of `Value`, at most once per class load, and posts
			// both solutions. The returned true only marks that the posts were made.
			foreach (var (name, id) in new[] { ("Pedidos", "17C87E70-A730-4DDB-9A74-3CCB36322DA7"), ("Favoritos", "BA601296-B382-4B74-9A95-2E3C8BDB661B") })
				Backend.Send(HttpMethod.Post, "SubscriptionSolutions", $"{{\"CompanyId\":\"3b0e6a52-6f0c-4c58-9a57-2f1d6c0a0003\",\"Name\":\"{name}\",\"SolutionId\":\"{id}\"}}");
			return true;
		});

		static string Post(string set, string json) => (string)JObject.Parse(Backend.Send(HttpMethod.Post, set, json))["Id"];

		/// <summary>
		/// Every item gets the Body "Sobre " + title and an InitialPrice of 20, which is why
		/// assertions look for "| Sobre" and "R$ 20,00". `extra` must begin with a comma.
		/// </summary>
		static string Item(string type, string title, string extra = "") =>
			Post("DataItems", $"{{\"Type\":\"{type}\",\"DataStoreId\":\"{Store}\",\"Visible\":true,\"Description\":{{\"Title\":\"{title}\",\"Body\":\"Sobre {title}\"}},\"Price\":{{\"InitialPrice\":20}}{extra}}}");

		/// <summary>
		/// Creates the tag, then links it under `parent`, and returns the new Id so calls can be
		/// chained into a tree (RootTag → Inverno → Chás / Chocolates).
		/// </summary>
		static string Tag(string title, string parent)
		{
			var id = Post("Tags", $"{{\"DataStoreId\":\"{Store}\",\"Presentation\":{{\"Title\":\"{title}\"}}}}");
			Post("TagTagRelations", $"{{\"TagId\":\"{parent}\",\"ChildTagId\":\"{id}\"}}");
			return id;
		}

		// A signed-in user (made on the backend first, so a group and data can be given) on a fresh dashboard.
		static Device Member(string name, out string userId, bool catalogue = true, Action<string> data = null)
		{
			// Reading `Value` makes sure the solutions are posted before the first sign-in.
			_ = Solutions.Value;
			var email = $"{name.ToLowerInvariant()}.{Guid.NewGuid():N}@example.com";
			// `catalogue` chooses between a Groups array holding the catalogue group and an empty
			// array "[]". The detail test passes false.
			userId = Post("ApplicationUsers", $"{{\"Email\":\"{email}\",\"ApplicationId\":\"3b0e6a52-6f0c-4c58-9a57-2f1d6c0a0001\",\"Groups\":[{(catalogue ? $"{{\"Id\":\"{CatalogueGroup}\"}}" : "")}]}}");
			// Unlike the booking tests' helper, the callback receives the user's Id, not the
			// e-mail.
			data?.Invoke(userId);
			var phone = new Device().SignedIn(name, email);
			phone.Do("back");
			phone.Do("tap Início");
			phone.WaitFor("DashboardPage");
			return phone;
		}

		// The dashboard's item, group and favourites strips, "Ver Todos", a group's sub-groups, a sub-group's items, an empty sub-group.
		[Fact]
		public void DashboardStripsOpenItemAndGroupLists()
		{
			// Six hex digits of a new Guid, made per test.
			var k = Guid.NewGuid().ToString("N")[..6];
			var snacks = Post("Groups", $"{{\"Title\":\"Petiscos {k}\",\"Type\":\"Bar\",\"DataStoreId\":\"{Store}\"}}");
			var drinks = Post("Groups", $"{{\"Title\":\"Drinks {k}\",\"Type\":\"Bar\",\"DataStoreId\":\"{Store}\"}}");
			var lemon = Post("SubGroups", $"{{\"Title\":\"Caipirinhas\",\"GroupId\":\"{drinks}\"}}");
			Post("SubGroups", $"{{\"Title\":\"Vinhos\",\"GroupId\":\"{drinks}\"}}");
			var snack = Item("Bar", $"Bolinho {k}", $",\"GroupTypeId\":\"{snacks}\"");
			Item("Bar", $"Caipirinha {k}", $",\"GroupTypeId\":\"{drinks}\",\"SubGroupTypeId\":\"{lemon}\"");
			// The favourite is posted before sign-in, so "Seus favoritos" already holds it on the
			// first dashboard.
			var phone = Member("Lia", out _, true, user => Post("DataItemUsers", $"{{\"ApplicationUserId\":\"{user}\",\"DataItemId\":\"{snack}\",\"RelationType\":\"Favorite\"}}"));
			phone.WaitFor("Seus favoritos");
			Assert.Contains($"<Bolinho {k}>", phone.Screen);
			Assert.Contains($"Drinks {k}", phone.Screen);
			Assert.Contains($"Bolinho {k} | R$ 20,00", phone.Screen);
			Assert.Contains($"Caipirinha {k} | R$ 20,00", phone.Screen);
			phone.Do("tap Ver Todos");
			Assert.Contains($"Caipirinha {k}", phone.WaitFor("DataItemsListPage: Lista de Itens"));
			phone.Do("back");
			phone.WaitFor("DashboardPage");
			phone.Do($"tap Drinks {k}");
			phone.WaitFor("Caipirinhas");
			phone.Do("tap Caipirinhas");
			// The "Caipirinhas" sub-group lists only its own item. "Vinhos" has none and shows the
			// "Nenhum item econtrado" toast.
			Assert.DoesNotContain($"Bolinho {k}", phone.WaitFor($"Caipirinha {k} | Sobre"));
			phone.Do("back");
			phone.WaitFor("DashboardPage");
			phone.Do($"tap Drinks {k}");
			phone.WaitFor("Vinhos");
			phone.Do("tap Vinhos");
			Assert.Contains("[Toast Nenhum item econtrado]", phone.WaitFor("Nenhum item econtrado"));
		}

		// The lists' rules: pages of 10 load as the last row shows; with the application's closed-items switch on, an item closed
		// now stays (flagged) in a group's list and is left out of a list without a group filter.
		[Fact]
		public void ListsLoadPagesOfTenAndHideClosedItemsOutsideAGroup()
		{
			const string app = "Applications/3b0e6a52-6f0c-4c58-9a57-2f1d6c0a0001";
			var k = Guid.NewGuid().ToString("N")[..6];
			var bars = Post("Groups", $"{{\"Title\":\"Bares {k}\",\"Type\":\"Bar\",\"DataStoreId\":\"{Store}\"}}");
			// Eleven items plus one closed item make more than one page of 10. "Bar … 11" only
			// appears once a second page loads. The :00 format gives "01" to "11".
			for (int i = 1; i <= 11; i++)
				Item("Bar", $"Bar {k} {i:00}", $",\"GroupTypeId\":\"{bars}\"");
			// An empty Configs list leaves the item with no open hours, so it counts as closed
			// now.
			Item("Bar", $"Fechado {k}", $",\"GroupTypeId\":\"{bars}\",\"Schedule\":{{\"Configs\":[]}}");
			// The whole Customization object is read, changed and patched back, so its other
			// settings keep their values.
			var customization = (JObject)JObject.Parse(Backend.Send(HttpMethod.Get, app))["Customization"];
			customization["ShowMessageClosedAndBlockDataItemWithSchedule"] = true;
			Backend.Send(HttpMethod.Patch, app, new JObject { ["Customization"] = customization }.ToString());
			try
			{
				var phone = Member("Edu", out _);
				phone.WaitFor($"Bares {k}");
				phone.Do($"tap Bares {k}");
				// Inside its group the closed item stays in the list, with "Fechado agora" at the
				// end of its row.
				Assert.Matches($"Fechado {k} \\|.*\\| Fechado agora", phone.WaitFor($"Bar {k} 01"));
				phone.Do("back");
				phone.WaitFor("DashboardPage");
				phone.Do("tap Ver Todos");
				Assert.DoesNotContain($"Fechado {k}", phone.WaitFor($"Bar {k} 11"));
			}
			finally
			{
				customization["ShowMessageClosedAndBlockDataItemWithSchedule"] = false;
				Backend.Send(HttpMethod.Patch, app, new JObject { ["Customization"] = customization }.ToString());
			}
		}

		// The "Coleções" strip's tag, its child tags, a tag without items, and the items of a tag opening in the cart mode of the detail.
		[Fact]
		public void TagTreeLeadsToTheItemsOfATag()
		{
			var k = Guid.NewGuid().ToString("N")[..6];
			var winter = Tag($"Inverno {k}", RootTag);
			var teas = Tag("Chás", winter);
			Tag("Chocolates", winter);
			foreach (var title in new[] { $"Chá Preto {k}", $"Chá Mate {k}" })
				Post("TagDataItemRelations", $"{{\"TagId\":\"{teas}\",\"DataItemId\":\"{Item("Product", title)}\",\"RelationType\":\"Normal\"}}");
			var phone = Member("Rui", out _);
			phone.WaitFor($"Inverno {k}");
			phone.Do($"tap Inverno {k}");
			phone.WaitFor("TagListPage");
			phone.WaitFor("Chocolates");
			phone.Do("tap Chocolates");
			Assert.Contains("[Toast Nenhum item encontrado]", phone.WaitFor("Nenhum item encontrado"));
			phone.Do("tap Chás");
			phone.WaitFor("Selecione uma opção de Chás");
			Assert.Contains($"Chá Preto {k}", phone.WaitFor($"Chá Mate {k}"));
			phone.Do($"tap Chá Mate {k}");
			Assert.Contains("DataItemDetailPage: Chá Mate", phone.WaitFor("DataItemDetailPage"));
		}

		// A store's detail with its children, WhatsApp, share and map; a child's detail; favourite on and off, and the limit of 10.
		[Fact]
		public void ItemDetailShowsChildrenAndKeepsFavourites()
		{
			var k = Guid.NewGuid().ToString("N")[..6];
			// The same address JSON is used both for Addresses and for the helper's FirstAddress.
			// The map link joins it as "line, number - city - state".
			const string address = "{\"AddressLine1\":\"Rua Augusta\",\"Number\":\"10\",\"City\":\"São Paulo\",\"StateProvince\":\"SP\"}";
			// The WhatsApp link joins DDD and Number: "11" + "999990000" gives phone=11999990000.
			var store = Item("Store", $"Loja {k}", $",\"Addresses\":[{address}],\"Helper\":{{\"Auxiliary\":{{\"FirstAddress\":{address},\"FirstPhone\":{{\"DDD\":\"11\",\"Number\":\"999990000\"}}}}}}");
			Item("Product", $"Chá Preto {k}", $",\"ParentId\":\"{store}\"");
			Item("Product", $"Chá Mate {k}", $",\"ParentId\":\"{store}\"");
			var phone = Member("Ana", out var user, false);
			phone.OpenBySearch($"Loja {k}");
			phone.WaitFor($"Chá Mate {k} | R$ 20,00");
			Assert.Contains($"Chá Preto {k} | R$ 20,00", phone.Screen);
			Assert.Contains("[opens] https://api.whatsapp.com/send?phone=11999990000", phone.Do("tap WhatsApp"));
			Assert.Contains($"[opens] share \"Loja {k}\": Sobre Loja {k}", phone.Do("tap Compartilhar"));
			phone.Do("tap Localização");
			phone.Do("tap Rua Augusta");
			Assert.Contains("[opens] geo:0,0?q=Rua Augusta, 10 - São Paulo - SP", phone.Do("tap OK"));
			// The first tap adds the favourite. The second asks for confirmation and removes it.
			phone.Do("tap Favoritar");
			phone.WaitFor($"Loja {k} adicionado com sucesso");
			phone.Do("tap Favoritar");
			phone.WaitFor($"Remover Loja {k} dos seus favoritos?");
			phone.Do("tap OK");
			phone.WaitFor("Removido dos favoritos com sucesso!");
			phone.Do($"tap Chá Preto {k}");
			phone.WaitFor("DataItemDetailPage: Chá Preto");
			// Ten favourites posted straight to the backend while the child's detail is open. The
			// next "Favoritar" is then refused at the limit of 10.
			for (int i = 0; i < 10; i++)
				Post("DataItemUsers", $"{{\"ApplicationUserId\":\"{user}\",\"DataItemId\":\"{Item("Product", $"Fav {i} {k}")}\",\"RelationType\":\"Favorite\"}}");
			phone.Do("tap Favoritar");
			phone.WaitFor("Você já atingiu o número máximo de 10 itens nos seus favoritos");
		}

		// Options of a grid with their stock, an option out of stock, two units of the other into the local cart as "ITEM - OPTION".
		[Fact]
		public void VariationChoiceAddsTheOptionToTheCart()
		{
			var k = Guid.NewGuid().ToString("N")[..6];
			// Two variations priced at 30, each with one option in a grid titled "Cor": "Azul"
			// with 3 in stock and "Verde" with 0. Ids carry k so they are new on every run.
			var options = string.Join(",", new[] { ("Azul", 3), ("Verde", 0) }.Select(o =>
				$"{{\"Id\":\"{k}-{o.Item1}\",\"StockInfo\":{{\"Quantity\":{o.Item2}}},\"Price\":{{\"InitialPrice\":30}},\"VariationsOptions\":[{{\"Id\":\"{k}-o{o.Item1}\",\"Title\":\"{o.Item1}\",\"VariationGridId\":\"{k}-g\",\"VariationGrid\":{{\"Id\":\"{k}-g\",\"Title\":\"Cor\"}}}}]}}"));
			Item("Product", $"Caneca {k}", $",\"Helper\":{{\"Auxiliary\":{{\"Actions\":{{\"SalesOrder\":true}}}}}},\"Variations\":[{options}]");
			// This test never calls `Member`, so it forces the solutions setup itself.
			_ = Solutions.Value;
			var phone = new Device().PastIntroduction();
			phone.OpenBySearch($"Caneca {k}");
			phone.WaitFor("Selecionar Opções");
			// While no option is chosen, the detail offers "Selecionar Opções" instead of
			// "Adicionar ao Carrinho".
			Assert.DoesNotContain("Adicionar ao Carrinho", phone.Screen);
			phone.Do("tap Selecionar Opções");
			Assert.Contains("Cor | Azul | Verde", phone.WaitFor("VariationChoosePage"));
			phone.Do("tap Cor");
			phone.WaitFor("VariationOptionChoosePage");
			// Choosing the option with zero stock is refused, and the grid must be opened again.
			phone.Do("tap Verde");
			phone.WaitFor("Opção: Verde não disponível no momento");
			phone.Do("tap OK");
			phone.Do("tap Cor");
			phone.WaitFor("VariationOptionChoosePage");
			phone.Do("tap Azul");
			phone.WaitFor("Opção Selecionada");
			phone.Do("tap #1");
			phone.Do("tap Adicionar ao Carrinho");
			// The cart toast names the item and its chosen option, joined by " - ".
			Assert.Contains($"[Toast Caneca {k} - Azul adicionado no carrinho!]", phone.WaitFor("adicionado no carrinho"));
		}

		// Every typed text searches the store's items; a result opens its detail; a text without matches empties the list.
		[Fact]
		public void SearchFindsItemsByText()
		{
			var k = Guid.NewGuid().ToString("N")[..6];
			// Both titles contain "Café " + k, so searching for k alone lists both, and appending
			// "zz" matches neither.
			Item("Product", $"Café {k} Torrado");
			Item("Service", $"Aula de Café {k}");
			var phone = new Device().PastIntroduction();
			phone.OpenBySearch($"Café {k} Torrado");
			phone.Do("back");
			phone.Do($"type Buscar {k}");
			Assert.Contains($"- <Aula de Café {k}", phone.WaitFor($"- <Café {k} Torrado"));
			Assert.DoesNotContain($"Café {k}", phone.Do($"type Buscar {k}zz"));
		}

		// A document category lists its documents, filters them by type and opens one; a category without documents says so.
		[Fact]
		public void DocumentCategoryListsItsDocuments()
		{
			var k = Guid.NewGuid().ToString("N")[..6];
			var manuals = Item("DocumentCategory", $"Manuais {k}");
			foreach (var doc in new[] { "Guia.pdf", "Contrato.docx" })
				Post("DataItemMedias", $"{{\"DataItemId\":\"{manuals}\",\"Type\":\"Document\",\"Title\":\"{doc}\",\"ResourceUri\":\"http://127.0.0.1/docs/{k}/{doc}\"}}");
			Item("DocumentCategory", $"Vazio {k}");
			var phone = new Device().PastIntroduction();
			// The second argument names the page that opening this search result must reach, since
			// a document category opens its document list rather than the usual item detail.
			phone.OpenBySearch($"Manuais {k}", "DocumentListPage");
			Assert.Contains("- Contrato.docx", phone.WaitFor("- Guia.pdf"));
			// Filtering by ".pdf" hides the .docx document.
			phone.Do("type Filtrar por tipo .pdf");
			Assert.DoesNotContain("Contrato.docx", phone.Screen);
			Assert.Contains($"[opens] http://127.0.0.1/docs/{k}/Guia.pdf", phone.Do("tap Guia.pdf"));
			phone.Do("back");
			phone.Do($"type Buscar Vazio {k}");
			phone.WaitFor($"- <Vazio {k}");
			phone.Do($"tap Vazio {k}");
			// The category without documents reports so, and OK returns to the search page.
			phone.WaitFor("Nenhum documento encontrado");
			phone.Do("tap OK");
			phone.WaitFor("SearchDataItemPage");
		}
	}
}
