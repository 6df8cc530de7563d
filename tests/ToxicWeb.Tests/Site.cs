extern alias web;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using Xunit;

namespace ToxicWeb.Tests
{
	/// <summary>The built web root copied to a temporary folder and served by host/start.sh on free loopback ports, once for the whole run.</summary>
	public class Site : IDisposable
	{
		public readonly string Root, BaseUrl;
		readonly Process host;

		public Site()
		{
			string repo = AppDomain.CurrentDomain.BaseDirectory;
			while (!File.Exists(Path.Combine(repo, "run.sh"))) repo = Path.GetDirectoryName(repo.TrimEnd('/'));
			// A new folder per run, so database writes and the Web.config edit stay out of the
			// source tree.
			Root = Path.Combine(Path.GetTempPath(), "toxic-test-" + Guid.NewGuid().ToString("N"));
			Copy(Path.Combine(repo, "src", "ToxicWeb"), Root);
			int port = FreePort();
			BaseUrl = "http://127.0.0.1:" + port;
			string config = Path.Combine(Root, "Web.config");
			File.WriteAllText(config, File.ReadAllText(config).Replace("127.0.0.1:8080", "127.0.0.1:" + port));
			// setsid gives the host its own process group, which Dispose kills as a whole.
			host = Process.Start(new ProcessStartInfo("setsid", Path.Combine(repo, "host", "start.sh") + " " + Root + " " + port) { UseShellExecute = false });
			// Polls once a second and rethrows after about 120 failed tries.
			for (int i = 0; ; i++)
			{
				try { new Browser(this).Get("/ToxicUC1/UC1-1.aspx"); break; }
				catch (Exception) { if (i > 120) throw; System.Threading.Thread.Sleep(1000); }
			}
		}

		static void Copy(string from, string to)
		{
			Directory.CreateDirectory(to);
			foreach (string f in Directory.GetFiles(from))
				if (!f.EndsWith(".db") && !f.Contains(".db-")) File.Copy(f, Path.Combine(to, Path.GetFileName(f)));
			foreach (string d in Directory.GetDirectories(from))
				if (Path.GetFileName(d) != "obj") Copy(d, Path.Combine(to, Path.GetFileName(d)));
		}

		static int FreePort()
		{
			// Port 0 lets the system pick a free loopback port. It is released so the host can
			// bind it.
			var l = new TcpListener(IPAddress.Loopback, 0);
			l.Start();
			int port = ((IPEndPoint)l.LocalEndpoint).Port;
			l.Stop();
			return port;
		}

		/// <summary>Runs T-SQL on the site's database through the application's own System.Data.SqlClient (its SQLite replacement).</summary>
		public void Sql(string tsql)
		{
			// The types come from the application's assembly, so the same SQLite-backed SqlClient
			// the site uses reads its database file.
			dynamic conn = Web("SqlConnection", "Data Source=" + Path.Combine(Root, "App_Data", "Toxic.db"));
			conn.Open();
			try { Web("SqlCommand", tsql, conn).ExecuteNonQuery(); }
			finally { conn.Close(); }
		}

		/// <summary>The rows a query gives, as the application's SqlDataAdapter fills them.</summary>
		public System.Data.DataTable Query(string tsql)
		{
			var table = new System.Data.DataTable();
			dynamic conn = Web("SqlConnection", "Data Source=" + Path.Combine(Root, "App_Data", "Toxic.db"));
			Web("SqlDataAdapter", tsql, conn).Fill(table);
			conn.Close();
			return table;
		}

		static dynamic Web(string type, params object[] args)
		{
			// The extern alias reaches the application assembly through ToxicWeb.Public. Looking
			// the type up by name there picks its SqlClient, not the framework's.
			return Activator.CreateInstance(typeof(web::ToxicWeb.Public).Assembly.GetType("System.Data.SqlClient." + type), args);
		}

		public void Dispose()
		{
			// The "-" before the id addresses the process group started by setsid, including the
			// host's children.
			Process.Start("kill", "-TERM -- -" + host.Id).WaitForExit();
			host.WaitForExit(10000);
			// An IOException on delete is ignored, so cleanup never fails the run.
			try { Directory.Delete(Root, true); } catch (IOException) { }
		}
	}

	/// <summary>
	/// One Site is shared by every test class in the collection, and xUnit runs a collection's
	/// tests one at a time.
	/// </summary>
	[CollectionDefinition("site")]
	public class SiteCollection : ICollectionFixture<Site> { }

