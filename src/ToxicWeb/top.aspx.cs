/*
 * Shows the EMS link and image only while the session holds a non-empty PlaceNo. Clicking the link
 * sends the whole browser window to an external login page, passing that place number encrypted by
 * the EmsService client.
 */
namespace ToxicWeb
{
	using System;
	using System.Drawing;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;

	/// <summary>
	///		top 的摘要描述。
	/// </summary>
	public class top : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Image imgEMS;
		protected System.Web.UI.WebControls.LinkButton lbEMS;
	
		private void Page_Load(object sender, System.EventArgs e)
		{
			if(Session["PlaceNo"] != null &&Session["PlaceNo"].ToString()!="")
			{
				lbEMS.Visible = true;
				imgEMS.Visible = true;
			}
			else
			{
				lbEMS.Visible = false;
				imgEMS.Visible = false;
			}
		}
		 /// <summary>
		 /// InitializeComponent runs before base.OnInit, so Page_Load is attached before the Load
		 /// event fires.
		 /// </summary>
		 protected override void OnInit(EventArgs e)
		 {
			//
			// CODEGEN: 此方法為 ASP.NET Web Form 設計工具所必須。
			// 請勿使用程式碼編輯器修改此方法的內容。
			//
			 InitializeComponent();
			 base.OnInit(e);
		 }
		
		/// <summary>
		///		此為設計工具支援所必須的方法 - 請勿使用程式碼編輯器修改
		///		這個方法的內容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.lbEMS.Click += new System.EventHandler(this.lbEMS_Click);
			this.Load += new System.EventHandler(this.Page_Load);
		}

		private void lbEMS_Click(object sender, System.EventArgs e)
		{
			if(Session["PlaceNo"]!= null && Session["PlaceNo"].ToString()!="")
			{
				ToxicWeb.EmsService.WSStringExchange objEmss = new ToxicWeb.EmsService.WSStringExchange();
				// Setting top.location replaces the outermost frame, not just this page; the
				// encrypted text is "T" plus PlaceNo, URL-encoded for the query string.
				Response.Write("<script>top.location.href='https://ems.epa.gov.tw/Anonymous/XsystemLogin.aspx?EUIC_no=" + Server.UrlEncode(objEmss.Encrypt("T" + Session["PlaceNo"].ToString())) + "';</script>");
			}
		}
		
	}
}
