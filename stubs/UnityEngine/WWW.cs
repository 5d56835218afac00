// Stands in for Unity's WWW and WWWForm (UnityEngine): a real HTTP POST of the form's fields with a
// short time-out; text is null when the request fails.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWWForm
	{
		internal List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
		public void AddField(string name, string value) { fields.Add(new KeyValuePair<string, string>(name, value)); }
	}

	public class WWW
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(3) };
		Task<string> request;

		public WWW(string url, WWWForm form)
		{
			request = Task.Run(async () =>
			{
				try
				{
					HttpResponseMessage r = await client.PostAsync(url, new FormUrlEncodedContent(form.fields));
					return r.IsSuccessStatusCode ? await r.Content.ReadAsStringAsync() : null;
				}
				catch (Exception) { return null; }
			});
		}

		/// <summary>Waits for the answer (at most the time-out), so a frame sees the request finished.</summary>
		public bool isDone { get { request.Wait(); return true; } }
		public string text { get { return request.Result; } }
		public static string EscapeURL(string s) { return Uri.EscapeDataString(s); }
	}
}
