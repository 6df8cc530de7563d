/*
 * Entry page for logged-in users. Users with no CNO or CName in session are sent to the login
 * page, and users whose CNO starts with "0Z" are sent to UC3-index.aspx. Everyone else gets four
 * quick links and a survey link built from session values, two session flags reset, and a welcome
 * title. Every later branch reads Session["PlaceNo"] and Session["Power"], so those must be set
 * for any user who reaches it.
 */
namespace ToxicWeb.ToxicUC3
{
	using System;

	/// <summary>
	/// Summary description for UC3_1.
	/// </summary>
	public class UC3_1 : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.LinkButton lbtnDeliveOne;
		protected System.Web.UI.WebControls.LinkButton LinkButton1;
		protected System.Web.UI.WebControls.LinkButton lbtnDeliveMore;
		protected System.Web.UI.WebControls.LinkButton LinkButton2;
		protected System.Web.UI.WebControls.LinkButton LinkButton3;
		protected System.Web.UI.WebControls.LinkButton lbtnListMod;
		protected System.Web.UI.WebControls.LinkButton lbtnDeliveIE;
		protected System.Web.UI.WebControls.LinkButton LinkButton4;
		protected System.Web.UI.WebControls.Label labTitle;
		protected System.Web.UI.WebControls.HyperLink HyperLink2;
		protected System.Web.UI.WebControls.HyperLink HL21;
		protected System.Web.UI.WebControls.HyperLink HL22;
		protected System.Web.UI.WebControls.HyperLink HL41;
		protected System.Web.UI.WebControls.HyperLink HL42;
		protected System.Web.UI.WebControls.HyperLink HLinkQus;
		protected System.Web.UI.WebControls.HyperLink HyperLink1;
		protected System.Web.UI.WebControls.LinkButton lbtnListSeePrint;

		private void Page_Load(object sender, System.EventArgs e)
		{
			string stringPlaceNoOrManageCID;
			HyperLink1.Visible = false;
			// Set before the login check, so it is recorded even for visitors who are then
			// redirected.
			Session["PageAction"] = "ToxicUC3/UC3-1.aspx";

			//未登入系統者，將現在頁面轉到登入頁面
			if (Session["CNO"] == null || Session["CName"] == null)  
			{ 
				RegisterStartupScript("Startup", "<script>alert('您尚未登入!')</script>");
				// Response.Redirect(string) ends the request, so the branches below never run for
				// a visitor who is not logged in.
				Response.Redirect("../Login.aspx"); 
			}
				//貯存者系統轉交下一頁
			else if (Session["CNO"].ToString().Substring(0, 2) == "0Z")  
			{
				// The Substring(0, 2) test requires CNO to be at least two characters long; a
				// shorter value throws ArgumentOutOfRangeException before this redirect is
				// reached.
				Response.Redirect("UC3-index.aspx");
			}
				//其他人系統轉交本頁
			else
			{   
				//測試時加上系統管理維護的連結
				HyperLink1.Visible = true;
				//設定最愛快速連結
				HL21.NavigateUrl = "ToxicUC32/Toxic_re.asp?UserCID=" + Session["CNO"].ToString() + "&UserPID=" +  Session["PlaceNo"].ToString() + "&PWD=" +  Session["Power"].ToString();
				// Each quick link carries the same three query values: UserCID from CNO, UserPID
				// from PlaceNo and PWD from Power. If PlaceNo or Power is missing, ToString on
				// null throws NullReferenceException.
				HL22.NavigateUrl = "ToxicUC32/Toxic_mre.asp?UserCID=" + Session["CNO"].ToString() + "&UserPID=" +  Session["PlaceNo"].ToString() + "&PWD=" +  Session["Power"].ToString();
				HL41.NavigateUrl = "ToxicUC34/Permit_Link.asp?UserCID=" + Session["CNO"].ToString() + "&UserPID=" +  Session["PlaceNo"].ToString() + "&PWD=" +  Session["Power"].ToString();
				HL42.NavigateUrl = "ToxicUC34/Permit_Query.asp?Kind=Q" + "&UserCID=" + Session["CNO"].ToString() + "&UserPID=" +  Session["PlaceNo"].ToString() + "&PWD=" +  Session["Power"].ToString();

				//把連結問題調查系統用的場所編號或事業單位代碼
				//取出毒化物管理人之員工身分證號碼和姓名或是場所編號和場所名稱
				if  (Session["Power"].ToString() == "M")
					stringPlaceNoOrManageCID = Session["CNO"].ToString() + Session["CName"].ToString();
				else
					stringPlaceNoOrManageCID = Session["PlaceNo"].ToString() + Session["PName"].ToString();
				// For Power "M" the value is CNO followed by CName, otherwise PlaceNo followed by
				// PName, with no separator. For example, CNO "A1" and CName "X" give P_no=A1X.
				// Trim removes only the outer spaces.
				this.HLinkQus.NavigateUrl = "../Vote/default.aspx?P_no=" + stringPlaceNoOrManageCID.Trim();

				//以下控制 Sub_1_1 是否要更新
				Session["isFlag"] = "N"; ///Y:要更新清單內容　N:不要更新清單內容
				Session["lbFlag"] = "1"; ///lbFlag 用來控制在某一個清單中編輯某筆資料後，回到那個清單時，可以避免清單消失
					    
				//顯示完整名稱
				if (Session["Power"].ToString() == "M")
					this.labTitle.Text = Session["CName"] + "，歡迎光臨毒化物申報系統";
				else 
					this.labTitle.Text = Session["PName"] + "，歡迎光臨毒化物申報系統";
			}
		}

		#region Web Form 設計工具產生的程式碼
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 此呼叫為 ASP.NET Web Form 設計工具所為必須。
			//
			InitializeComponent();
			// InitializeComponent attaches Page_Load to Load, so it must run here in Init, before
			// the Load stage.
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
