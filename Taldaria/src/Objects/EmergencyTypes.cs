/*
 * Pairs an emergency type id with its display text. The parameterless constructor leaves the text
 * null.
 */
namespace Taldaria.Objects
{
	public class EmergencyTypes
	{

		public EmergencyTypes()
		{

		}

		public EmergencyTypes(int emergencyid, string emergencytext)
		{
			EmergencyId = emergencyid;
			EmergencyText = emergencytext;
		}

		public int EmergencyId { get; set; }
		public string EmergencyText { get; set; }

	}
}
