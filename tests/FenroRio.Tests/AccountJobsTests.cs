using System.Linq;
using System.Net.Http;
using Newtonsoft.Json.Linq;
using Xunit;

namespace FenroRio.Tests
{
	public class AccountJobsTests
	{
		// Offline when the start's navigation runs: the offline page; back online, "Conectado" and the dashboard.
		// A later drop and return of the network leaves the user where they are.
		[Fact]
		public void OfflineStartWaitsForConnection()
		{
			var phone = new Device();
			phone.WaitFor("Próximo");
			for (int i = 0; i < 4; i++)
				phone.Do("tap Próximo");
			phone.Do("network off");
			phone.Do("tap Permitir e Começar");
			phone.WaitFor("Ops! Você não está conectado");
			phone.Do("network on");
			Assert.Contains("[Toast Conectado]", phone.WaitFor("DashboardPage"));
			phone.Do("tap #2");
			phone.WaitFor("SearchDataItemPage");
			phone.Do("network off");
			phone.Do("network on");
			phone.Do("wait 1500");
			Assert.Contains("== SearchDataItemPage", phone.Do("screen"));
		}

		// Sign-out asks first ("Cancelar" keeps the user), then restarts signed out; the landing's "Pular" leaves
		// signed out, its "Entrar" signs in with the existing account after the identity page's message for a wrong password.
		[Fact]
		public void SignOutThenSignInWithExistingAccount()
		{
			var phone = new Device().SignedIn("Caio", "caio.j10@example.com");
			phone.Do("tap Logout");
			phone.Do("tap Cancelar");
			Assert.Contains("caio.j10@example.com", phone.Screen);
			phone.Do("tap Logout");
			phone.Do("tap Sim");
			phone.WaitFor("DashboardPage");
			Assert.DoesNotContain("caio.j10", phone.Do("menu"));
			phone.Do("tap Início");
			phone.Do("tap Conta");
			phone.Do("tap Ok");
			phone.WaitFor("Pular");
			Assert.Contains("DashboardPage", phone.Do("tap Pular"));
			phone.Do("tap Conta");
			phone.Do("tap Ok");
			phone.WaitFor("Pular");
			phone.Do("tap Entrar");
			phone.WaitFor("Senha");
			phone.Do("type E-mail caio.j10@example.com");
			phone.Do("type Senha errada1");
			phone.Do("tap Entrar");
			phone.WaitFor("E-mail ou senha inválidos.");
			phone.Do("type E-mail caio.j10@example.com");
			phone.Do("type Senha segredo1");
			phone.Do("tap Entrar");
			Assert.Contains("ApplicationUserPage", phone.WaitFor("caio.j10@example.com"));
		}

		// A menu item with terms shows them first; "Voltar" leaves without recording, "Continuar" opens the item and
		// next time it opens directly; terms updated after the acceptance are asked again.
		[Fact]
		public void TermsAcceptedOnceThenItemOpensDirectly()
		{
			var email = "fabi.j10@example.com";
			var phone = new Device().SignedIn("Fabi", email);
			phone.Do("menu");
			phone.Do("tap Clube de vantagens");
			phone.WaitFor("Regras do clube");
			Assert.Contains("ApplicationUserPage", phone.Do("tap Voltar"));
			Assert.Null(Accepted(email));
			phone.Do("menu");
			phone.Do("tap Clube de vantagens");
			phone.WaitFor("Regras do clube");
			phone.Do("tap Continuar");
			phone.WaitFor("AboutPage");
			phone.Do("menu");
			Assert.Contains("AboutPage", phone.Do("tap Clube de vantagens"));
			Backend.Send(HttpMethod.Patch, $"TermsOfUseAccepteds/{Accepted(email)["Id"]}", "{\"Date\":\"2025-12-31T00:00:00+00:00\"}");
			phone = new Device(deviceDir: phone.DeviceDir);
			phone.WaitFor("DashboardPage");
			phone.Do("menu");
			Assert.Contains("Regras do clube", phone.Do("tap Clube de vantagens"));
		}

		static JToken Accepted(string email) =>
			JArray.Parse(Backend.Send(HttpMethod.Get, $"ApplicationUsers?$filter=Email eq '{email}'"))[0]["TermsOfUseAccepteds"]?.FirstOrDefault();

		// The built-in "Preferências" opens the switches (no user needed); a change shows its toast and is kept.
		[Fact]
		public void PreferenceSwitchIsKept()
		{
			var phone = new Device().PastIntroduction();
			phone.Do("menu");
			phone.Do("tap Preferências");
			phone.WaitFor("Salvar fotos tiradas na galeria");
			Assert.Contains("[Toast Fotos tiradas no app serão salvas na galeria]", phone.Do("tap Salvar fotos tiradas na galeria"));
			phone = new Device(deviceDir: phone.DeviceDir);
			phone.WaitFor("DashboardPage");
			phone.Do("menu");
			phone.Do("tap Preferências");
			Assert.Contains("[Switch Salvar fotos tiradas na galeria on]", phone.WaitFor("galeria"));
		}
	}
}
