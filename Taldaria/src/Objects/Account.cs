/*
 * Account record deserialized by Data.Account.GetAccount and kept in
 * Settings.Account.CurrentAccount. The four-argument constructor leaves AccountId at 0 and
 * AccountCode and AccountNo null. The seven-argument one sets every property.
 */
using System;

namespace Taldaria.Objects
{
	public class Account
	{

		public Account()
		{
		}

		public Account(string accountName, string verificationCode, string measurements, DateTime createdDate)
		{
			AccountName = accountName;
			VerificationCode = verificationCode;
			Measurements = measurements;
			CreatedDate = createdDate;
		}

		public Account(int accountid, string accountcode, string accountno, string accountName, string verificationCode, string measurements, DateTime createdDate)
		{
			AccountId = accountid;
			AccountCode = accountcode;
			AccountNo = accountno;
			AccountName = accountName;
			VerificationCode = verificationCode;
			Measurements = measurements;
			CreatedDate = createdDate;
		}

		public string AccountName { get; set; }
		public string VerificationCode { get; set; }
		public string Measurements { get; set; }
		public DateTime CreatedDate { get; set; }
		public int AccountId { get; set; }
		public string AccountCode { get; set; }
		public string AccountNo { get; set; }
	}
}
