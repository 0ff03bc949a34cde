/*
 * Holds a vehicle's year, colour, make, model, trim and VIN as strings that start empty. ToString
 * names each field after the type name.
 */
using System;

namespace Taldaria.Objects
{
    public class ResponseVehicleBasic
    {
        public string Year { get; set; }
        public string Color { get; set; }
        public string Make { get; set; }
        public string Model { get; set; }
        public string Trim { get; set; }
        public string VIN { get; set; }

        public ResponseVehicleBasic()
        {
            this.Year = string.Empty;
            this.Color = string.Empty;
            this.Make = string.Empty;
            this.Model = string.Empty;
            this.Trim = string.Empty;
            this.VIN = string.Empty;
        }

        public override string ToString()
        {
            // Unlike the other formatted outputs here, this text ends without a trailing period
            // after the VIN.
            return string.Format("Type:{0}. Year:{1}. Color:{2}. Make:{3}. Model:{4}. Trim:{5}. VIN:{6}", base.ToString(), this.Year, this.Color, this.Make, this.Model, this.Trim, this.VIN);
        }
    }
}
