/*
 * Signs a user in either with an eight-character code, an optional eight-character place code and
 * a password, or, without such a code, with a unit name, company ID and responsible person's ID.
 * Both handlers check characters first, then required fields, then verify through Public under a
 * lock. On success they copy Public's static results into Session, and Enter logs the sign-in and
 * redirects.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace ToxicWeb
{
	/// <summary>
	/// Login 的摘要描述。
	/// </summary>
	public class Login : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.TextBox txtCNo;
		protected System.Web.UI.WebControls.TextBox txtPlaceNo;
		protected System.Web.UI.WebControls.TextBox txtPwd;
		protected System.Web.UI.WebControls.Button buLogin;
		protected System.Web.UI.WebControls.TextBox txtCompName;
		protected System.Web.UI.WebControls.TextBox txtCompID;
		protected System.Web.UI.WebControls.TextBox txtBossID;
		protected System.Web.UI.WebControls.Button buLogin0Z;
		protected System.Web.UI.WebControls.Label labMsg;

		#region Web Form 設計工具產生的程式碼
		override protected void OnInit(EventArgs e)
		{
			InitializeComponent();
			base.OnInit(e);
		}

		private void InitializeComponent()
		{
			this.buLogin.Click += new System.EventHandler(this.buLogin_Click);
			this.buLogin0Z.Click += new System.EventHandler(this.buLogin0Z_Click);
		}
		#endregion

		private void buLogin_Click(object sender, System.EventArgs e) // 運作人/運作場所登入
		{
			// Codes are trimmed and upper-cased before the length test, while the password is
			// checked exactly as typed.
			string strCNo = txtCNo.Text.Trim().ToUpper(), strPlaceNo = txtPlaceNo.Text.Trim().ToUpper();
			// After the character check, the code must be exactly eight characters, and the place
			// code may be empty or exactly eight, so a seven-character place code is refused.
			if (Public.CheckString(new string[] {strCNo, strPlaceNo, txtPwd.Text}) == "ERR")
				labMsg.Text = "輸入資料含有不合法字元!";
			else if (strCNo.Length != 8 || (strPlaceNo != "" && strPlaceNo.Length != 8) || txtPwd.Text == "")
				labMsg.Text = "請輸入8碼管制編號(場所編號)及密碼!";
			else
				lock (typeof(Public))
				{
					// The values read below are static members of Public, shared by all requests,
					// so the call and the reads stay under one lock.
					switch (Public.IdChk(strCNo, txtPwd.Text, strPlaceNo, ""))
					{
						case "Y":
							Session["CNO"] = Public.CNo;
							Session["CName"] = Public.CName;
							Session["PName"] = Public.PName;
							Session["Power"] = Public.Power;
							Session["Flag"] = Public.Flag;
							// With no place code, the eight-character code is used as PlaceNo.
							Session["PlaceNo"] = strPlaceNo == "" ? strCNo : strPlaceNo;
							Enter();
							break;
						case "P":
							labMsg.Text = "密碼遺失, 請至廠家密碼查詢重新取得!";
							break;
						default:
							labMsg.Text = "帳號或密碼錯誤!";
							break;
					}
				}
		}

		private void buLogin0Z_Click(object sender, System.EventArgs e) // 無管制編號單位登入
		{
			// The character check sees the untrimmed text and the blank test the trimmed text, so
			// a field of spaces passes the first and fails the second.
			if (Public.CheckString(new string[] {txtCompName.Text, txtCompID.Text, txtBossID.Text}) == "ERR")
				labMsg.Text = "輸入資料含有不合法字元!";
			else if (txtCompName.Text.Trim() == "" || txtCompID.Text.Trim() == "" || txtBossID.Text.Trim() == "")
				labMsg.Text = "請輸入單位名稱、統一編號及負責人身分證字號!";
			else
				lock (typeof(Public))
				{
					if (Public.IdChk1(txtCompName.Text.Trim(), txtCompID.Text.Trim(), txtBossID.Text.Trim()) == "Y")
					{
						Session["CNO"] = Public.CNo;
						Session["CName"] = Public.CName;
						Session["PName"] = Public.PName;
						Session["Power"] = Public.Power;
						// This route has no flag or place code, but both keys are still set, to
						// empty strings.
						Session["Flag"] = "";
						Session["PlaceNo"] = "";
						Enter();
					}
					else
						labMsg.Text = "查無此單位註冊資料!";
				}
		}

		private void Enter()
		{
			Public.InsLog(Session["CNO"].ToString(), Session["CName"].ToString(), Request.UserHostAddress, "motion_date", "登入");
			// Only a stored target ending in .aspx is followed, and anything else, or none, goes
			// to ToxicUC3/UC3-1.aspx.
			Response.Redirect(Session["PageAction"] != null && Session["PageAction"].ToString().EndsWith(".aspx") ? Session["PageAction"].ToString() : "ToxicUC3/UC3-1.aspx");	// "Back" is ShowMsg's return link, not a page
		}
	}
}
