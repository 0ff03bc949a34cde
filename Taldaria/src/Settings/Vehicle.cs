using Taldaria.Helpers;
using Taldaria.Enums;

namespace Taldaria.Settings
{
	public class Vehicle
	{


		/// <summary>
		/// Make and Model are read by the parameterless Data.Vehicle.GetCanFilter and must not be
		/// null there.
		/// </summary>
		public static string Make { get; set; }
		public static string Model { get; set; }
		public static string Vin { get; set; }
		public static string Color { get; set; }
		public static string StockNo { get; set; }
		public static string SerialNo { get; set; }


	}
}
