using System;
using System.Linq;
using System.Net.Http;
using Newtonsoft.Json.Linq;
using Xunit;

namespace FenroRio.Tests
{
	public class OrderJobsTests
	{
		const string Store = "3b0e6a52-6f0c-4c58-9a57-2f1d6c0a0002";

		// The sales-order solution of the seeded company and the store's marketplace (salesman, origin, payment methods).
		static readonly Lazy<bool> Sales = new Lazy<bool>(() =>
		{
			Backend.Send(HttpMethod.Post, "SubscriptionSolutions", "{\"CompanyId\":\"3b0e6a52-6f0c-4c58-9a57-2f1d6c0a0003\",\"Name\":\"Pedidos\",\"SolutionId\":\"17C87E70-A730-4DDB-9A74-3CCB36322DA7\"}");
			if (JArray.Parse(Backend.Send(HttpMethod.Get, $"Marketplaces?$filter=DataStoreId eq '{Store}'")).Count == 0)
				Backend.Send(HttpMethod.Post, "Marketplaces", $"{{\"DataStoreId\":\"{Store}\",\"SalesmanUserId\":\"vendedor-1\",\"DefaultFinancialOriginId\":\"origem-app\",\"Iugu\":{{\"InTest\":true}},\"PaymentInfo\":{{\"AcceptMoney\":true,\"AcceptsCreditCard\":true,\"AcceptsBankSlip\":true}}}}");
			return true;
		});

		static string Post(string set, string json) => (string)JObject.Parse(Backend.Send(HttpMethod.Post, set, json))["Id"];

		// A product sold in sizes P and M, with extra item fields.
		static string Product(string title, decimal price, string extra = "") => Post("DataItems",
			$"{{\"Type\":\"Product\",\"DataStoreId\":\"{Store}\",\"Visible\":true,\"Description\":{{\"Title\":\"{title}\"}},\"Price\":{{\"InitialPrice\":{price}}},\"Helper\":{{\"Auxiliary\":{{\"Actions\":{{\"SalesOrder\":true}}}}}}{extra},\"Variations\":[" +
			string.Join(",", new[] { "P", "M" }.Select(size => $"{{\"Id\":\"{title}-{size}\",\"StockInfo\":{{\"Quantity\":5}},\"Price\":{{\"InitialPrice\":{price}}},\"VariationsOptions\":[{{\"Id\":\"{title}-o{size}\",\"Title\":\"{size}\",\"VariationGridId\":\"{title}-g\",\"VariationGrid\":{{\"Id\":\"{title}-g\",\"Title\":\"Tamanho\"}}}}]}}")) + "]}");

		// An order of the signed-in user's customer, as the store's back office leaves it.
		static string Order(string email, string status, string item, string extra = "")
		{
			var customer = Post("Customers", $"{{\"Email\":\"{email}\",\"FirstName\":\"Cliente\",\"DataStoreId\":\"{Store}\"}}");
			return Post("FinancialRequests", $"{{\"DataStoreId\":\"{Store}\",\"CustomerId\":\"{customer}\",\"Status\":\"{status}\"{extra},\"Items\":[{{\"Description\":\"{item}\",\"Quantity\":2,\"Price\":{{\"InitialPrice\":12.5}},\"CanRemoveItem\":true,\"FromItem\":{{\"Id\":\"{item}\"}}}}]}}");
		}

		static Device Shopper(string name, out string email)
		{
			_ = Sales.Value;
			email = $"{name.ToLowerInvariant()}.{Guid.NewGuid():N}@example.com";
			var phone = new Device().SignedIn(name, email);
			phone.Do("back");
			phone.WaitFor("DashboardPage");
			return phone;
		}

		// Item detail, "Selecionar Opções", a size, two units, "Adicionar ao Carrinho".
		static void AddToCart(Device phone, string title, string size)
		{
			phone.Do("tap Produtos");
			phone.WaitFor(title);
			phone.Do("tap " + title);
			phone.WaitFor("Selecionar Opções");
			phone.Do("tap Selecionar Opções");
			phone.WaitFor("VariationChoosePage");
			phone.Do("tap Tamanho");
			phone.WaitFor("VariationOptionChoosePage");
			phone.Do("tap " + size);
			phone.WaitFor("Opção Selecionada");
			phone.Do("tap #1");
			phone.Do("tap Adicionar ao Carrinho");
			phone.WaitFor("adicionado no carrinho");
			phone.Do("back");
			phone.Do("back");
			phone.WaitFor("VER PEDIDO");
		}

