/*
 * Pairs an access id with its name. The parameterless constructor leaves zero and null, and the
 * other constructor sets both.
 */
namespace Taldaria.Objects
{
    public class ResponseAccess
    {
        public int AccessId { get; set; }
        public string AccessName { get; set; }

        public ResponseAccess(int accessid, string accessname)
        {
            AccessId = accessid;
            AccessName = accessname;
        }

        public ResponseAccess()
        {

        }
    }
}
