// Stand-in for UnityEngine.WWW (Unity engine API): fetches the text at a URL (file:// or http(s), in the background).
using System;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW
	{
		private static readonly HttpClient s_Client = new HttpClient();
		private readonly Task<string> m_Task;

		public WWW(string url)
		{
			Uri uri = new Uri(url);
			m_Task = uri.IsFile ? Task.Run(() => File.ReadAllText(uri.LocalPath)) : s_Client.GetStringAsync(uri);
		}

		public bool isDone { get { return m_Task.IsCompleted; } }

		// "" until done or when the fetch failed.
		public string text { get { return m_Task.IsCompletedSuccessfully ? m_Task.Result : ""; } }
	}
}
