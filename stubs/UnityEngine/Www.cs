// Engine stand-in (not Unity): WWW and WWWForm - real HTTP, done synchronously in the constructor; the "www-base" setting replaces scheme, host and port.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;

namespace UnityEngine
{
	public class WWWForm
	{
		readonly List<string> fields = new List<string>();

		public void AddField(string fieldName, string value)
		{
			fields.Add(Uri.EscapeDataString(fieldName) + "=" + Uri.EscapeDataString(value ?? string.Empty));
		}

		public void AddField(string fieldName, int i)
		{
			AddField(fieldName, i.ToString(CultureInfo.InvariantCulture));
		}

		public byte[] data => Encoding.UTF8.GetBytes(string.Join("&", fields));
	}

	public class WWW : CustomYieldInstruction, IDisposable
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
		internal static string redirect;

		readonly byte[] data = new byte[0];
		Texture2D image;

		public string url { get; private set; }
		public string error { get; private set; }

		public WWW(string url) : this(url, null)
		{
		}

		// Posts the form as application/x-www-form-urlencoded; without a form it is a GET.
		public WWW(string url, WWWForm form)
		{
			this.url = url;
			try
			{
				HttpRequestMessage request = new HttpRequestMessage(form == null ? HttpMethod.Get : HttpMethod.Post, Redirect(url));
				if (form != null)
				{
					request.Content = new ByteArrayContent(form.data);
					request.Content.Headers.ContentType = new MediaTypeHeaderValue("application/x-www-form-urlencoded");
				}
				// Send blocks until the whole answer has arrived, so the constructor returns with
				// the request finished, unlike Unity's WWW, whose constructor starts the download
				// and returns at once.
				using (HttpResponseMessage response = client.Send(request))
				using (MemoryStream body = new MemoryStream())
				{
					response.Content.ReadAsStream().CopyTo(body);
					data = body.ToArray();
					if (!response.IsSuccessStatusCode)
					{
						error = (int)response.StatusCode + " " + response.ReasonPhrase;
					}
				}
			}
			catch (Exception e)
			{
				error = e.Message;
			}
		}

		static string Redirect(string url)
		{
			Uri u;
			if (string.IsNullOrEmpty(redirect) || !Uri.TryCreate(url, UriKind.Absolute, out u) || !u.Scheme.StartsWith("http"))
			{
				return url;
			}
			return redirect.TrimEnd('/') + u.PathAndQuery;
		}

		/// <summary>
		/// Always false, since the request has already ended in the constructor, whereas Unity
		/// keeps a coroutine that yields a WWW waiting until the download is done.
		/// </summary>
		public override bool keepWaiting => false;
		public string text => Encoding.UTF8.GetString(data);

		// A texture of the PNG's size, or null when the answer is no PNG.
		public Texture2D texture
		{
			get
			{
				int w, h;
				if (ReferenceEquals(image, null) && Texture2D.ReadPng(data, out w, out h))
				{
					image = new Texture2D(w, h) { name = url };
				}
				return image;
			}
		}

		/// <summary>
		/// Does nothing here, unlike Unity, where Dispose aborts a running request.
		/// </summary>
		public void Dispose()
		{
		}
	}
}
