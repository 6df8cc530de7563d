/*
 * Lists the questionnaires whose investitle row has used='Y' in a grid and turns two cells of each
 * row into links. One link goes to the answering page and one to the results page, and each passes
 * that cell's value as invesid. Page_Load first stores who is answering in session USER_NAME, then
 * binds the grid on the first request only.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.SqlClient;
using System.Data;
using System.Configuration;

namespace vote
{
	/// <summary>
	/// WebForm1 的摘要描述。
	/// </summary>
	public class WebForm1 : System.Web.UI.Page
	{
		protected SqlCommand CMD = new SqlCommand();
		protected System.Web.UI.WebControls.DataGrid DataGrid1;
		protected System.Data.SqlClient.SqlConnection DbConn;
		protected System.Data.SqlClient.SqlDataAdapter DbDA;
		protected System.Data.DataSet dataSet1;
		protected System.Data.SqlClient.SqlDataReader ObjReader;
		protected System.Web.UI.HtmlControls.HtmlForm Form1;

		private void Page_Load(object sender, System.EventArgs e)
		{
			DbConn=new SqlConnection();

			// With CNO set, Power "M" selects CNO followed by CName and any other Power selects
			// PlaceNo followed by PName. The joined string is trimmed, so CNO "A1" and CName "X "
			// give "A1X".
			if (Session["CNO"] != null)	//已登入者以其登入身分(同UC3-1連結之P_no)填寫
				Session["USER_NAME"] = (("" + Session["Power"]) == "M" ? Session["CNO"] + "" + Session["CName"] : Session["PlaceNo"] + "" + Session["PName"]).Trim();
			else if (Request["P_no"] !=null)
			{
				Session["USER_NAME"] = Request["P_no"];
			}
			// On postbacks the grid is not re-queried and relies on the state it kept from the
			// first render.
			if (!IsPostBack)
				BindData();

		}

		#region Web Form Designer generated code
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 此為 ASP.NET Web Form 設計工具所需的呼叫。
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
			this.DataGrid1.ItemDataBound += new System.Web.UI.WebControls.DataGridItemEventHandler(this.DataGrid1_ItemDataBound);
			this.DataGrid1.SelectedIndexChanged += new System.EventHandler(this.DataGrid1_SelectedIndexChanged);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		/// <summary>
		/// The local connection shadows the DbConn field; Fill opens and closes it itself.
		/// </summary>
		private void BindData()
		{
			string SQL = "SELECT * FROM investitle WHERE used='Y'";
			SqlConnection DbConn = new SqlConnection(ConfigurationSettings.AppSettings["tox_99"]);
			SqlDataAdapter DbDA =new SqlDataAdapter(SQL,DbConn);
			DataSet ds = new DataSet();
			DbDA.Fill(ds);
			DataGrid1.DataSource = ds;
			DataGrid1.DataBind();
		}

		/// <summary>
		/// Runs for every grid item. A cell whose text already equals the literal label is left as
		/// it is, and any other cell becomes a link that carries the cell's text as invesid.
		/// </summary>
		private void DataGrid1_ItemDataBound(object sender, System.Web.UI.WebControls.DataGridItemEventArgs e)
		{
			if ( e.Item.Cells[2].Text != "填寫")
			{
				if (e.Item.Cells[4].Text=="Y")
				{
					e.Item.Cells[2].Text= "<A href=invesshow.aspx?invesid=" +e.Item.Cells[2].Text + ">填寫</a>"; 
				}
				else
				{
					e.Item.Cells[2].Text= "<A href=invesshow.aspx?invesid=" +e.Item.Cells[2].Text + ">填寫</a>"; 
				}
			}

			if ( e.Item.Cells[3].Text != "看結果")
			{
				e.Item.Cells[3].Text= "<A href=invesresult.aspx?invesid=" +e.Item.Cells[3].Text + ">投票結果</a>";
			}
		}
		private void DataGrid1_SelectedIndexChanged(object sender, System.EventArgs e)
		{

		}


	}
}
