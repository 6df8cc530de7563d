/*
 * Checks a company's security answer to recover account access: the visitor enters a company
 * number, a question and an answer, and the page compares them with the stored registration.
 * Page_Load shows the query form (Panel1) on first load and the result area (Panel2) on every
 * postback. The outcome of buQuy1_Click therefore appears in Panel2, unless it redirects to the
 * shared message page with a title, message and return page stored in session.
 */
namespace ToxicWeb.ToxicUC1
{
    using System;
    using System.Configuration;
    using System.Data.SqlClient;
    using System.Web;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;

	public class UC1_4 : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Panel Panel1;
		protected System.Web.UI.WebControls.Button buQuyCno;
		protected System.Web.UI.WebControls.Button buQuy1;
		protected System.Web.UI.WebControls.TextBox txtQuyCNo;
		protected System.Web.UI.WebControls.TextBox txtQ;
		protected System.Web.UI.WebControls.TextBox txtA;
		protected System.Web.UI.WebControls.Label labPwd;
		protected System.Web.UI.WebControls.Panel Panel2;
	
		#region Web 表單設計工具建立的程式碼
		override protected void OnInit(EventArgs e)
		{
			//
			// 含 ASP.NET Web 表單設計工具所需的呼叫。
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// 此為設計工具所需的方法 - 請勿使用程式碼編輯器修改
		/// 這個方法的內容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.buQuyCno.Click += new System.EventHandler(this.buQuyCno_Click);
			this.buQuy1.Click += new System.EventHandler(this.buQuy1_Click);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
		#region FormFunction
		private void Page_Load(object sender, System.EventArgs e)
		{
			if(!IsPostBack)
			{
				Panel1.Visible =true;
				Panel2.Visible =false;
			}
			else
			{
				Panel1.Visible =false;
				Panel2.Visible =true;
			}
		}
		#endregion
		#region FormItem
		private void buQuyCno_Click(object sender, System.EventArgs e) // 廠家編號查詢
		{
		}
		
		/// <summary>
		/// Input is rejected when Public.CheckString returns "ERR" for any of the three values. The
		/// company number is checked and queried untrimmed; the question and answer are trimmed.
		/// </summary>
		private void buQuy1_Click(object sender, System.EventArgs e) // 廠家密碼查詢
		{
			string strCno;
			strCno=txtQuyCNo.Text;

			if(Public.CheckString(strCno) =="ERR" || Public.CheckString(txtQ.Text.Trim()) =="ERR" || Public.CheckString(txtA.Text.Trim()) =="ERR")
			{
				Session["Title"] = "廠家密碼查詢";
				Session["Msg"] = "查詢資料含有不合法字元!<br><br>請確認查詢內容．";
				Session["PageAction"] = "../ToxicUC1/UC1-4.aspx";
				Response.Redirect("../IncFile/ShowMsg.aspx");
			}
			else
			{
				SqlConnection objConn = new SqlConnection(ConfigurationSettings.AppSettings["tox_99"]);
				SqlCommand objCmd =new SqlCommand();
				objCmd.Connection=objConn;
				objCmd.Connection.Open();
				
				// A row comes back only when the company number, question and answer all match and
				// the company has a password record with power 'M'. Only whether a row is returned
				// decides the outcome; the pwd value is not read.
				objCmd.CommandText=" Select b.pwd From T_Company_New a Left Join Company_PWD b on a.c_no=b.C_No "+ 
					" Where b.power='M' and a.C_No=@CNo and a.question=@Question and a.answer=@Answer ";
				objCmd.Parameters.Add(new SqlParameter("@CNo",strCno));
				objCmd.Parameters.Add(new SqlParameter("@Question",txtQ.Text.Trim()));
				objCmd.Parameters.Add(new SqlParameter("@Answer",txtA.Text.Trim()));

				SqlDataReader rd = objCmd.ExecuteReader();
				if(rd.Read())
				{
					labPwd.Text = "相關帳號密碼資料已Mail至註冊資料中之郵件信箱中";
				}
				else
				{
					Session["Title"] = "廠家密碼查詢";
					Session["Msg"] = "查無相關資料!<br><br>請確認問題與回答．";
					Session["PageAction"] = "../ToxicUC1/UC1-4.aspx";
					// Closed here because Response.Redirect ends the request before the closes
					// below run.
					rd.Close();
					objConn.Close();
					Response.Redirect("../IncFile/ShowMsg.aspx");
				}
				rd.Close();
				objConn.Close();
			}
		}
	}
	#endregion
}
