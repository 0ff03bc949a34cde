/*
 * Carries the data for one fitment as settable properties. The constructor starts the strings as
 * empty, the odometer at zero, the year as the current UTC year, and both dates at the current UTC
 * time.
 */
using System;

namespace Taldaria.Objects
{
    public class RequestFitment
    {
        public string AccountCode { get; set; }
        public string AccountNo { get; set; }
        public string VehicleYear { get; set; }
        public string VehicleMake { get; set; }
        public string VehicleModel { get; set; }
        public string VehicleType { get; set; }
        public string VehicleColor { get; set; }
        public string VehicleVin { get; set; }
        public string VehicleReg { get; set; }
        public string VehicleStockNo { get; set; }
        public decimal VehicleOdo { get; set; }
        public string UnitSerialNo { get; set; }
        public string SwopSerialNo { get; set; }
        public string FitterCode { get; set; }
        public DateTime InstallationStartedDateUTC { get; set; }
        public DateTime InstallationDateUTC { get; set; }
        public string Notes { get; set; }
        public string Fault { get; set; }
        public string ProductCode { get; set; }

        public RequestFitment()
        {
            this.AccountCode = string.Empty;
            this.AccountNo = string.Empty;
            // The year defaults to the current UTC year formatted as a decimal string rather than
            // an empty one.
            this.VehicleYear = DateTime.UtcNow.Year.ToString();
            this.VehicleMake = string.Empty;
            this.VehicleModel = string.Empty;
            this.VehicleType = string.Empty;
            this.VehicleColor = string.Empty;
            this.VehicleVin = string.Empty;
            this.VehicleReg = string.Empty;
            this.VehicleStockNo = string.Empty;
            this.VehicleOdo = decimal.Zero;
            this.UnitSerialNo = string.Empty;
            this.FitterCode = string.Empty;
            // The two timestamps take separate UtcNow readings in this order, so the started time
            // can be a few ticks later than the installation time. Set both explicitly when their
            // order matters.
            this.InstallationDateUTC = DateTime.UtcNow;
            this.InstallationStartedDateUTC = DateTime.UtcNow;
            this.Notes = string.Empty;
            this.Fault = string.Empty;
            this.ProductCode = string.Empty;
        }
    }
}
