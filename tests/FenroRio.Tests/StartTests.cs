using Xunit;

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
	}
}
