// Stand-in for MagicAjax.NET's AjaxPanel (MagicAjax is not served by NuGet).
// A plain Panel: a full postback stands in for the AJAX call, so AjaxCallStart is raised on every postback of its page.
namespace MagicAjax.UI.Controls
{
	using System;
	using System.Web.UI.WebControls;

	public class AjaxPanel : Panel
	{
		public event EventHandler AjaxCallStart;

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			if (Page != null && Page.IsPostBack && AjaxCallStart != null)
				AjaxCallStart(this, e);
		}
	}
}
