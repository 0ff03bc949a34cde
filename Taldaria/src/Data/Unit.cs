/*
 * Keeps each unit's hardware version, by serial number, in a local file holding a list of
 * UnitHardware. GetHardwareVersion returns the version, 0 when the serial is absent and -1 when
 * anything throws. SaveHardwareVersion calls it first, and that result decides whether the stored
 * list is reloaded.
 */
using Taldaria.Objects;
using Taldaria.Helpers;
using System.Json;
using Newtonsoft.Json;
using System.Threading.Tasks;

namespace Taldaria.Data
{
	public class Unit
	{

		public Unit()
		{
		}

		public static async Task<int> GetHardwareVersion(string serialNo, string filename)
		{

			try
			{

				// If the file cannot be read, or holds something other than this list type, the
				// cast or the lookup throws and the method returns -1.
				var unitDetails = await FileSystem.GetLocalText(typeof(System.Collections.Generic.List<UnitHardware>), filename) as System.Collections.Generic.List<UnitHardware>;

				// Find returns the first unit with this serial. A stored version of 0 reads the
				// same as a missing unit.
				var us = unitDetails.Find(x => x.SerialNo == serialNo);

				if (us != null)
				{
					return us.HardwareVersion;
				}
				else
				{
					return 0;
				}

			}
			catch (System.Exception)
			{
				return -1;
			}

		}

		public static async Task<bool> SaveHardwareVersion(string serialNo, int hardwareversion, string filename)
		{

			// With units A:2 and B:3 stored, saving B as 5 gets 3 here, reloads the list, drops B
			// and appends B:5, leaving A:2 and B:5.
			int currentVersion = await GetHardwareVersion(serialNo, filename);

			// When the read returned -1, this list is written as it stands, so the file ends up
			// holding only the new unit.
			var resInfo = new System.Collections.Generic.List<UnitHardware>();

			// The stored units are kept; a unit already stored is replaced rather than listed twice.
			if (currentVersion != -1)
			{
				resInfo = await FileSystem.GetLocalText(typeof(System.Collections.Generic.List<UnitHardware>), filename) as System.Collections.Generic.List<UnitHardware>;
				resInfo.RemoveAll(x => x.SerialNo == serialNo);
			}

			var newUnits = new UnitHardware();
			newUnits.SerialNo = serialNo;
			newUnits.HardwareVersion = hardwareversion;

			resInfo.Add(newUnits);

			await FileSystem.SaveLocalText(typeof(System.Collections.Generic.List<UnitHardware>), resInfo, filename);

			return true;

		}

	}
}
