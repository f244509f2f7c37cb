using Xunit;

// Each phone keeps its storage under HOME, which is one per process: phones run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace FenroRio.Tests
{
	public class StartTests
	{
		// The start: splash, introduction on the first launch, then the seeded application's dashboard with its bottom
		// menu; the next launch goes straight to the dashboard.
		[Fact]
		public void StartShowsIntroductionOnlyOnFirstLaunch()
		{
			var phone = new Device().PastIntroduction();
			Assert.Contains("ZENROFEN", phone.Screen);
			Assert.Contains("Início", phone.Screen);
			Assert.DoesNotContain("IntroductionPage", new Device(deviceDir: phone.DeviceDir).Screen);
		}

		// A gated action asks for the login; the account made on the identity pages comes back signed in and stays
		// signed in after a restart.
		[Fact]
		public void SignUpThroughIdentityPagesSignsIn()
		{
			var phone = new Device().SignedIn("Ana", "ana.start@example.com");
			Assert.Contains("ApplicationUserPage", phone.Screen);
			phone = new Device(deviceDir: phone.DeviceDir);
			phone.WaitFor("DashboardPage");
			Assert.Contains("ana.start@example.com", phone.Do("menu"));
		}
	}
}
