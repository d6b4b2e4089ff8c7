/*
 * Exception saying collection from a platform isn't supported, with that as its default message.
 */
using System;

namespace CollectSdk.Exceptions
{
	/// <summary>
	/// 暂不支持该平台采集
	/// </summary>
	public class NotSupportException:Exception
	{
		public NotSupportException(string message= "暂不支持该平台采集") : base(message)
		{
		}
	}
}
