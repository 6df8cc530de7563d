/*
 * A menu page whose link buttons each redirect to a delivery page, with the query string carrying
 * the mode the target page opens in; Page_Load does nothing.
 */
namespace ToxicWeb.ToxicUC3.ToxicUc35
{
	using System;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	
	/// <summary>
	/// 表單填報選項畫面 的摘要描述。
	/// </summary>
	public class AppItem : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.LinkButton lbtnDeliveOne; 
		protected System.Web.UI.WebControls.LinkButton lbtnListMod;
		protected System.Web.UI.WebControls.LinkButton lbtnDeliveMore;
		protected System.Web.UI.WebControls.LinkButton LinkButton1;
		protected System.Web.UI.WebControls.LinkButton LinkButton2;
		protected System.Web.UI.WebControls.LinkButton LinkButton3;
		protected System.Web.UI.WebControls.LinkButton lbtnListSeePrint;
	
		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此加入網頁控制項的初使化設定

		}

		#region Web Form 設計工具產生的程式碼
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 此為 ASP.NET Web Form 設計工具所需的呼叫。
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// 此為設計工具支援所必須的方法 - 請勿使用程式碼編輯器修改這個方法的內容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.lbtnDeliveOne.Click += new System.EventHandler(this.lbtnDeliveOne_Click);
			this.lbtnDeliveMore.Click += new System.EventHandler(this.lbtnDeliveMore_Click);
			this.lbtnListMod.Click += new System.EventHandler(this.lbtnListMod_Click);
			this.lbtnListSeePrint.Click += new System.EventHandler(this.lbtnListSeePrint_Click);
			this.LinkButton1.Click += new System.EventHandler(this.LinkButton1_Click);
			this.LinkButton2.Click += new System.EventHandler(this.LinkButton2_Click);
			this.LinkButton3.Click += new System.EventHandler(this.LinkButton3_Click);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		/// <summary>
		/// One and More open the same Delive.aspx, told apart only by the L value.
		/// </summary>
		private void lbtnDeliveOne_Click(object sender, System.EventArgs e)
		{
			 // Response.Redirect with only a URL ends the current response, so code placed after
			 // it in a handler would not run.
			 Response.Redirect(("Delive.aspx?L=One"));
		}

		private void lbtnDeliveMore_Click(object sender, System.EventArgs e)
		{
			Response.Redirect(("Delive.aspx?L=More"));
		}

		private void lbtnListMod_Click(object sender, System.EventArgs e)
		{
			// DeliveFList.aspx is opened without a query string.
			Response.Redirect(("DeliveFList.aspx"));
		}

		/// <summary>
		/// This and the next three handlers open DeliveQuery.aspx with Tms set to A, S, N and F in
		/// turn.
		/// </summary>
		private void lbtnListSeePrint_Click(object sender, System.EventArgs e)
		{
			Response.Redirect(("DeliveQuery.aspx?Tms=A"));			
		}



		private void LinkButton1_Click(object sender, System.EventArgs e)
		{
			Response.Redirect(("DeliveQuery.aspx?Tms=S"));	
		}

		private void LinkButton2_Click(object sender, System.EventArgs e)
		{
			Response.Redirect(("DeliveQuery.aspx?Tms=N"));	
		}

		private void LinkButton3_Click(object sender, System.EventArgs e)
		{
			Response.Redirect(("DeliveQuery.aspx?Tms=F"));	
		}

	}
}
