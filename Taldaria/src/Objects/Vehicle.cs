/*
 * Vehicle record for display. Latitude and Longitude are held as strings, alongside status,
 * last-seen data, map settings and product details.
 */
namespace Taldaria.Objects
{
	public class Vehicle
	{

		public Vehicle()
		{
		}

		public int Id { get; set; }
		public string Description { get; set; }
		public string Latitude { get; set; }
		public string Longitude { get; set; }
		public bool IgnitionOn { get; set; }
		public int Violations { get; set; }
		public int SecondsSinceLastSeen { get; set; }
		public string Requests { get; set; }
		public string LastSeen { get; set; }
		public string Location { get; set; }
		public string MapIcon { get; set; }
		public string Status { get; set; }
		public string IONotifications { get; set; }
		public string ProductCode { get; set; }
		public string ProductName { get; set; }
		public string PlusUnit { get; set; }
		public string MapMode { get; set; }

	}
}