	/// <summary>A page as the browser got it: its address after redirects and its HTML.</summary>
	public class Page
	{
		public Uri Url;
		public string Html;

		/// <summary>The form's fields as a browser would post them: inputs, checked boxes, selected options, text areas.</summary>
		public Dictionary<string, string> Fields()
		{
			var f = new Dictionary<string, string>();
			foreach (Match m in Regex.Matches(Html, @"<input\b[^>]*>", RegexOptions.IgnoreCase))
			{
				string type = Attr(m.Value, "type") ?? "text", name = Attr(m.Value, "name");
				// Buttons are posted only when pressed, which Post adds itself.
				if (name == null || type == "submit" || type == "button" || type == "image" || type == "file") continue;
				if ((type == "checkbox" || type == "radio") && !Regex.IsMatch(m.Value, @"\bchecked\b", RegexOptions.IgnoreCase)) continue;
				// A checkbox without a value posts "on", as browsers do.
				f[name] = HttpUtility.HtmlDecode(Attr(m.Value, "value") ?? (type == "checkbox" ? "on" : ""));
			}
			foreach (Match m in Regex.Matches(Html, @"<select\b([^>]*)>(.*?)</select>", RegexOptions.IgnoreCase | RegexOptions.Singleline))
			{
				string name = Attr(m.Groups[1].Value, "name");
				MatchCollection options = Regex.Matches(m.Groups[2].Value, @"<option\b([^>]*)>([^<]*)", RegexOptions.IgnoreCase);
				if (name == null || options.Count == 0) continue;
				// With no option selected, the first one posts.
				Match chosen = options[0];
				foreach (Match o in options) if (Regex.IsMatch(o.Groups[1].Value, @"\bselected\b", RegexOptions.IgnoreCase)) chosen = o;
				// An option without a value attribute posts its text.
				f[name] = HttpUtility.HtmlDecode(Attr(chosen.Groups[1].Value, "value") ?? chosen.Groups[2].Value.Trim());
			}
			foreach (Match m in Regex.Matches(Html, @"<textarea\b([^>]*)>(.*?)</textarea>", RegexOptions.IgnoreCase | RegexOptions.Singleline))
			{
				string name = Attr(m.Groups[1].Value, "name");
				if (name != null) f[name] = HttpUtility.HtmlDecode(Regex.Replace(m.Groups[2].Value, "^\r?\n", ""));	// a browser drops the newline after the tag
			}
			return f;
		}

