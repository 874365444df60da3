// Stand-in for the Unity engine: WWW makes a real HTTP GET with HttpClient, which follows the
// standard http_proxy setting.
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
		readonly Task<HttpResponseMessage> request;
		string body;
		string failure;

		public WWW(string url)
		{
			request = client.GetAsync(url);
		}

		public string error { get { Wait(); return failure; } }

		public string text { get { Wait(); return body; } }

		internal void Wait()
		{
			if (body != null) return;
			try
			{
				HttpResponseMessage response = request.GetAwaiter().GetResult();
				body = response.Content.ReadAsStringAsync().GetAwaiter().GetResult();
				if (!response.IsSuccessStatusCode) failure = (int)response.StatusCode + " " + response.ReasonPhrase;
			}
			catch (Exception e)
			{
				failure = e.GetBaseException().Message;
				body = "";
			}
		}

		public static string EscapeURL(string s)
		{
			return Uri.EscapeDataString(s);
		}
	}
}
