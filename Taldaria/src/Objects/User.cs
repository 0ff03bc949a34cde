/*
 * User record filled by Data.User.GetUserInfo and read by SaveUser, which sends its id, names,
 * email, mobile number, promotional flag, time zone name and verification code. The full
 * constructor assigns each of the eighteen properties. Its parameter order differs from the
 * property order, since firstName and lastName come after userType and usercode comes last, so
 * positional callers must follow the parameter list.
 */
namespace Taldaria.Objects
{
	public class User
	{

		public User()
		{
		}

		public User(int userId, string userName, string userToken, string userType, string firstName, string lastName, string email, string mobileNo, bool accessDealers, bool promotionalMaterials, double userLatitude, double userLongitude, string timeZoneName, int timeZoneId, string verificationCode, bool agreedToTermsConditions, string termsConditions, string usercode)
		{
			UserId = userId;
			UserName = userName;
			UserToken = userToken;
			UserType = userType;
			Email = email;
			MobileNo = mobileNo;
			AccessDealers = accessDealers;
			PromotionalMaterials = promotionalMaterials;
			UserLatitude = userLatitude;
			UserLongitude = userLongitude;
			TimeZoneName = timeZoneName;
			TimeZoneId = timeZoneId;
			VerificationCode = verificationCode;
			FirstName = firstName;
			LastName = lastName;
			AgreedToTermsConditions = agreedToTermsConditions;
			TermsConditions = termsConditions;
			UserCode = usercode;
		}

		public int UserId { get; set; }
		public string UserCode { get; set; }
		public string UserName { get; set; }
		public string UserToken { get; set; }
		public string UserType { get; set; }
		public string FirstName { get; set; }
		public string LastName { get; set; }
		public string Email { get; set; }
		public string MobileNo { get; set; }
		public string VerificationCode { get; set; }
		public bool AgreedToTermsConditions { get; set; }
		public string TermsConditions { get; set; }
		public bool AccessDealers { get; set; }
		public bool PromotionalMaterials { get; set; }
		public double UserLatitude { get; set; }
		public double UserLongitude { get; set; }
		public string TimeZoneName { get; set; }
		public int TimeZoneId { get; set; }

	}
}
