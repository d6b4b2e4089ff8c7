/*
 * Extension that deserializes a JSON string into T, returning default(T) when deserialization
 * throws.
 */
using Newtonsoft.Json.Linq;
using System;


namespace GTA.Alitranslate.Http.SDK
{
	internal static class JsonToObject
	{
		public static T FromJSON<T>(this String input)
		{
			try
			{
				return Newtonsoft.Json.JsonConvert.DeserializeObject<T>(input);
			}
			catch (Exception)
			{
				return default(T);
			}

		}
	}
}
