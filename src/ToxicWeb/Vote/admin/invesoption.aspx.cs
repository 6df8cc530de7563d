/*
 * Admin page for the options of one question, chosen by the questionid request value. It follows
 * the same add, list, edit and delete cycle against the invesoption table as the survey header
 * page. HyperLink2 links back to the question list of the survey given by invesid. Both request
 * values are read on every request, including postbacks.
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
	/// Summary description for invesoption1.
	/// </summary>
	public class invesoption1 : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.DataGrid DataGrid1;
		protected System.Web.UI.WebControls.TextBox optiontext;
		protected System.Web.UI.WebControls.Label Label1;
	
		protected SqlConnection DbConn;
		protected SqlDataAdapter DbDA;
		protected SqlCommand CMD = new SqlCommand();
		protected DataSet dataSet1;
		protected SqlDataReader ObjReader;
		string SQL;

		protected System.Web.UI.WebControls.HyperLink HyperLink1;
		protected System.Web.UI.WebControls.HyperLink HyperLink2;



		private void Page_Load(object sender, System.EventArgs e)
		{
			// Both invesid and questionid must be present on every request. Otherwise Trim on a
			// null value throws NullReferenceException, here or in BindData.
			HyperLink2.NavigateUrl ="invesquestion.aspx?invesid="+Request["invesid"].Trim();
			DbConn = new SqlConnection(ConfigurationSettings.AppSettings["tox_99"]);
		
			if (Request["add"]=="新增")
			{
				//這個動作用在提交
				CMD.CommandText ="insert into invesoption(questionid,optiontext) values(@questionid,@optiontext)";
				CMD.Parameters.Clear();
				// The new option is attached to the question taken from the request, not to any
				// value in the form.
				CMD.Parameters.AddWithValue("@questionid", Request["questionid"].Trim());
				CMD.Parameters.AddWithValue("@optiontext", optiontext.Text.Trim());
				
				CMD.Connection = DbConn;
				CMD.Connection.Open();
				// The connection stays open and is closed at the end of BindData.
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
			this.DataGrid1.SelectedIndexChanged += new System.EventHandler(this.DataGrid1_SelectedIndexChanged);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		//自定義綁定顯示資料
		private void BindData()
		{	
			SQL = "SELECT * from invesoption where questionid=@questionid";
			dataSet1 = new DataSet();
			DbDA = new SqlDataAdapter(SQL, DbConn);
			// Each call builds a new adapter, so the @questionid parameter is added to a fresh
			// SelectCommand every time and never piles up. For example, questionid=5 lists only
			// the options whose questionid is 5.
			DbDA.SelectCommand.Parameters.AddWithValue("@questionid", Request["questionid"].Trim());
			DbDA.Fill(dataSet1, "invesoption");
			DataGrid1.DataSource = dataSet1;
			DataGrid1.DataBind();
			DbConn.Close();
			
		}



		private void DataGrid1_UpdateCommand(object source, System.Web.UI.WebControls.DataGridCommandEventArgs e)
		{
			// Option text sits in the first cell of the edited row. The data key supplies the
			// optionid.
			TextBox optiontext = (TextBox) e.Item.Cells[0].Controls[0];  

			string ID ;

			ID = DataGrid1.DataKeys[e.Item.ItemIndex].ToString();



			CMD.CommandText ="update invesoption set optiontext=@optiontext where optionid=@optionid";
			CMD.Parameters.Clear();
			CMD.Parameters.AddWithValue("@optiontext", optiontext.Text);
			CMD.Parameters.AddWithValue("@optionid", ID);

			CMD.Connection = DbConn;
			CMD.Connection.Open();
			CMD.ExecuteNonQuery();
			CMD.Connection.Close();

			// Setting -1 leaves edit mode before the grid is rebound.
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

		private void DataGrid1_DeleteCommand(object source, System.Web.UI.WebControls.DataGridCommandEventArgs e)
		{
			// Only the matching option row is removed; the question itself is untouched.
			CMD.CommandText = "delete from invesoption where optionid=@optionid";
			CMD.Parameters.Clear();
			CMD.Parameters.AddWithValue("@optionid", DataGrid1.DataKeys[e.Item.ItemIndex].ToString());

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
