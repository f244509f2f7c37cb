/*
 * Carries only a notification's Id as a settable string.
 */
namespace FenroRio.Helpers
{
	public class NotificationData
	{
		public string Id { get; set; }
	}
}
