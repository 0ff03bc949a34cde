/*
 * Responder record with a user id, name, vehicle text and profile image bytes.
 */
namespace Taldaria.Objects
{
	public class Responder
	{

		public Responder()
		{
		}

		public int UserId { get; set; }
		public string FullName { get; set; }
		public string Vehicle { get; set; }
		public byte[] ProfileImage { get; set; }

	}
}