		/// <summary>The name attribute of the element whose id is given (controls inside naming containers post under it).</summary>
		public string NameOf(string id)
		{
			Match m = Regex.Match(Html, @"<\w+\b[^>]*\bid=""" + Regex.Escape(id) + @"""[^>]*>", RegexOptions.IgnoreCase);
			Assert.True(m.Success, "no element " + id + " on " + Url);
			// Falls back to the id when the element has no name.
			return Attr(m.Value, "name") ?? id;
		}

		public static string Attr(string tag, string name)
		{
			// Accepts double-quoted, single-quoted or bare values. Only one group matches, so
			// joining the three gives it.
			Match m = Regex.Match(tag, @"\b" + name + @"\s*=\s*(?:""([^""]*)""|'([^']*)'|([^\s>]+))", RegexOptions.IgnoreCase);
			return m.Success ? m.Groups[1].Value + m.Groups[2].Value + m.Groups[3].Value : null;
		}
	}

	/// <summary>One visitor: a cookie container, GET and form posts with the page's hidden fields.</summary>
	public class Browser
	{
		readonly Site site;
		public readonly CookieContainer Cookies = new CookieContainer();

		public Browser(Site site) { this.site = site; }

		public Page Get(string path) { return Send(new Uri(new Uri(site.BaseUrl), path), null, null); }

		/// <summary>Posts the page's form back as a press of the named button (or with __EVENTTARGET for a link or auto-postback), with the given fields changed.</summary>
		public Page Post(Page page, string button, params string[] nameValues)
		{
			Match form = Regex.Match(page.Html, @"<form\b[^>]*>", RegexOptions.IgnoreCase);
			// The action is HTML-encoded in the markup. Without one, the form posts to the page's
			// own path.
			return PostTo(page, HttpUtility.HtmlDecode(Page.Attr(form.Value, "action") ?? page.Url.AbsolutePath), button, nameValues);
		}

		/// <summary>Posts the page's form to another address, as a control with a PostBackUrl does.</summary>
		public Page PostTo(Page page, string action, string button, params string[] nameValues)
		{
			var fields = page.Fields();
			// Pairs of name and value replace or add fields.
			for (int i = 0; i < nameValues.Length; i += 2) fields[nameValues[i]] = nameValues[i + 1];
			// A pressed submit button posts its name, and the value does not matter.
			if (button != null) fields[button] = "x";
			var body = new StringBuilder();
			foreach (var kv in fields)
				body.Append(body.Length > 0 ? "&" : "").Append(HttpUtility.UrlEncode(kv.Key)).Append('=').Append(HttpUtility.UrlEncode(kv.Value));
			return Send(new Uri(page.Url, action), "application/x-www-form-urlencoded", Encoding.UTF8.GetBytes(body.ToString()));
		}

		/// <summary>A postback raised by a control's __doPostBack(target, argument).</summary>
		public Page PostBack(Page page, string target, string argument = "", params string[] nameValues)
		{
			// Appended after the caller's fields so they override any hidden __EVENTTARGET of the
			// page.
			var list = new List<string>(nameValues) { "__EVENTTARGET", target, "__EVENTARGUMENT", argument };
			return Post(page, null, list.ToArray());
		}

		/// <summary>A choice in one of the pick-up pop-ups (queryUP.asp, outlist.asp, noquery.asp, CCC_Code.asp): the opener's fields with the values its opFill script writes there.</summary>
		public string[] Pick(string url, string row)
		{
			Page page = Get(url);
			Match m = Regex.Match(page.Html, @"<tr\b(?:(?!</tr>).)*" + Regex.Escape(row) + @"(?:(?!</tr>).)*</tr>", RegexOptions.Singleline);
			Assert.True(m.Success, "no " + row + " on " + url);
			// Presses the row's 選擇 button. The answer holds an opFill call naming which of its
			// fields go into which opener field.
			page = Post(page, Page.Attr(Regex.Match(m.Value, @"<input[^>]*value=""選擇""[^>]*>").Value, "name"));
			var fields = new List<string>();
			// Each opener:'field' pair yields the opener field name and that field's value on the
			// answer page.
			foreach (Match f in Regex.Matches(Regex.Match(page.Html, @"opFill\(\{(.*?)\}\)").Groups[1].Value, @"(\w+):'(\w+)'"))
				fields.AddRange(new[] { f.Groups[1].Value, page.Fields()[f.Groups[2].Value] });
			Assert.NotEmpty(fields);
			return fields.ToArray();
		}

		public Page Send(Uri url, string contentType, byte[] body, string soapAction = null)
		{
			var request = (HttpWebRequest)WebRequest.Create(url);
			if (soapAction != null) request.Headers.Add("SOAPAction", "\"" + soapAction + "\"");
			request.CookieContainer = Cookies;
			request.Timeout = 120000;
			// Redirects are followed by Send itself, so the Location header can be decoded as
			// UTF-8.
			request.AllowAutoRedirect = false;
			if (body != null)
			{
				request.Method = "POST";
				request.ContentType = contentType;
				using (Stream s = request.GetRequestStream()) s.Write(body, 0, body.Length);
			}
			HttpWebResponse response;
			try { response = (HttpWebResponse)request.GetResponse(); }
			catch (WebException e) when (e.Response != null)
			{
				string error = new StreamReader(e.Response.GetResponseStream(), Encoding.UTF8).ReadToEnd();
				e.Response.Close();
				throw new Exception(url + " answered " + ((HttpWebResponse)e.Response).StatusCode + ":\n" + Regex.Replace(error, "<[^>]+>", " "));
			}
			string location = response.Headers["Location"];
			// With redirects off, ResponseUri is the address that was requested.
			var page = new Page { Url = response.ResponseUri, Html = new StreamReader(response.GetResponseStream(), Encoding.UTF8).ReadToEnd() };
			response.Close();
			if ((int)response.StatusCode / 100 == 3)	// the Location header is UTF-8, as a browser reads it
				return Send(new Uri(url, Encoding.UTF8.GetString(Encoding.GetEncoding(28591).GetBytes(location))), null, null);
			return page;
		}
	}
}
