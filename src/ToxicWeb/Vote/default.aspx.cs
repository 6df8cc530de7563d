/*
 * Stores the answering user in session User_Name the same way the questionnaire list does, records
 * PageAction, and sends the browser straight to questionnaire 3 on invesshow.aspx.
 */
using System;
using System.ComponentModel;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace vote
{
	/// <summary>
	/// ReDirect 的摘要描述。
	/// </summary>
	public class ReDirect : System.Web.UI.Page
	{
		private void Page_Load(object sender, System.EventArgs e)
		{
			Session["PageAction"]="Vote/default.aspx";
			
			if (Session["CNO"] != null)	//已登入者以其登入身分(同UC3-1連結之P_no)填寫
				Session["User_Name"] = (("" + Session["Power"]) == "M" ? Session["CNO"] + "" + Session["CName"] : Session["PlaceNo"] + "" + Session["PName"]).Trim();
			else if (Request["P_no"] !=null)
			{
				Session["User_Name"] = Request["P_no"];
			}

			// Passing true ends the current response at the redirect.
			Response.Redirect("invesshow.aspx?invesid=3",true);
			Response.End();
		}

		#region Web Form Designer generated code
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 此為 ASP.NET Web Form 設計工具所需的呼叫。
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
