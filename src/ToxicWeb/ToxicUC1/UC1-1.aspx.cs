/*
 * Page with no behaviour of its own: OnInit attaches a Page_Load handler that does nothing.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace ToxicWeb.ToxicUC1
{
	/// <summary>
	/// UC1_1 的摘要描述。
	/// </summary>
	public class UC1_1 : System.Web.UI.Page
	{
		/// <summary>
		/// Empty; loading the page runs no code here.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
		}

		#region Web Form 設計工具產生的程式碼
		override protected void OnInit(EventArgs e)
		{
			//
			// 設計工具支援所必須的
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// 此為設計工具支援所必須的方法 - 請勿使用程式碼編輯器
		/// 修改這個方法的內容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
	}
}
