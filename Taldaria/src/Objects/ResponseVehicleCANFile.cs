/*
 * Pairs a vehicle id with file content held as a string. The id starts at zero and the content
 * starts empty, and ToString prints the whole content inline.
 */
namespace Taldaria.Objects
{
    public class ResponseVehicleCANFile
    {
        public int VehicleId { get; set; }
        public string BinaryFile { get; set; }

        public ResponseVehicleCANFile()
        {
            this.VehicleId = 0;
            this.BinaryFile = "";
        }

        public override string ToString()
        {
            return string.Format("Type:{0}. VehicleId:{1}. Binary:{2}.", base.ToString(), this.VehicleId, this.BinaryFile);
        }
    }
}
