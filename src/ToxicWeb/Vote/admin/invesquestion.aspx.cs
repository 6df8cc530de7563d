/*
 * Admin page for the questions of one survey, chosen by the invesid request value. It inserts
 * questions with a type picked from qtype and a qnum value, lists them with a count of their
 * options, and edits or deletes them inline. Every step, BindData included, reads invesid from the
 * request, so each request must carry it. ItemDataBound links each question to its option editor
 * unless the question type is "t".
 */
namespace Manager.admin
{
	using System;
	using System.Web.UI.WebControls;
	using System.Data.SqlClient;
	using System.Configuration;
	using System.Web; 
	using System.Data;

	/// <summary>
	/// invesoption 的摘要描述。
	/// </summary>
	public class invesoption : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.DataGrid DataGrid1;
	
		protected SqlConnection DbConn;
		protected SqlDataAdapter DbDA;
		protected SqlCommand CMD = new SqlCommand();
		protected DataSet dataSet1;
		protected SqlDataReader ObjReader;
		string SQL;

		protected System.Web.UI.WebControls.TextBox question1;
		protected System.Web.UI.WebControls.HyperLink HyperLink1;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.RadioButtonList qtype;
		protected System.Web.UI.WebControls.TextBox qnum;
		protected System.Web.UI.WebControls.Label Label3;



		private void Page_Load(object sender, System.EventArgs e)
		{
			DbConn = new SqlConnection(ConfigurationSettings.AppSettings["tox_99"]);
		
			if (Request["add"]=="新增")
			{
				//這個動作用在提交
				CMD.CommandText ="insert into invesquestion(invesid,question,qtype,qnum) values(@invesid,@question,@qtype,@qnum)";
				CMD.Parameters.Clear();
				CMD.Parameters.AddWithValue("@invesid", Request["invesid"].Trim());
				CMD.Parameters.AddWithValue("@question", question1.Text.Trim());
				// SelectedItem is null when no radio button is chosen, and .Value then throws
				// NullReferenceException.
				CMD.Parameters.AddWithValue("@qtype", qtype.SelectedItem.Value);
				CMD.Parameters.AddWithValue("@qnum", qnum.Text.Trim());
				
				CMD.Connection = DbConn;
				CMD.Connection.Open();
				CMD.ExecuteNonQuery();
				
				BindData();
			}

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
			// The left join keeps questions that have no options, and count(optionid) skips NULLs,
			// so such a question shows 0. A question with three options shows 3.
			SQL = "SELECT a.questionid,a.question,qtype,qnum,count(optionid) as num from invesquestion a left join invesoption b on a.questionid=b.questionid where invesid=@invesid" +
				" group by a.questionid,question,qtype,qnum";
			dataSet1 = new DataSet();
			DbDA = new SqlDataAdapter(SQL, DbConn);
			DbDA.SelectCommand.Parameters.AddWithValue("@invesid", Request["invesid"].Trim());
			DbDA.Fill(dataSet1, "invesquestion");
			DataGrid1.DataSource = dataSet1;
			DataGrid1.DataBind();
			DbConn.Close();
			
		}



		private void DataGrid1_UpdateCommand(object source, System.Web.UI.WebControls.DataGridCommandEventArgs e)
		{
			// Question text is in cell 2 and qnum is in cell 1. qtype is not editable here and
			// keeps its stored value.
			TextBox question = (TextBox) e.Item.Cells[2].Controls[0];  
			TextBox qnum = (TextBox) e.Item.Cells[1].Controls[0];  

			string ID ;

			ID = DataGrid1.DataKeys[e.Item.ItemIndex].ToString();



			CMD.CommandText ="update invesquestion set question=@question,qnum=@qnum where questionid=@questionid";
			CMD.Parameters.Clear();
			CMD.Parameters.AddWithValue("@question", question.Text);
			CMD.Parameters.AddWithValue("@qnum", qnum.Text);
			CMD.Parameters.AddWithValue("@questionid", ID);

			CMD.Connection = DbConn;
			CMD.Connection.Open();
			CMD.ExecuteNonQuery();
			CMD.Connection.Close();

			// Setting -1 leaves edit mode before rebinding.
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
			// Cell 3 holds qtype and cell 5 holds the row's value. For invesid 4 and cell value
			// 17, the cell becomes a link to invesoption.aspx?invesid=4&questionid=17. Rows of
			// type "t" show "----" instead. The header row is skipped because its cell 5 reads
			// 編輯選項.
			if (e.Item.Cells[5].Text !="編輯選項" && e.Item.Cells[3].Text !="t")
				e.Item.Cells[5].Text = "<A href=invesoption.aspx?invesid="+Request["invesid"].Trim()+"&questionid=" 
					+ e.Item.Cells[5].Text + ">編輯</a>";
			else if (e.Item.Cells[5].Text !="編輯選項")
				e.Item.Cells[5].Text = "----";
		}

		private void DataGrid1_DeleteCommand(object source, System.Web.UI.WebControls.DataGridCommandEventArgs e)
		{
			// This statement removes only the invesquestion row; it does nothing to rows in
			// invesoption.
			CMD.CommandText = "delete from invesquestion where questionid=@questionid";
			CMD.Parameters.Clear();
			CMD.Parameters.AddWithValue("@questionid", DataGrid1.DataKeys[e.Item.ItemIndex].ToString());

			CMD.Connection = DbConn;
			CMD.Connection.Open();
			CMD.ExecuteNonQuery();
			CMD.Connection.Close() ;


			BindData();

		}

		private void DataGrid1_SelectedIndexChanged(object sender, System.EventArgs e)
		{

		}
	}
}
