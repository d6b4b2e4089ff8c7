/*
 * Posts JSON bodies to an HTTP service with HttpWebRequest and reads each reply back as text.
 * LoginGetToken serializes a LoginRequest, posts it to the login path under the given base URL,
 * and takes the Token field from the JSON reply. Translate posts any serializable object to a full
 * URL, sends the token in an auth header, and returns the raw body. Both build the request the
 * same way: the body is encoded as UTF-8 bytes, ContentLength is set before the body stream is
 * opened, and the reply is read line by line.
 */
using System;
using System.Text;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using System.Net;
using System.IO;

namespace GTA.Alitranslate.Http.SDK
{  
	public class AliTranslateApi
	{
		/// <summary>
		/// Any failure ends in the catch and yields an empty string instead of an exception. This
		/// includes a network error, a body that is not JSON, or a reply without a Token field.
		/// </summary>
		public string LoginGetToken(string username,string password,string url)
		{
			try
			{
				string paraUrlCoded = JsonConvert.SerializeObject(new LoginRequest()
				{
					UserName = username,
					Password = password
				});

				string strURL = url + "/api/Token/Login";
				HttpWebRequest request;
				request = (HttpWebRequest)WebRequest.Create(strURL);
				request.Method = "POST";
				request.ContentType = "application/json;charset=UTF-8";
				//创建输入流
				byte[] payload;

				payload = System.Text.Encoding.UTF8.GetBytes(paraUrlCoded);
				request.ContentLength = payload.Length;
				Stream writer = request.GetRequestStream();
				writer.Write(payload, 0, payload.Length);
				writer.Close();

				HttpWebResponse response;
				response = (HttpWebResponse)request.GetResponse();
				System.IO.Stream responseStream;
				responseStream = response.GetResponseStream();
				string line = "";
				string strValue = "";
				StreamReader Reader = new StreamReader(responseStream, Encoding.UTF8);
				while((line = Reader.ReadLine()) != null)
				{
					// Each line gets \r\n appended, so the text always ends with a line break,
					// which JSON parsing ignores.
					strValue += line + "\r\n";
				}
				Reader.Close();
				response.Close();
				return JObject.Parse(strValue)["Token"].ToString();
			}
			catch (Exception)
			{
				return "";
			}
		}
		/// <summary>
		/// There is no catch here, so a failed connection or a non-success status, where
		/// GetResponse throws WebException, reaches the caller.
		/// </summary>
		public string Translate<T>(T data,string url,string token)
		{

			string paraUrlCoded = JsonConvert.SerializeObject(data);

			string strURL = url;
			HttpWebRequest request;
			request = (HttpWebRequest)WebRequest.Create(strURL);
			request.Method = "POST";
			request.ContentType = "application/json;charset=UTF-8";
			request.Headers.Add("auth", token);
			//创建输入流
			byte[] payload;

			payload = System.Text.Encoding.UTF8.GetBytes(paraUrlCoded);
			request.ContentLength = payload.Length;
			Stream writer = request.GetRequestStream();
			writer.Write(payload, 0, payload.Length);
			writer.Close();

			HttpWebResponse response;
			response = (HttpWebResponse)request.GetResponse();
			System.IO.Stream responseStream;
			responseStream = response.GetResponseStream();
			string line = "";
			string strValue = "";
			StreamReader Reader = new StreamReader(responseStream, Encoding.UTF8);
			while((line = Reader.ReadLine()) != null)
			{
				strValue += line + "\r\n";
			}
			Reader.Close();
			response.Close();
			return strValue;
		}
	}
    }
