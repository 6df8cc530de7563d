/*
 * PrintVList is a code-behind made of public labels, panels and images that ASP.NET assigns from
 * the controls with matching IDs in its .ascx markup. The class sets none of their values: OnInit
 * calls InitializeComponent, which attaches only Page_Load to Load. Filling the labels and
 * deciding what is visible is left to the page that hosts the control or to bindings declared in
 * the markup.
 */
using System;
using System.Drawing;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace ToxicWeb.ToxicUC3.ToxicUC35
{
	/// <summary>
	///		PrintVList 的摘要描述。
	///	 【列印公告本_附表聯】
	/// </summary>
	public  class PrintVList : System.Web.UI.UserControl
	{
		/// <summary>
		/// A field left without a matching markup ID stays null, so any caller that sets its Text
		/// throws a NullReferenceException.
		/// </summary>
		public System.Web.UI.WebControls.Panel Panel1;
		public System.Web.UI.WebControls.Label lbCSetNo;
		public System.Web.UI.WebControls.Label lbAppDate;
		public System.Web.UI.WebControls.Label lbCommu;
		public System.Web.UI.WebControls.Label lbWdPerno;
		public System.Web.UI.WebControls.Label lbTsCont;
		public System.Web.UI.WebControls.Label lbOPerNo;
		public System.Web.UI.WebControls.Label lbOCName;
		public System.Web.UI.WebControls.Label lbOAddr;
		public System.Web.UI.WebControls.Label lbOEmConP;
		public System.Web.UI.WebControls.Label lbOTel;
		public System.Web.UI.WebControls.Label lbMCName;
		public System.Web.UI.WebControls.Label lbMAddr;
		public System.Web.UI.WebControls.Label lbMEmConP;
		public System.Web.UI.WebControls.Label lbMTel;
		public System.Web.UI.WebControls.Label lbAPerNo;
		public System.Web.UI.WebControls.Label lbACName;
		public System.Web.UI.WebControls.Label lbAAddr;
		public System.Web.UI.WebControls.Label lbAEmConP;
		public System.Web.UI.WebControls.Label lbATel;
		public System.Web.UI.WebControls.Panel Panel3;
		public System.Web.UI.WebControls.Label lbMDate;
		public System.Web.UI.WebControls.Label lbKeyinName;
		public System.Web.UI.WebControls.Panel Panel6;
		public System.Web.UI.WebControls.Label Label28;
		public System.Web.UI.WebControls.Label lbGoV;
		public System.Web.UI.WebControls.Label lbGrantNo;
		public System.Web.UI.WebControls.Label lbGrantDate;
		public System.Web.UI.WebControls.Image Image2;
		public System.Web.UI.WebControls.Image Image3;
		public System.Web.UI.WebControls.Image Image4;
		public System.Web.UI.WebControls.Image Image1;
		public System.Web.UI.WebControls.Label lbAppType;
		public System.Web.UI.WebControls.Label lbStartPAddr;
		public System.Web.UI.WebControls.Label lbEndPAddr;
		public System.Web.UI.WebControls.Label lbOC_No;
		public System.Web.UI.WebControls.Label lbAC_No;
		public System.Web.UI.WebControls.Label lbStartC_No;
		public System.Web.UI.WebControls.Label lbStartPCName;
		public System.Web.UI.WebControls.Label lbEndC_No;
		public System.Web.UI.WebControls.Label lbEndPCName;
		public System.Web.UI.WebControls.Label lblNote;
		public System.Web.UI.WebControls.Label lbMoveW;
		public System.Web.UI.WebControls.Label lbMCarNo;
		public System.Web.UI.WebControls.Label lbMProfessedName;
		public System.Web.UI.WebControls.Label lbCCCCodeTitle;
		public System.Web.UI.WebControls.Label lbOCIP;
		public System.Web.UI.WebControls.Label lbToxic_No;
		public System.Web.UI.WebControls.Label lbToxic1;
		public System.Web.UI.WebControls.Label lbToxic2;
		public System.Web.UI.WebControls.Label lbToxic3;
		public System.Web.UI.WebControls.Label lbTsCont2;
		public System.Web.UI.WebControls.Label lbTsCont3;
		/// <summary>
		/// These three fields follow the same ID-matching rule even though their names lack the lb
		/// prefix, so the markup IDs must be exactly MDate, oi and oiw.
		/// </summary>
		public System.Web.UI.WebControls.Label MDate;
		public System.Web.UI.WebControls.Label oi;
		public System.Web.UI.WebControls.Label oiw;
		public System.Web.UI.WebControls.Label lbCCCCodeNo;
		
	
		/// <summary>
		/// Registered on Load by InitializeComponent, it runs once per request in the Load phase,
		/// after Init.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
		}

		/// <summary>
		/// InitializeComponent must run before base.OnInit so that the Load handler is registered
		/// before the control leaves its Init phase.
		/// </summary>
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
			this.Load += new System.EventHandler(this.Page_Load);
		}

	}
}
