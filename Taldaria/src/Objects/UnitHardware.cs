/*
 * One serial number and hardware version pair, stored in lists by Data.Unit.
 */
using System.Json;
using Taldaria.Helpers;
using Taldaria.Enums;


namespace Taldaria.Objects
{
	public class UnitHardware
	{

		public string SerialNo
		{
			get;
			set;
		}

		public int HardwareVersion
		{
			get;
			set;
		}

	}
}
