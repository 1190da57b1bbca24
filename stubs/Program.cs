// Stand-in for the licensing web service, which can't be had here. It always refuses: every
// licence, trial, registration, code and sale request gets its refusal, and nothing makes it
// answer otherwise. It listens on 127.0.0.1 only.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Web;

namespace LicensingServiceStub
{
	public static class Program
	{
		public const int DefaultPort = 8765;

		private static readonly Dictionary<string, string> Refusals = new Dictionary<string, string>
		{
			{ "islicensevalid", "false" },
			{ "istrialvalid", "expired" },
			{ "registersoftwarenew", "false" },
			{ "registerbonus", "false" },
			{ "createbonuscode", "false" },
			{ "createtrialcode", "false" },
			{ "issaleopen", "false" }
		};

		/// <summary>
		/// Serves http://127.0.0.1:PORT/api/ until the process is stopped. PORT is the first
		/// argument, or DefaultPort.
		/// </summary>
		public static void Main(string[] args)
		{
			HttpListener listener = new HttpListener();
			listener.Prefixes.Add("http://127.0.0.1:" + (args.Length > 0 ? args[0] : DefaultPort.ToString()) + "/");
			listener.Start();
			Console.WriteLine("Licensing service stand-in (always refuses) on " + string.Join(" ", listener.Prefixes));
			while (true)
			{
				HttpListenerContext context = listener.GetContext();
				string form;
				using (StreamReader reader = new StreamReader(context.Request.InputStream))
				{
					form = HttpUtility.UrlDecode(reader.ReadToEnd());
				}
				string path = context.Request.Url.AbsolutePath;
				string answer;
				if (context.Request.HttpMethod != "POST" || !path.StartsWith("/api/") || !Refusals.TryGetValue(path.Substring(5), out answer))
				{
					context.Response.StatusCode = 404;
					answer = "";
				}
				Console.WriteLine(path + " " + form + " -> " + (answer == "" ? "404" : answer));
				byte[] body = Encoding.UTF8.GetBytes(answer);
				context.Response.ContentType = "text/plain";
				context.Response.OutputStream.Write(body, 0, body.Length);
				context.Response.Close();
			}
		}
	}
}