		// Two items in the SQLite cart as "ITEM - OPTION" lines, "VER PEDIDO", the zenrofen confirmation, an observation,
		// "Ir para Fatura": a bank slip first sends the user without CPF to the profile, then is created; a card invoice opens
		// its secure page and the thanks page. The order is on the server with its lines, and its invoices stay pending.
		[Fact]
		public void CartBecomesOrderWithPendingInvoices()
		{
			Product("Camiseta Carrinho", 30);
			var phone = Shopper("Bruna", out var email);
			AddToCart(phone, "Camiseta Carrinho", "P");
			AddToCart(phone, "Camiseta Carrinho", "M");
			Assert.Contains("| 2 | VER PEDIDO | R$ 120,00", phone.Screen);
			phone.Do("tap VER PEDIDO");
			phone.WaitFor("Ir para Fatura");
			phone.Do("tap Confirmar");
			phone.Do("type Coloque uma observação (Opcional) Sem etiqueta");
			phone.Do("tap Ir para Fatura");
			phone.WaitFor("Selecione uma forma de pagamento");
			phone.Do("tap Boleto");
			phone.WaitFor("- CPF");
			phone.Do("tap OK");
			phone.WaitFor("AccountPage");
			phone.Do("type CPF 52998224725");
			phone.Do("type DDD 21");
			phone.Do("type Número 987654321");
			phone.Do("type Digite um endereço ou local Praça da Sé");
			phone.WaitFor("01001-000");
			phone.Do("tap Praça da Sé");
			phone.Do("tap Salvar");
			phone.WaitFor("Ir para Fatura");
			phone.Do("tap Ir para Fatura");
			phone.WaitFor("Selecione uma forma de pagamento");
			phone.Do("tap Cartão de crédito");
			phone.WaitFor("🔒 SEGURO");
			Assert.Contains("Fatura", phone.Screen);
			Assert.Contains("R$ 120,00", phone.Screen);
			phone.Do("back");
			phone.WaitFor("Obrigado por utilizar nosso serviço!");
			var order = (JObject)JArray.Parse(Backend.Send(HttpMethod.Get, $"FinancialRequests?$filter=Customer/Email eq '{email}'")).Single();
			Assert.Equal("vendedor-1", (string)order["SalesmanUserId"]);
			Assert.Equal(new[] { "Camiseta Carrinho - M", "Camiseta Carrinho - P" }, ((JArray)order["Items"]).Select(i => (string)i["Description"]).OrderBy(d => d));
			var invoices = JArray.Parse(Backend.Send(HttpMethod.Get, $"IuguInvoices?$filter=FinancialRequestId eq '{order["Id"]}'"));
			Assert.Equal(new[] { "bank_slip", "credit_card" }, invoices.Select(i => (string)i["PayableWith"]).OrderBy(m => m));
			Assert.All(invoices, i => Assert.Equal("pending", (string)i["Status"]));
		}

