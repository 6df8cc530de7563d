/*
 * Admin page for survey headers in the investitle table. A request whose "add" value is 新增 inserts
 * a new row from the form. DataGrid1 lists every row and supports inline edit, update, cancel and
 * delete, and each change ends with BindData so the grid shows current data. One SqlCommand is
 * reused by all handlers with its parameters cleared each time, and DbConn is rebuilt on every
 * Load from the "tox_99" setting. ItemDataBound turns id cells into links to the question editor,
 * the preview page and the results page.
 */
namespace investigate.admin
{
	using System;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.Data.SqlClient;
	using System.Configuration;
	using System.Web; 
	using System.Data;

	/// <summary>
	/// _default 的摘要描述。
	/// </summary>
	public class _default : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.TextBox title;
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.DataGrid DataGrid1;
	
		protected SqlConnection DbConn;
		protected SqlDataAdapter DbDA;
		/// <summary>
		/// Shared by the insert, update and delete paths. Each path sets CommandText and clears
		/// Parameters first, so earlier values do not leak into the next statement.
		/// </summary>
		protected SqlCommand CMD = new SqlCommand();
		protected DataSet dataSet1;
		protected SqlDataReader ObjReader;

		
		protected System.Web.UI.WebControls.CheckBox used;
		protected System.Web.UI.WebControls.Label Label4;
		protected System.Web.UI.WebControls.CheckBox memberonly;
		protected System.Web.UI.WebControls.CheckBox showresult;
		protected System.Web.UI.HtmlControls.HtmlTextArea description;

