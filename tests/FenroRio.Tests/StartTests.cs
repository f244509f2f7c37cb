using Xunit;

// Each phone keeps its storage under HOME, which is one per process: phones run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace FenroRio.Tests
{
	public class StartTests
	{
		// The start: splash, introduction on the first launch, then the seeded application's dashboard with its bottom menu.
		[Fact]
		public void StartShowsIntroductionThenDashboard()
		{
			var phone = new Device().PastIntroduction();
			Assert.Contains("ZENROFEN", phone.Screen);
			Assert.Contains("Início", phone.Screen);
		}

		// J3: a gated action asks for the login; the account made on the identity pages comes back signed in.
		[Fact]
		public void SignUpThroughIdentityPagesSignsIn()
		{
			var phone = new Device().SignedIn("Ana", "ana.start@example.com");
			Assert.Contains("ApplicationUserPage", phone.Screen);
		}
	}
}
