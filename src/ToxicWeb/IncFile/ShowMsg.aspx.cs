/*
 * Shows a message page filled from session values: a title, a message and a link. The link goes to
 * the page named in PageAction, or back one step in browser history when PageAction is missing or
 * "Back".
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;

namespace ToxicWeb.IncFile
{
	/// <summary>
	/// ShowMsg 的摘要描述。
	/// </summary>
	public class ShowMsg : System.Web.UI.Page
    {
        protected System.Web.UI.WebControls.Label labMsg;
        protected System.Web.UI.WebControls.Label labTitle;
        protected System.Web.UI.WebControls.HyperLink hlLink;

        private void Page_Load(object sender, System.EventArgs e)
        {
            // Each label keeps its markup text when its session key is missing.
            if (Session["Title"] != null)
                labTitle.Text = Session["Title"].ToString();

            if (Session["Msg"] != null)
                labMsg.Text = Session["Msg"].ToString();

            // Any PageAction other than "Back" is used directly as the link target.
            if (Session["PageAction"] != null && Session["PageAction"].ToString() != "Back")
            {
                hlLink.Text = "回功能選項頁";
                hlLink.NavigateUrl = Session["PageAction"].ToString();
            }
            else
            {
                hlLink.Text = "<U>回上一頁</U>";
                hlLink.NavigateUrl = "#";
                // The "#" target keeps the page in place, while the click script goes back one
                // history entry.
                hlLink.Attributes.Add("OnClick", "history.go(-1)");
            }
        }

        #region Web Form 設計工具產生的程式碼
        /// <summary>
        /// InitializeComponent runs before base.OnInit so Page_Load is attached before the Load
        /// event fires.
        /// </summary>
        override protected void OnInit(EventArgs e)
		{
			//
			// 設計工具支援所必須的
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// 此為設計工具支援所必須的方法 - 請勿使用程式碼編輯器
		/// 修改這個方法的內容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
	}
}
