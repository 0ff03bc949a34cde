/*
 * Describes one fitment test case. Its text fields start empty, both flags start false and TypeId
 * starts at zero.
 */
namespace Taldaria.Objects
{
    public class ResponseFitmentTestCase
    {
        public int TypeId { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public string Notes { get; set; }
        public string TroubleShooting { get; set; }
        public bool IsSystem { get; set; }
        public bool CanIgnore { get; set; }
        public string ImageName { get; set; }
        public string Status { get; set; }

        public ResponseFitmentTestCase() 
        {
            TypeId = 0;
            Name = string.Empty;
            Description = string.Empty;
            Notes = string.Empty;
            TroubleShooting = string.Empty;
            IsSystem = false;
            CanIgnore = false;
            ImageName = string.Empty;
            // New cases start with the status "Pending" until Status is overwritten. The value is
            // a plain string, so any comparison against it must match this exact casing.
            Status = "Pending";
        }
    }
}
