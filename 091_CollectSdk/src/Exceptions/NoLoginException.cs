/*
 * Exception for operations that need a login, with that as its default message.
 */
using System;

namespace CollectSdk.Exceptions
{
	/// <summary>
	/// 无登录异常
	/// </summary>
	public class NoLoginException : Exception
	{
		public NoLoginException(string message= "需要登录") : base(message)
		{
		}
	}
}
