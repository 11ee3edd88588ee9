// Stand-in for UnityEngine's WWW, WWWForm and AssetBundle (Unity 4 API), written for this project's host.
// WWW does a real HTTP request (GET, or POST form-urlencoded) with HttpClient, started in the
// constructor. So that runs on simulated frames repeat, reading isDone/text/error waits for the
// request to finish (at most the ~5 s timeout); a connection refused fails at once.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public sealed class WWWForm
	{
		internal readonly List<KeyValuePair<string, string>> m_Fields = new List<KeyValuePair<string, string>>();

		public void AddField(string fieldName, string value)
		{
			m_Fields.Add(new KeyValuePair<string, string>(fieldName, value ?? ""));
		}
	}

	public sealed class WWW : IDisposable
	{
		private static readonly HttpClient s_Client = new HttpClient { Timeout = TimeSpan.FromSeconds(5) };
		private readonly Task m_Task;
		private string m_Text = "";
		private string m_Error;

		public WWW(string url) : this(url, null)
		{
		}

		public WWW(string url, WWWForm form)
		{
			m_Task = Task.Run(() => Request(url, form));
		}

		private async Task Request(string url, WWWForm form)
		{
			try
			{
				HttpResponseMessage response;
				if (form == null)
					response = await s_Client.GetAsync(url).ConfigureAwait(false);
				else
					response = await s_Client.PostAsync(url, new FormUrlEncodedContent(form.m_Fields)).ConfigureAwait(false);
				using (response)
				{
					m_Text = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
					if (!response.IsSuccessStatusCode)
						m_Error = (int)response.StatusCode + " " + response.ReasonPhrase;
				}
			}
			catch (Exception ex)
			{
				Exception inner = ex;
				while (inner.InnerException != null)
					inner = inner.InnerException;
				m_Error = string.IsNullOrEmpty(inner.Message) ? ex.GetType().Name : inner.Message;
			}
		}

		private void Wait()
		{
			try
			{
				m_Task.Wait(TimeSpan.FromSeconds(10));
			}
			catch (Exception)
			{
			}
		}

		public bool isDone
		{
			get
			{
				Wait();
				return m_Task.IsCompleted;
			}
		}

		public string text
		{
			get
			{
				Wait();
				return m_Text;
			}
		}

		public string error
		{
			get
			{
				Wait();
				return m_Error;
			}
		}

		// Bundles are not used: the bundle has no main asset.
		public AssetBundle assetBundle
		{
			get { return new AssetBundle(); }
		}

		public void Dispose()
		{
		}
	}

	public sealed class AssetBundle : Object
	{
		public Object mainAsset
		{
			get { return null; }
		}
	}
}
