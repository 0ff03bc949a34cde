/*
 * Plain account record holding an id, code, number and name, with no logic.
 */
namespace Taldaria.Objects
{
	public class AccountsModel
	{

		public int AccountId {
			get;
			set;
		}

		public string AccountCode {
			get;
			set;
		}

		public string AccountNo {
			get;
			set;
		}

		public string AccountName {
			get;
			set;
		}
	}
}
