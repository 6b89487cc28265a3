// Stands in for the Unity engine: UnityEngine.WWW, a download by a real HTTP request.
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	/// <summary>
	/// Unlike Unity's WWW, this class is not IDisposable.
	/// </summary>
	public sealed class WWW
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
		readonly Task<string> request;

		public WWW(string url)
		{
			request = Fetch(url);
		}

		static async Task<string> Fetch(string url)
		{
			using (HttpResponseMessage response = await client.GetAsync(url).ConfigureAwait(false))
			{
				if (!response.IsSuccessStatusCode)
					throw new HttpRequestException((int)response.StatusCode + " " + response.ReasonPhrase);
				return await response.Content.ReadAsStringAsync().ConfigureAwait(false);
			}
		}

		public bool isDone
		{
			get { return request.IsCompleted; }
		}

		public string error
		{
			get
			{
				if (!request.IsCompleted || request.Status == TaskStatus.RanToCompletion)
					return null;
				Exception e = request.Exception == null ? null : request.Exception.GetBaseException();
				return e == null ? "Request canceled" : e.Message;
			}
		}

		public string text
		{
			get { return request.Status == TaskStatus.RanToCompletion ? request.Result : ""; }
		}
	}
}
