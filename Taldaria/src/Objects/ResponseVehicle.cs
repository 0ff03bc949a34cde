/*
 * Holds one vehicle's ids, position, state and product details. The constructor sets every
 * property to zero, false or an empty string, and ToString lists the values after the type name.
 */
using System;

namespace Taldaria.Objects
{
    public class ResponseVehicle
    {
        public int GroupId { get; set; }
        public int AccountVehicleId { get; set; }
        public int VehicleId { get; set; }
        public string CustomVehicleDescription { get; set; }
        public string UserDescription { get; set; }
        public string LastSeen { get; set; }
        /// <summary>
        /// Latitude and Longitude start at 0.0, which is also a real coordinate, so a default can't
        /// be told apart from a reported position by value alone.
        /// </summary>
        public double Latitude { get; set; }
        public double Longitude { get; set; }
        public string RegNo { get; set; }
        public bool IgnitionOn { get; set; }
        public string Requests { get; set; }
        public string IONotifications { get; set; }
        public string Colour { get; set; }
        public string Make { get; set; }
        public string Model { get; set; }
        /// <summary>
        /// DateDiffSeconds and LastSeen are kept as strings, so callers must parse them before
        /// doing arithmetic. Their empty defaults fail numeric parsing.
        /// </summary>
        public string DateDiffSeconds { get; set; }
        public string MapIcon { get; set; }
        public string ProductCode { get; set; }
        public string ProductName { get; set; }
        public string PlusUnit { get; set; }
        public string MapMode { get; set; }
        public string SerialNo { get; set; }
        public string VinNo { get; set; }

        public ResponseVehicle()
        {
            this.GroupId = 0;
            this.VehicleId = 0;
            this.CustomVehicleDescription = string.Empty;
            this.Latitude = 0.0;
            this.Longitude = 0.0;
			this.LastSeen = string.Empty;
			this.RegNo = string.Empty;
			this.Colour = string.Empty;             
			this.Make = string.Empty;
			this.Model = string.Empty;
            this.UserDescription = string.Empty;
            this.IgnitionOn = false;
            this.Requests = string.Empty;
            this.DateDiffSeconds = string.Empty;
            this.MapIcon = string.Empty;
            this.IONotifications = string.Empty;
            this.ProductCode = string.Empty;
            this.ProductName = string.Empty;
            this.PlusUnit = string.Empty;
            this.MapMode = string.Empty;
            this.SerialNo = string.Empty;
            this.VinNo = string.Empty;

            this.AccountVehicleId = 0;
        }

        public override string ToString()
        {
            // Each placeholder index matches one argument in order, from Type at 0 to SerialNo at
            // 22. When adding a field, append both the placeholder and the argument at the end, or
            // the numbering shifts.
            return string.Format("Type:{0}. GroupId:{1}. VehicleId:{2}. CustomVehicleDescription:{3}. Latitude:{4}. Longitude:{5}. RegNo:{6}. Colour:{7}. Make:{8}. Model:{9}. LastSeen:{10}. UserDescription:{11}. IgnitionOn:{12}. Requests:{13}. DateDiffSeconds:{14}. MapIcon:{15}. IONotifications:{16}. ProductCode:{17}. ProductName:{18}. PlusUnit:{19}. MapMode:{20}. AccountVehicleId:{21}. SerialNo:{22}.", base.ToString(), GroupId, VehicleId, CustomVehicleDescription, Latitude, Longitude, RegNo, Colour, Make, Model, LastSeen, UserDescription, IgnitionOn, Requests, DateDiffSeconds, MapIcon, IONotifications, ProductCode, ProductName, PlusUnit, MapMode, AccountVehicleId, SerialNo);
        }
    }
}
