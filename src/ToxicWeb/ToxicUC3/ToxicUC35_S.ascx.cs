/*
 * MtimesS is a code-behind that exposes a grid, panels, labels, images and a table as public
 * fields, which ASP.NET fills from the matching IDs in its .ascx markup. OnInit calls
 * InitializeComponent, which attaches the grid's SelectedIndexChanged and the control's Load to
 * local handlers. As a result, dtgMoveDatashow must exist in the markup before Init, or the
 * handler wiring throws.
 */
using System;
using System.Drawing;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
namespace ToxicWeb.ToxicUC3.ToxicUC35
{
	/// <summary>
	///		MtimesS 的摘要描述。
	/// 【確認緊急申報資料及發函通知搬出單位接收人員】副檔
	/// </summary>
	public  class MtimesS : System.Web.UI.UserControl
	{
	public System.Web.UI.WebControls.Label lbKeyinName;
	public System.Web.UI.WebControls.Image Image2;
	public System.Web.UI.WebControls.Image Image4;
	public System.Web.UI.WebControls.Label lbGrantNo;
	public System.Web.UI.WebControls.Label lbGrantDate;
	public System.Web.UI.WebControls.Label lbGoV;
	public System.Web.UI.WebControls.Image Image3;
	public System.Web.UI.WebControls.Image Image1;
	public System.Web.UI.WebControls.DataGrid dtgMoveDatashow;
	public System.Web.UI.WebControls.Panel Panel1;
	public System.Web.UI.WebControls.Label Label28;
	public System.Web.UI.WebControls.Panel Panel5;
	public System.Web.UI.HtmlControls.HtmlTable Table5;
	public System.Web.UI.WebControls.Panel Panel6;
		private void Page_Load(object sender, System.EventArgs e)
		{
		}
		override protected void OnInit(EventArgs e) 
		{  
	
			//CODEGEN: 此為 ASP.NET Web表單設計工具所需的呼叫。
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		///		此為設計工具支援所必須的方法 - 請勿使用程式碼編輯器
		///		修改這個方法的內容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.dtgMoveDatashow.SelectedIndexChanged +=new System.EventHandler(this.dtgMoveDatashow_SelectedIndexChanged);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#region 網頁事件

		/// <summary>
		/// Raised on postback after a select command in dtgMoveDatashow changes its SelectedIndex.
		/// </summary>
		private void dtgMoveDatashow_SelectedIndexChanged(object sender, System.EventArgs e)
		{
		
		}
		#endregion

		
	}
}