		// "Meus pedidos" lists the user's orders; the one on its way opens in track mode with its invoices; an open one is closed;
		// "Selecionar Cliente" lists the customers and adds one (a nameless one is refused).
		[Fact]
		public void MyOrdersTrackingAndCustomers()
		{
			var phone = Shopper("Lia", out var email);
			var onTheWay = Order(email, "EmRota", "Pizza Lia");
			Post("FinancialDocuments", $"{{\"FinancialRequestId\":\"{onTheWay}\",\"DocumentNumber\":{{\"NumberAndSeriePresentation\":\"NF-{onTheWay[..4]}\"}},\"FinancialInvoices\":[{{\"InstallmentNumber\":\"1\",\"Description\":\"Parcela única Lia\"}}]}}");
			var open = Order(email, "Open", "Bolo Lia");
			phone.Do("menu");
			phone.Do("tap Meus pedidos");
			phone.WaitFor("EmRota");
			Assert.Contains("Aberto", phone.Screen);
			phone.Do("tap EmRota");
			phone.WaitFor("Pizza Lia");
			phone.Do("tap Acompanhar Pedido");
			phone.WaitFor("Parcela única Lia");
			Assert.Contains($"NF-{onTheWay[..4]}", phone.Screen);
			phone.Do("back");
			phone.Do("back");
			phone.WaitFor("Aberto");
			phone.Do("tap Aberto");
			phone.WaitFor("Bolo Lia");
			phone.Do("tap Confirmar");
			phone.Do("tap Finalizar Pedido");
			phone.WaitFor("Salvo com sucesso!");
			Assert.Equal("Closed", (string)JObject.Parse(Backend.Send(HttpMethod.Get, "FinancialRequests/" + open))["Status"]);
			phone.Do("tap OK");
			phone.WaitFor("Selecionar Cliente");
			phone.Do("tap Selecionar Cliente");
			phone.WaitFor("Adicionar Cliente");
			phone.Do("tap Adicionar Cliente");
			phone.WaitFor("CustomerCreatePage");
			phone.Do("tap Salvar");
			phone.WaitFor("Nome está vazio.");
			phone.Do("tap Ok");
			phone.Do("type Nome Marta Lia");
			phone.Do("type Email marta.lia@example.com");
			phone.Do("tap Salvar");
			phone.WaitFor("Cliente Marta Lia salvo.");
			phone.Do("tap OK");
			phone.WaitFor("marta.lia@example.com");
		}

		// An order awaiting the store is canceled; one placed in the app and completed by the store, within the store's
		// refund days, asks for a refund from its line (a reason is required).
		[Fact]
		public void CancelOrderAndAskRefund()
		{
			Product("Torta Rui", 20);
			var phone = Shopper("Rui", out var email);
			Backend.Send(HttpMethod.Patch, "DataStores/" + Store, "{\"MaxDaysToRefund\":7}");
			var waiting = Order(email, "Awaiting", "Suco Rui");
			AddToCart(phone, "Torta Rui", "P");
			phone.Do("tap VER PEDIDO");
			phone.WaitFor("Ir para Fatura");
			phone.Do("tap Confirmar");
			phone.Do("tap Ir para Fatura");
			phone.WaitFor("Selecione uma forma de pagamento");
			phone.Do("tap Dinheiro");
			phone.WaitFor("🔒 SEGURO");
			phone.Do("back");
			phone.WaitFor("Obrigado por utilizar nosso serviço!");
			var done = (string)JArray.Parse(Backend.Send(HttpMethod.Get, $"FinancialRequests?$filter=Customer/Email eq '{email}'")).Single(o => (string)o["Id"] != waiting)["Id"];
			Backend.Send(HttpMethod.Patch, "FinancialRequests/" + done, "{\"Status\":\"Completed\"}");
			phone.Do("menu");
			phone.Do("tap Meus pedidos");
			phone.WaitFor("Awaiting");
			phone.Do("tap Awaiting");
			phone.WaitFor("Suco Rui");
			phone.Do("tap Cancelar Pedido");
			phone.WaitFor("Tem certeza que deseja cancelar este pedido?");
			phone.Do("tap OK");
			phone.WaitFor("Pedido cancelado com sucesso");
			Assert.Equal("Canceled", (string)JObject.Parse(Backend.Send(HttpMethod.Get, "FinancialRequests/" + waiting))["Status"]);
			phone.WaitFor("Completed");
			phone.Do("tap Completed");
			phone.WaitFor("Torta Rui - P");
			phone.Do("tap #1");
			phone.WaitFor("Este é o último item no carrinho");
			phone.Do("tap Sim");
			phone.WaitFor("Tem certeza que deseja cancelar este pedido?");
			phone.Do("tap OK");
			phone.WaitFor("Solicitar Cancelamento");
			phone.Do("tap Solicitar Cancelamento");
			phone.WaitFor("Necessário informar o motivo do cancelamento");
			phone.Do("tap OK");
			phone.Do("type Motivo do Cancelamento Chegou fria");
			phone.Do("tap Solicitar Cancelamento");
			phone.WaitFor("Deseja realmente cancelar este pedido?");
			phone.Do("tap OK");
			phone.WaitFor("Solicitação de cancelamento criada com sucesso");
			var refund = (JObject)JArray.Parse(Backend.Send(HttpMethod.Get, $"RefundSolicitations?$filter=FinancialRequestId eq '{done}'")).Single();
			Assert.Equal("Chegou fria", (string)refund["Description"]);
		}

