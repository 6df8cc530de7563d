namespace ToxicWeb.ToxicUC6
{
	using System;

	/// <summary>
	/// Summary description for UC6_1.
	/// </summary>
	public class UC6_1 : System.Web.UI.Page
	{
		/// <summary>
		/// Load does nothing here, so the page shows only what its markup declares.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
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
