/*
 * Runs a stored procedure when Button1 is clicked and saves its result to an XML file. Before the
 * query it installs MyPolicy as the process-wide certificate policy. The procedure's rows are
 * loaded into a DataSet table named HeaderSection, and the DataSet is then written to a file on
 * the server's disk. The connection is built per page instance from the "Toxic" app setting.
 */
namespace ToxicWeb.ToxicUC3.ToxicUC35
{
	using System;
	using System.Data;
	using System.Data.SqlClient;
	using System.Web;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.Configuration;
	using System.Net;
	using ToxicWeb.I150_EPS;

	/// <summary>
	/// Summary description for xml.
	/// </summary>
	public class xml : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Button Button1;
		/// <summary>
		/// Built when the page object is created, so every request gets its own connection object.
		/// It is never opened explicitly, because the adapter below opens it as needed.
		/// </summary>
		public System.Data.SqlClient.SqlConnection ToxicConn = new System.Data.SqlClient.SqlConnection(ConfigurationSettings.AppSettings["Toxic"]);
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
			this.Button1.Click += new System.EventHandler(this.Button1_Click);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		private void Button1_Click(object sender, System.EventArgs e)
		{
			// ServicePointManager.CertificatePolicy is static, so this assignment affects every
			// later HTTP request in the application, not only this page.
			System.Net.ServicePointManager.CertificatePolicy = new MyPolicy();
			System.Data.DataSet EpsXml=new DataSet();
 
	

			// The command text is one Execute statement built by concatenation. The parameters are
			// named and comma-separated, so their order in the string does not matter to SQL
			// Server.
			String sqlstr = " Execute usp_ByEPS_SqlToXml1 " ;
			sqlstr=sqlstr + " @ListIENo1='1' " ;
			sqlstr=sqlstr + " ,@ListIENo2='2' " ;
			sqlstr=sqlstr + " ,@ListIENo3='3' ";
			sqlstr=sqlstr + " ,@GSPer_No='4' " ;
			sqlstr=sqlstr + " ,@comp_ID='5' " ;
			sqlstr=sqlstr + " ,@MoveDate='6' " ;
			sqlstr=sqlstr + " ,@AppDate='7' " ;
			sqlstr=sqlstr + " ,@HandleDate='8' " ;
			sqlstr=sqlstr + " ,@ListNo2='9' " ;
			sqlstr=sqlstr + " ,@comp_name='10' " ;


			SqlDataAdapter myCommand1 = new SqlDataAdapter(sqlstr, ToxicConn);
			// Fill opens the closed connection and closes it again afterwards. The first result
			// set becomes table HeaderSection, and any further result sets become HeaderSection1,
			// HeaderSection2 and so on in the same DataSet.
			myCommand1.Fill(EpsXml,"HeaderSection");
			myCommand1.Dispose(); //釋放宣告物件

			//gen an XML
			EpsXml.WriteXml("e:\\dd.xml");

		}

	}
}
