/*
 * A user control that only exposes its two panels as public fields so the hosting page can reach
 * them. Its Page_Load does nothing.
 */
namespace ToxicWeb.ToxicUC3.ToxicUC33.UC
{
	using System;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using MagicAjax;

	/// <summary>
	///		WUC_JunkClean 的摘要描述。
	/// </summary>
	public  class wuc_JunkClean : System.Web.UI.UserControl
	{
		public System.Web.UI.WebControls.Panel panCleanSupplier;
		public System.Web.UI.WebControls.Panel panClean;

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
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
	}
}
