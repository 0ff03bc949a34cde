/*
 * Holds an empty class whose only member is a parameterless constructor.
 */
namespace Taldaria.Data
{
	public class Geofence
	{
		public Geofence()
		{
		}
	}
}
