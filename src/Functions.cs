using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;

namespace Functions
{
	/// <summary>
	/// HTTP helpers for the licensing service calls.
	/// </summary>
	public static class Functions
	{
		public enum Method
		{
			POST
		}

		/// <summary>
		/// Sends the fields as an HTML form with the given method and returns the response. A
		/// WebException is let through to the caller.
		/// </summary>
		public static HttpWebResponse GetWebPageData(string url, Method method, Dictionary<string, string> fields, CookieContainer cookies)
		{
			byte[] body = Encoding.UTF8.GetBytes(string.Join("&", fields.Select(field => Uri.EscapeDataString(field.Key) + "=" + Uri.EscapeDataString(field.Value ?? ""))));
			HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
			request.Method = method.ToString();
			request.ContentType = "application/x-www-form-urlencoded";
			request.ContentLength = body.Length;
			request.CookieContainer = cookies;
			using (Stream stream = request.GetRequestStream())
			{
				stream.Write(body, 0, body.Length);
			}
			return (HttpWebResponse)request.GetResponse();
		}

		/// <summary>
		/// Returns the body exactly as sent, with no trimming.
		/// </summary>
		public static string HttpWebResponseToString(HttpWebResponse response)
		{
			using (response)
			using (StreamReader reader = new StreamReader(response.GetResponseStream()))
			{
				return reader.ReadToEnd();
			}
		}
	}
}
