/*
 * Home page that checks the login session, greets the user by CName and points two permit quick
 * links at the current CNO. Those links pass UserPID and PWD as empty values.
 */
namespace ToxicWeb.ToxicUC3
{
	using System;

	/// <summary>
	/// Summary description for UC3_index.
	/// </summary>
	public class UC3_index : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label labTitle;
		
		protected System.Web.UI.WebControls.HyperLink HL41;
		protected System.Web.UI.WebControls.HyperLink HL42;
		protected System.Web.UI.WebControls.HyperLink HyperLink1;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// Records the UC3-1 path rather than this page's own path, which is the same value
			// UC3-1 stores.
			Session["PageAction"] = "ToxicUC3/UC3-1.aspx";

			if (Session["CNO"] == null || Session["CName"] == null)  
			{ 
				RegisterStartupScript("Startup", "<script>alert('您尚未登入!')</script>");
				// The redirect ends the request, so the link setup below only runs when both CNO
				// and CName exist.
				Response.Redirect("../Login.aspx"); 
			}
			else
				this.labTitle.Text = Session["CName"] + "，歡迎光臨毒化物申報系統";

			//設定最愛快速連結
			string url1 = "ToxicUC34/Permit_Link.asp?UserCID=" + Session["CNO"].ToString() + "&UserPID=&PWD=";
			// Only CNO is filled in. UserPID and PWD are sent empty, unlike the links on UC3-1.
			string url2 = "ToxicUC34/Permit_UnNo_DataList.asp?UserCID=" + Session["CNO"].ToString() + "&UserPID=&PWD=";
			this.HL41.NavigateUrl = url1;
			this.HL42.NavigateUrl = url2;
		}

		#region Web Form 設計工具產生的程式碼
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 此呼叫為 ASP.NET Web Form 設計工具所為必須。
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// 此為設計工具支援所必須的方法 - 請勿使用程式碼編輯器修改
		/// 這個方法的內容。
		/// </summary>
		private void InitializeComponent()
		{
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
	}
}
