/*
 * Holds a unit's id, serial number, mode, allowed product codes and status. The empty constructor
 * leaves all of them at zero or null.
 */
namespace Taldaria.Objects
{
    public class ResponseSerial
    {
        public int UnitId { get; set; }
        public string SerialNo { get; set; }
        public string Mode { get; set; }
        public string AllowedProductCodes { get; set; }
        public string Status { get; set; }

        public ResponseSerial()
        {
           
        }
    }
}
