/*
 * Lists the locations that Settings.Security uses to choose a server and key.
 */
namespace Taldaria.Enums
{
	public class Security
	{
		public enum location
		{
			/// <summary>
			/// Default is also the starting value of the static field in Settings.Security, and
			/// reading Dom or APIString there throws.
			/// </summary>
			Default = 0,
			Australia = 22,
			USA = 44,
			Test = 66
		}

		public Security()
		{
		}
	}

}
