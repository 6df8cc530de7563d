/*
 * Shows the T_ID request value, HTML-encoded, in labID on every load.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace ToxicWeb.ToxicUC3.ToxicUC33
{
	/// <summary>
	/// AddShow 的摘要描述。
	/// </summary>
	public class AddShow : System.Web.UI.Page
	{
	
		protected System.Web.UI.WebControls.Label labID;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// Encoding before assigning keeps any markup in T_ID from being rendered as HTML.
			labID.Text=Server.HtmlEncode(Request["T_ID"]);
		}

		#region Web Form 設計工具產生的程式碼
		override protected void OnInit(EventArgs e)
		{
			//
			// 做為設計工具之支援所需的呼叫。
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
	}
}
