/*
 * Mtimes is a code-behind for a user control that exposes its panels, labels, images, grid and
 * table as public fields and adds no data logic of its own. ASP.NET builds the control tree from
 * the .ascx markup and assigns each field the control whose ID matches its name; OnInit then runs
 * InitializeComponent to attach Page_Load to the Load event. Any text shown in the labels or rows
 * in the grid must be set by the hosting page or by data binding declared in the markup.
 */
using System;
using System.Drawing;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using MagicAjax;

namespace ToxicWeb.ToxicUC3.ToxicUC35
{
	/// <summary>
	///		Mtimes 的摘要描述。
	///	 【確認緊急申報資料及發函通知搬出單位接收人員】
	/// </summary>
	public  class Mtimes : System.Web.UI.UserControl
	{
		
		/// <summary>
		/// Field names must match control IDs in the markup exactly; a field with no matching ID
		/// stays null, and any code that touches it throws a NullReferenceException.
		/// </summary>
		public System.Web.UI.WebControls.Panel Panel5;
		public System.Web.UI.WebControls.Label lbKeyinName;
		public System.Web.UI.WebControls.Label lbATel;
		public System.Web.UI.WebControls.Label lbAEmConP;
		public System.Web.UI.WebControls.Label lbAAddr;
		public System.Web.UI.WebControls.Label lbACName;
		public System.Web.UI.WebControls.Label lbAPerNo;
		public System.Web.UI.WebControls.Label lbMTel;
		public System.Web.UI.WebControls.Label lbMEmConP;
		public System.Web.UI.WebControls.Label lbMAddr;
		public System.Web.UI.WebControls.Label lbMCName;
		public System.Web.UI.WebControls.Label lbOTel;
		public System.Web.UI.WebControls.Label lbOEmConP;
		public System.Web.UI.WebControls.Label lbOAddr;
		public System.Web.UI.WebControls.Label lbOCName;
		public System.Web.UI.WebControls.Label lbOPerNo;
		public System.Web.UI.WebControls.Label lbTsCont ;
		public System.Web.UI.WebControls.Label lbWdPerno;
		public System.Web.UI.WebControls.Label lbCommu;
		public System.Web.UI.WebControls.Label lbAppType;
		public System.Web.UI.WebControls.Label lbAppDate;
		public System.Web.UI.WebControls.Label lbCSetNo;
		
		public System.Web.UI.WebControls.Panel Panel1;
		public System.Web.UI.WebControls.Label lbGoV;
		public System.Web.UI.WebControls.Label lbGrantNo;
		public System.Web.UI.WebControls.DataGrid dtgMoveDatashow;
		public System.Web.UI.WebControls.Label lbGrantDate;
		public System.Web.UI.WebControls.Image Image2;
		public System.Web.UI.WebControls.Image Image4;
		public System.Web.UI.WebControls.Image Image3;
		public System.Web.UI.WebControls.Image Image1;
		public System.Web.UI.WebControls.Panel Panel6;
		public System.Web.UI.WebControls.Label lblList6title;
		public System.Web.UI.WebControls.Label Label28;
		public System.Web.UI.WebControls.Label lbOC_No;
		public System.Web.UI.WebControls.Label lbAC_No;
		public System.Web.UI.WebControls.Label lbStartC_NoN;
		public System.Web.UI.WebControls.Label lbStartPCNameN;
		public System.Web.UI.WebControls.Label lbStartPAddrN;
		public System.Web.UI.WebControls.Label lbEndC_NoN;
		public System.Web.UI.WebControls.Label lbEndPCNameN;
		public System.Web.UI.WebControls.Label lbEndPAddrN;
		public System.Web.UI.HtmlControls.HtmlTable Table5;
		
	
	
		public void Page_Load(object sender, System.EventArgs e)
		{
		}

		/// <summary>
		/// InitializeComponent runs before base.OnInit, so the Load handler is attached before the
		/// Init event is raised and well ahead of the Load phase.
		/// </summary>
		override protected void OnInit(EventArgs e) 
		{  

			InitializeComponent();
			base.OnInit(e);
		}
		
		
		
		/// <summary>
		/// This method is public but must run only once per instance, because each call adds
		/// another Load subscription and Page_Load would then run once per call.
		/// </summary>
		public void  InitializeComponent()
		{
			this.Load += new System.EventHandler(this.Page_Load);
		}

		#region 網頁事件

		
		/// <summary>
		/// InitializeComponent does not attach this handler, so it runs only if the markup binds it
		/// to a button's Click event.
		/// </summary>
		private void btnSearFax_Click(object sender, System.EventArgs e)
		{
		}
		#endregion
		
		
		
		
		
	}
}
