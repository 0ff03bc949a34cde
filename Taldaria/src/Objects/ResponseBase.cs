/*
 * Common reply fields. The only constructor takes the correlation id and starts with result code 0
 * and an empty error message.
 */
using System;

namespace Taldaria.Objects
{
	public class ResponseBase
	{

		public Guid CorrelationId { get; set; }
		public int ResultCode { get; set; }
		public string ErrorMessage { get; set; }

		public ResponseBase(Guid guid)
		{
			CorrelationId = guid;
			ResultCode = 0;
			ErrorMessage = string.Empty;
		}

	}
}
