namespace ToxicWeb
{
	using System.IO;
	using System.Text;
	using System.Text.RegularExpressions;
	using System.Web;

	/// <summary>
	/// Mono's HtmlTextWriter indents the text of a text area with the tabs of its nesting depth, which a browser keeps
	/// and posts back as part of the value: this module takes them out of each page sent (registered in Web.config).
	/// </summary>
	public class TextAreaFilter : IHttpModule
	{
		public void Init(HttpApplication application)
		{
			application.ReleaseRequestState += delegate
			{
				HttpResponse response = application.Response;
				if (response.ContentType == "text/html")
					response.Filter = new Filter(response.Filter, response.ContentEncoding);
			};
		}

		public void Dispose() {}

		class Filter : MemoryStream
		{
			readonly Stream output;
			readonly Encoding encoding;

			public Filter(Stream output, Encoding encoding)
			{
				this.output = output;
				this.encoding = encoding;
			}

			public override void Close()
			{
				byte[] page = encoding.GetBytes(Regex.Replace(encoding.GetString(ToArray()), "(<textarea[^>]*>\r?\n)\t+", "$1"));
				output.Write(page, 0, page.Length);
				output.Close();
				base.Close();
			}
		}
	}
}
