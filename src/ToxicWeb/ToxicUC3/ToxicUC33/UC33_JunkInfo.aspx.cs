/*
 * A test page whose button, for local requests only, fills the session with fixed company, place
 * and power values and redirects to UC3-1.aspx.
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
	/// frmTest 的摘要描述。
	/// </summary>
	public class frmTest : System.Web.UI.Page
	{
		
		protected System.Web.UI.WebControls.Button buTest;
		protected System.Web.UI.WebControls.Label Label1;

		private void Page_Load(object sender, System.EventArgs e)
		{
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
		
		/// <summary>
		/// 此為設計工具支援所需的方法 - 請勿使用程式碼編輯器
		/// 來修改這個方法的內容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.buTest.Click += new System.EventHandler(this.buTest_Click);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		private void buTest_Click(object sender, System.EventArgs e)
		{
			// Non-local requests return here with the session unchanged.
			if (!Request.IsLocal) return;
			// These keys are the session values that wuc_JunkMain reads (CNO, PlaceNo, Power);
			// Power "M" means ListData clears the place filter.
			Session["PageAction"]="ToxicUC3/UC3-1.aspx";
			Session["CNO"]="F0000001";
			Session["CName"]="測試廠商";
			Session["PlaceNo"]="F0000001";
			Session["PName"]="測試廠商";
			Session["Power"]="M";
			Response.Redirect("../UC3-1.aspx");

		}

	}
}
