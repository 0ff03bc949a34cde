/*
 * Vehicle CAN support entry returned by the Data.Vehicle filter queries. The parameterless
 * constructor gives every string an empty value, numbers 0, Supported false, and both dates the
 * UTC time of construction. The full constructor copies each argument as given, nulls included.
 */
using System;

namespace Taldaria.Objects
{
	public class VehicleCANInformation
	{

		public int VehicleId
		{
			get;
			set;
		}

		public string Make
		{
			get;
			set;
		}

		public string Model
		{
			get;
			set;
		}

		public int Year
		{
			get;
			set;
		}

		public string Displacement
		{
			get;
			set;
		}

		public string Fuel
		{
			get;
			set;
		}

		public string Transmission
		{
			get;
			set;
		}

		public string Drive
		{
			get;
			set;
		}

		public bool Supported
		{
			get;
			set;
		}

		public DateTime AddDate
		{
			get;
			set;
		}

		public DateTime ModifyDate
		{
			get;
			set;
		}

		public VehicleCANInformation()
		{
			VehicleId = 0;
			Make = "";
			Model = "";
			Year = 0;
			Displacement = "";
			Fuel = "";
			Transmission = "";
			Drive = "";
			Supported = false;
			// AddDate and ModifyDate each read the clock separately, so they can differ by a tick.
			AddDate = System.DateTime.UtcNow;
			ModifyDate = System.DateTime.UtcNow;
		}

		public VehicleCANInformation(int vehicleId, string make, string model, int year, string displacement, string fuel, string transmission, string drive, bool supported, DateTime addDate, DateTime modifyDate)
		{
			VehicleId = vehicleId;
			Make = make;
			Model = model;
			Year = year;
			Displacement = displacement;
			Fuel = fuel;
			Transmission = transmission;
			Drive = drive;
			Supported = supported;
			AddDate = addDate;
			ModifyDate = modifyDate;

		}

	}
}
