/*
 * Distinct powers of two, so one-time awards can be combined and tested as bits of one long.
 */
namespace AldaRix.GameEngine.Logic
{
	public class OnceAwardMask
	{
		public const long DownloadTinyClient = 1L;

		public const long UseMonthVipCard = 2L;

		public const long UseSeasonVipCard = 4L;

		public const long UseHalfYearVipCard = 8L;

		public const long Other = 4611686018427387904L;
	}
}
