/*
 * Computes a percentage of a value: 200 at 15 gives 30.
 */
namespace FenroRio.Helpers
{
	public static class MathHelper
	{
		public static decimal CalculatePercentage(decimal initialValue, decimal percentage)
		{
			return initialValue * percentage / 100;
		}
	}
}