		string SQL;

		
		private void Page_Load(object sender, System.EventArgs e)
		{
			// Created on every Load. The grid command handlers run after Load, so they always find
			// a fresh connection here.
			DbConn = new SqlConnection(ConfigurationSettings.AppSettings["tox_99"]);
		
			// Request[...] looks at the query string, form fields, cookies and server variables.
			// The insert therefore runs on any request carrying add=新增, postback or not.
			if (Request["add"]=="新增")
			{
				
				
				
				string strUsed;
				// Each checkbox is stored as "Y" when checked and "N" otherwise.
				if (used.Checked)
					strUsed="Y";
				else 
					strUsed="N";
				
				string strMemberOnly;
				if (memberonly.Checked)
					strMemberOnly="Y";
				else 
					strMemberOnly="N";


				string strShowResult;
				if (showresult.Checked)
					strShowResult="Y";
				else 
					strShowResult="N";



				//這個動作用在提交
				CMD.CommandText ="insert into investitle(title,description,used,memberonly,showresult) values(@title,@description,@used,@memberonly,@showresult)";
				CMD.Parameters.Clear();
				CMD.Parameters.AddWithValue("@title", title.Text.Trim());
				CMD.Parameters.AddWithValue("@description", description.Value.Trim());
				CMD.Parameters.AddWithValue("@used", strUsed);
				CMD.Parameters.AddWithValue("@memberonly", strMemberOnly);
				CMD.Parameters.AddWithValue("@showresult", strShowResult);
				
				CMD.Connection = DbConn;
				// This connection is left open after the insert and is closed by the DbConn.Close
				// at the end of BindData.
				CMD.Connection.Open();
				CMD.ExecuteNonQuery();
				
				BindData();
			}

			// On the first GET the grid is bound here. On postbacks the grid is rebuilt from view
			// state, and the handlers that change data rebind it themselves.
			if (!IsPostBack)
			{
				BindData();
			}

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
			this.memberonly.CheckedChanged += new System.EventHandler(this.memberonly_CheckedChanged);
			this.DataGrid1.CancelCommand += new System.Web.UI.WebControls.DataGridCommandEventHandler(this.DataGrid1_CancelCommand);
			this.DataGrid1.EditCommand += new System.Web.UI.WebControls.DataGridCommandEventHandler(this.DataGrid1_EditCommand);
			this.DataGrid1.UpdateCommand += new System.Web.UI.WebControls.DataGridCommandEventHandler(this.DataGrid1_UpdateCommand);
			this.DataGrid1.DeleteCommand += new System.Web.UI.WebControls.DataGridCommandEventHandler(this.DataGrid1_DeleteCommand);
			this.DataGrid1.ItemDataBound += new System.Web.UI.WebControls.DataGridItemEventHandler(this.DataGrid1_ItemDataBound);
			this.DataGrid1.SelectedIndexChanged += new System.EventHandler(this.DataGrid1_SelectedIndexChanged);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		//自定義綁定顯示資料
		private void BindData()
		{	
			SQL = "SELECT * from investitle";
			dataSet1 = new DataSet();
			DbDA = new SqlDataAdapter(SQL, DbConn);
			// Fill works whether the connection is open (after an insert) or closed. The Close
			// below then covers both cases.
			DbDA.Fill(dataSet1, "investitle");
			DataGrid1.DataSource = dataSet1;
			DataGrid1.DataBind();
			DbConn.Close();
			
		}



		private void DataGrid1_UpdateCommand(object source, System.Web.UI.WebControls.DataGridCommandEventArgs e)
		{

			// The cell positions match the grid's column order: title in cell 1, description in
			// cell 2 (its second control), and used, memberonly and showresult in cells 3 to 5.
			// Reordering the columns breaks these casts.
			HtmlTextArea desc=( HtmlTextArea) e.Item.Cells[2].Controls[1];  

			TextBox title = (TextBox) e.Item.Cells[1].Controls[0];  

			TextBox used = (TextBox) e.Item.Cells[3].Controls[0];  

			TextBox memberonly = (TextBox) e.Item.Cells[4].Controls[0];  

			TextBox showresult = (TextBox) e.Item.Cells[5].Controls[0];  
			string ID ;

			// DataKeys is indexed by the row's ItemIndex, and the key found there is used as
			// @invesid.
			ID = DataGrid1.DataKeys[e.Item.ItemIndex].ToString();



			CMD.CommandText ="update investitle set title=@title,description=@description,used=@used,memberonly=@memberonly,showresult=@showresult where invesid=@invesid";
			CMD.Parameters.Clear();
			CMD.Parameters.AddWithValue("@title", title.Text);
			CMD.Parameters.AddWithValue("@description", desc.Value);
			// In edit mode the three flags are written exactly as typed into the text boxes.
			CMD.Parameters.AddWithValue("@used", used.Text);
			CMD.Parameters.AddWithValue("@memberonly", memberonly.Text);
			CMD.Parameters.AddWithValue("@showresult", showresult.Text);
			CMD.Parameters.AddWithValue("@invesid", ID);

			CMD.Connection = DbConn;
			CMD.Connection.Open();
			CMD.ExecuteNonQuery();
			CMD.Connection.Close();

			// Setting -1 leaves edit mode before rebinding, so the updated row shows as read-only
			// again.
			DataGrid1.EditItemIndex = -1;
			BindData();
		}

		private void DataGrid1_EditCommand(object source, System.Web.UI.WebControls.DataGridCommandEventArgs e)
		{
			DataGrid1.EditItemIndex = e.Item.ItemIndex;
			BindData();
		}

		private void DataGrid1_CancelCommand(object source, System.Web.UI.WebControls.DataGridCommandEventArgs e)
		{
			DataGrid1.EditItemIndex = -1;
			BindData();
		}

		private void DataGrid1_ItemDataBound(object sender, System.Web.UI.WebControls.DataGridItemEventArgs e)
		{
			// The header row's cell holds the column title, so the comparison leaves it unchanged.
			// A data cell holding 12 becomes <A href=invesquestion.aspx?invesid=12>增修</a>. Cells 7
			// and 8 follow the same pattern for the preview and result pages.
			if (e.Item.Cells[6].Text !="題目增修")
				e.Item.Cells[6].Text = "<A href=invesquestion.aspx?invesid=" 
					+ e.Item.Cells[6].Text + ">增修</a>";

			if (e.Item.Cells[7].Text !="預覽")
				e.Item.Cells[7].Text = "<A href=../invesshow.aspx?invesid=" 
					+ e.Item.Cells[7].Text + " target=_new>預覽</a>";

			if (e.Item.Cells[8].Text !="看結果")
				e.Item.Cells[8].Text = "<A href=../invesresult.aspx?invesid=" 
					+ e.Item.Cells[8].Text + ">看結果</a>";

			// Cell 9 is enabled only when the row's used value (cell 3) is exactly "N". The header
			// row's cell 3 holds its title, so cell 9 is disabled there.
			if (e.Item.Cells[3].Text =="N")
				e.Item.Cells[9].Enabled=true;
			else
				e.Item.Cells[9].Enabled=false;
		}

		private void DataGrid1_DeleteCommand(object source, System.Web.UI.WebControls.DataGridCommandEventArgs e)
		{
			CMD.CommandText = "delete from investitle where invesid=@invesid";
			CMD.Parameters.Clear();
			// Deletes by the row's data key, then rebinds so the row disappears from the grid.
			CMD.Parameters.AddWithValue("@invesid", DataGrid1.DataKeys[e.Item.ItemIndex].ToString());

			CMD.Connection = DbConn;
			CMD.Connection.Open();
			CMD.ExecuteNonQuery();
			CMD.Connection.Close() ;


			BindData();

		}

		private void memberonly_CheckedChanged(object sender, System.EventArgs e)
		{

		}

		private void DataGrid1_SelectedIndexChanged(object sender, System.EventArgs e)
		{

		}
	}
}
