using System;
using System.ComponentModel;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace ToxicWeb.ToxicUC3.ToxicUC35
{
	/// <summary>
	/// EpFax 的摘要描述。
	/// </summary>
	public class EpFax : System.Web.UI.Page
	{
		
		/// <summary>
		/// ASP.NET binds this field to the markup control with the same ID, so rename both
		/// together.
		/// </summary>
		protected System.Web.UI.WebControls.Panel Panel1;

		private void Page_Load(object sender, System.EventArgs e)
		{
			
		}

		#region Web Form Designer generated code
		/// <summary>
		/// Wire the handlers before base.OnInit raises Init, so Page_Load is attached before any
		/// later page event.
		/// </summary>
		protected override void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 呼叫 ASP.NET Web Form Designer 的必要項。
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// 此為 Designer 支援所必須的方法 - 請勿使用程式碼編輯器修改
		/// 這個方法的內容。
		/// </summary>
		private void InitializeComponent()
		{   
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

	}
}
