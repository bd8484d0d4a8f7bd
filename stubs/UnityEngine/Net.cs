// Stand-in for the Unity engine (UnityEngine): WWW and WWWForm over System.Net.Http. A request is sent at once;
// the first look at isDone waits for the reply (up to the client's 10 s timeout), so a coroutine that yields it
// resumes in the same frame, however fast the host runs frames.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	/// <summary>
	/// Fields are URL-encoded in the order they were added and joined with '&amp;'; WWW posts that
	/// body with a form Content-Type and copies the response bytes, text and error on the first
	/// read of any of its results.
	/// </summary>
	public class WWWForm
	{
		readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
		public Dictionary<string, string> headers { get; } = new Dictionary<string, string>();
		public void AddField(string name, string value) { fields.Add(new KeyValuePair<string, string>(name, value)); }
		public void AddField(string name, int value) { AddField(name, value.ToString()); }
		public byte[] data { get { return Encoding.UTF8.GetBytes(Encoded()); } }
		internal string Encoded()
		{
			var sb = new StringBuilder();
			foreach (var f in fields)
			{
				if (sb.Length > 0) sb.Append('&');
				sb.Append(Uri.EscapeDataString(f.Key)).Append('=').Append(Uri.EscapeDataString(f.Value ?? ""));
			}
			return sb.ToString();
		}
	}

	public class WWW : CustomYieldInstruction, IDisposable
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
		readonly Task<HttpResponseMessage> task;
		string _text, _error;
		byte[] _bytes;
		bool finished;

		public WWW(string url) : this(url, (byte[])null, null) { }
		public WWW(string url, WWWForm form) : this(url, form.data, new Dictionary<string, string>(form.headers) { ["Content-Type"] = "application/x-www-form-urlencoded" }) { }
		public WWW(string url, byte[] postData) : this(url, postData, null) { }
		public WWW(string url, byte[] postData, Dictionary<string, string> headers)
		{
			this.url = url;
			try
			{
				var req = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, url);
				if (postData != null)
				{
					req.Content = new ByteArrayContent(postData);
					if (headers != null && headers.ContainsKey("Content-Type")) req.Content.Headers.TryAddWithoutValidation("Content-Type", headers["Content-Type"]);
				}
				if (headers != null) foreach (var h in headers) if (h.Key != "Content-Type") req.Headers.TryAddWithoutValidation(h.Key, h.Value);
				task = client.SendAsync(req);
			}
			catch (Exception ex) { _error = ex.Message; _text = ""; _bytes = new byte[0]; finished = true; }
		}

		public string url { get; private set; }
		public bool isDone { get { Complete(); return finished; } }
		/// <summary>
		/// Only 0 or 1 is reported here, unlike Unity, which reports fractional download progress.
		/// </summary>
		public float progress { get { return isDone ? 1f : 0f; } }
		public string text { get { Complete(); return _text; } }
		public byte[] bytes { get { Complete(); return _bytes; } }
		public string error { get { Complete(); return _error; } }
		/// <summary>
		/// A new blank 4x4 texture is returned regardless of the response, unlike Unity, which
		/// decodes the downloaded image into it.
		/// </summary>
		public Texture2D texture { get { return new Texture2D(4, 4); } }
		public void LoadImageIntoTexture(Texture2D tex) { }
		/// <summary>
		/// This dictionary is never filled here, unlike Unity, which holds the response's headers.
		/// </summary>
		public Dictionary<string, string> responseHeaders { get; } = new Dictionary<string, string>();
		public override bool keepWaiting { get { return !isDone; } }
		public static string EscapeURL(string s) { return Uri.EscapeDataString(s); }
		public void Dispose() { }

		void Complete()
		{
			if (finished) return;
			try
			{
				HttpResponseMessage r = task.GetAwaiter().GetResult();
				_bytes = r.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
				_text = Encoding.UTF8.GetString(_bytes);
				if (!r.IsSuccessStatusCode) _error = (int)r.StatusCode + " " + r.ReasonPhrase;
			}
			catch (Exception ex)
			{
				_error = (ex.InnerException ?? ex).Message;
				_text = ""; _bytes = new byte[0];
			}
			finished = true;
		}
	}
}
