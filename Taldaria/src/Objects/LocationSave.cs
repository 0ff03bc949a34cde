/*
 * One queued location awaiting upload, written to and read back from the offline file by
 * Vehicle.SaveLocation. A queued record carries either an account vehicle id with an empty serial,
 * or a serial with id 0, depending on which overload queued it. The parameterless constructor uses
 * zero and empty strings rather than nulls.
 */
using System.Json;
using Taldaria.Helpers;
using Taldaria.Enums;

namespace Taldaria.Objects
{
	public class LocationSave
	{

		public LocationSave(int accountVehicleId, string serialNo, double latitude, double longitude, string message)
		{
			AccountVehicleId = accountVehicleId;
			Latitude = latitude;
			Longitude = longitude;
			Message = message;
			SerialNo = serialNo;
		}

		public LocationSave()
		{
			AccountVehicleId = 0;
			Latitude = 0;
			Longitude = 0;
			Message = "";
			SerialNo = "";
		}

		public int AccountVehicleId { get; set; }
		public string SerialNo { get; set; }
		public double Latitude { get; set; }
		public double Longitude { get; set; }
		public string Message { get; set; }
	}
}
