/*
 * Exception types with fixed messages for data errors and invalid parameters.
 */
namespace SevenZip
{
	using System;

	class DataErrorException : ApplicationException
	{
		public DataErrorException(): base("Data Error") { }
	}

	class InvalidParamException : ApplicationException
	{
		public InvalidParamException(): base("Invalid Parameter") { }
	}
}
