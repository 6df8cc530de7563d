/*
 * Serves as the menu page after login. Page_Load checks the session, greets the user and resets
 * Session["CKind"], and each link button either redirects to a maintenance page or shows a
 * permission message in labMsg. Company numbers starting with "0Z" are greeted by company name and
 * are refused the upstream-company and company-data pages.
 */
namespace ToxicWeb.ToxicUC2
{
    using System;
    using System.Data.SqlClient;
    using System.Web;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;

	public class UC2_1 : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label labTitle;
		protected System.Web.UI.WebControls.LinkButton lbUC211;
		protected System.Web.UI.WebControls.LinkButton lbUC213;
		protected System.Web.UI.WebControls.Label labMsg;
		protected System.Web.UI.WebControls.LinkButton lbUC212;
		protected System.Web.UI.WebControls.HyperLink HyperLink1;
		
		#region Web 表單設計工具建立的程式碼
		override protected void OnInit(EventArgs e)
		{
			//
			// 含 ASP.NET Web 表單設計工具所需的呼叫。
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// 此為設計工具所需的方法 - 請勿使用程式碼編輯器修改
		/// 這個方法的內容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.lbUC211.Click += new System.EventHandler(this.lbUC211_Click);
			this.lbUC213.Click += new System.EventHandler(this.lbUC213_Click);
			this.lbUC212.Click += new System.EventHandler(this.lbUC212_Click);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
		#region FormFunction
		private void Page_Load(object sender, System.EventArgs e)
		{
			HyperLink1.Visible=false;
			Session["PageAction"] = "ToxicUC2/UC2-1.aspx";
			// HyperLink1 stays hidden unless the company number and name are in session; for users
			// who are not logged in, Response.Redirect ends the request.
			if(Session["CNO"] == null || Session["CName"] == null)
			{
				RegisterStartupScript("Startup","<script>alert('您尚未登入!')</script>");
				Response.Redirect("../Login.aspx");
			}
			else
				HyperLink1.Visible =true;
			// Substring(0,2) needs a company number of at least two characters. Accounts not
			// starting with "0Z" are greeted by company name when Power is "M" and by PName
			// otherwise.
			if(Session["CNO"].ToString().Substring(0,2) !="0Z")
			{
				if(Session["Power"].ToString() =="M")
					labTitle.Text = Session["CName"]+"，歡迎光臨毒化物申報系統";
				else
					labTitle.Text = Session["PName"]+"，歡迎光臨毒化物申報系統";
			}
			else
				labTitle.Text = Session["CName"]+"，歡迎光臨毒化物申報系統";
			Session["CKind"] = "";
		}
		#endregion
		#region FormItem
		private void lbUC213_Click(object sender, System.EventArgs e) // 上游廠家資料指派
		{
			labMsg.Visible=false;
			// Only company numbers not starting with "0Z" may open the page; the query string
			// passes empty MPkid, DPkid and Kind.
			if(Session["CNO"].ToString().Substring(0,2) !="0Z")
				Response.Redirect("UC2-3.aspx?MPkid=&DPkid=&Kind=");
			else
			{
				labMsg.Text ="無[ 上游廠商資料維護、新增、修改 ]使用權限";
				labMsg.Visible=true;
			}
		}
		private void lbUC211_Click(object sender, System.EventArgs e) // 廠家基本資料維護
		{
			labMsg.Visible=false;
			if(Session["CNO"].ToString().Substring(0,2) !="0Z")
				Response.Redirect("UC2-2.aspx");
			else
			{
				labMsg.Text ="無[ 廠商基本資料維護 ]使用權限";
				labMsg.Visible=true;
			}
		}
		private void lbUC212_Click(object sender, System.EventArgs e) // 登入者基本資料維護
		{
			// Every logged-in account may open its own user data page, which it reaches in "mod"
			// mode.
			Response.Redirect("../ToxicUC1/UC1-2.aspx?ActMod=mod");
			labMsg.Text="";
			labMsg.Visible=false;
		}
	}
	#endregion
}