		// The checks the order jobs rest on: a cart worth nothing can't be paid, a new order can't be closed, and a completed
		// order past the store's refund days can't be canceled.
		[Fact]
		public void OrderChecks()
		{
			Product("Brinde Zero", 0);
			var phone = Shopper("Ana", out var email);
			AddToCart(phone, "Brinde Zero", "P");
			phone.Do("tap VER PEDIDO");
			phone.WaitFor("Ir para Fatura");
			phone.Do("tap Confirmar");
			phone.Do("tap Ir para Fatura");
			phone.WaitFor("- Não é possivel realizar o pagamento com o pedido no valor de R$ 0,00");
			phone.Do("tap OK");
			phone.Do("back");
			Order(email, "New", "Cafe Ana");
			Order(email, "Completed", "Pao Ana", ",\"CreatedAt\":\"" + DateTime.Now.AddDays(-30).ToString("o") + "\"");
			phone.Do("menu");
			phone.Do("tap Meus pedidos");
			phone.WaitFor("New");
			phone.Do("tap New");
			phone.WaitFor("Cafe Ana");
			phone.Do("tap Finalizar Pedido");
			phone.WaitFor("Este pedido já está fechado");
			phone.Do("tap OK");
			phone.Do("back");
			phone.WaitFor("Completed");
			phone.Do("tap Completed");
			phone.WaitFor("Pao Ana");
			phone.Do("tap #1");
			phone.WaitFor("Este é o último item no carrinho");
			phone.Do("tap Sim");
			phone.WaitFor("Tem certeza que deseja cancelar este pedido?");
			phone.Do("tap OK");
			phone.WaitFor("Não é possível cancelar este pedido");
		}

		// The administrator of a company adds delivery fee bands from the item's menu, edits and deletes one; a band shorter
		// than the last one is refused.
		[Fact]
		public void DeliveryFeesOfACompany()
		{
			var phone = Shopper("Ivo", out var email);
			var company = Post("DataItems", $"{{\"Type\":\"Company\",\"DataStoreId\":\"{Store}\",\"Visible\":true,\"Description\":{{\"Title\":\"Empresa Ivo\"}},\"CollaboratorUserLevels\":[{{\"Identity\":\"{email}\"}}]}}");
			phone.Do("tap #2");
			phone.WaitFor("Buscar");
			phone.Do("type Buscar Empresa Ivo");
			phone.Do("enter Buscar");
			phone.WaitFor("Empresa Ivo");
			phone.Do("tap Empresa Ivo");
			phone.WaitFor("Gerenciar");
			phone.Do("tap Gerenciar");
			phone.WaitFor("Adicionar Taxas de Entrega");
			phone.Do("tap Adicionar Taxas de Entrega");
			foreach (var (km, price, from) in new[] { (5, 7, 0), (9, 12, 5), (3, 4, 9) })
			{
				phone.WaitFor($"De: {from} kilômetros até:");
				phone.Do($"type Distância em Kilômetros {km}");
				phone.Do($"type Preço {price}");
				phone.Do($"tap De: {from} km até: {km} km");
				if (km < from)
					break;
				phone.WaitFor("Confirma essas informações?");
				phone.Do("tap sim");
				phone.WaitFor($"Até {km} km:");
			}
			phone.WaitFor("você não pode informar um número menor que 9 km");
			phone.Do("tap OK");
			phone.Do("tap Edit");
			phone.WaitFor("De: 0 kilômetros até:");
			phone.Do("type Preço 8");
			phone.Do("tap De: 0 km até: 5 km Preço: R$ 8,00");
			phone.Do("tap sim");
			phone.WaitFor("Até 5 km: | R$ 8,00");
			phone.Do("tap Del");
			phone.WaitFor("Tem certeza que deseja excluir:");
			phone.Do("tap sim");
			phone.WaitFor("Excluido com sucesso!");
			var fees = JArray.Parse(Backend.Send(HttpMethod.Get, $"DeliveryFees?$filter=DataItemId eq '{company}'"));
			Assert.Equal(5, (double)fees.Single()["Kilometer"]);
			// The fees also count store-wide: none is left for the other carts.
			Backend.Send(HttpMethod.Delete, "DeliveryFees/" + fees.Single()["Id"]);
		}
	}
}
