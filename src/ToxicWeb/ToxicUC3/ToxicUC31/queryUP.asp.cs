/*
 * Lists the permits of the operator and toxic series named by the CNO and TNO query values through
 * the stored procedure usp_QueryPermitV2, on first load only. Choosing a row with the CHO argument
 * copies its second and third cells into hidden fields and emits a script that hands them to
 * opFill for the caller's row.
 */
using System.Data;
using System.Data.SqlClient;
using System.Configuration;

namespace ToxicWeb.ToxicUC3.ToxicUC31
{
	/// <summary>
	/// queryUP：UC31-12 各列的(點選帶入)，列出持有該毒化物系列(TNO)證件之運作人，選擇後帶入該列之流向公司(dlTrplace)及許可證字號(opNoAddr)。
	/// </summary>
	public class queryUP : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.DataGrid dtgUP;
		protected System.Web.UI.HtmlControls.HtmlInputHidden HidNa;
		protected System.Web.UI.HtmlControls.HtmlInputHidden HidPerm;

		private void Page_Load(object sender, System.EventArgs e)
		{
			if(!IsPostBack)
			{
				SqlDataAdapter da=new SqlDataAdapter("usp_QueryPermitV2",new SqlConnection(ConfigurationSettings.AppSettings["Toxic"]));
				da.SelectCommand.CommandType=CommandType.StoredProcedure;
				da.SelectCommand.Parameters.Add(new SqlParameter("@Cno",Request.QueryString["CNO"]));
				da.SelectCommand.Parameters.Add(new SqlParameter("@PType","*"));
				da.SelectCommand.Parameters.Add(new SqlParameter("@Per_no","%"));
				da.SelectCommand.Parameters.Add(new SqlParameter("@wheretype","1"));
				da.SelectCommand.Parameters.Add(new SqlParameter("@Toxic",Request.QueryString["TNO"]));
				DataSet ds=new DataSet();
				da.Fill(ds,"UP");
				dtgUP.DataSource=ds.Tables["UP"];
				dtgUP.DataBind();
			}
		}

		#region Web Form 設計工具產生的程式碼
		override protected void OnInit(System.EventArgs e)
		{
			InitializeComponent();
			base.OnInit(e);
		}

		private void InitializeComponent()
		{
			this.dtgUP.ItemCommand += new System.Web.UI.WebControls.DataGridCommandEventHandler(this.dtgUP_ItemCommand);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		private void dtgUP_ItemCommand(object source, System.Web.UI.WebControls.DataGridCommandEventArgs e)
		{
			if(e.CommandArgument.ToString()=="CHO")
			{
				// HtmlDecode turns entities in the cell text back into characters before they go
				// into the hidden fields.
				HidNa.Value=Server.HtmlDecode(e.Item.Cells[1].Text);
				HidPerm.Value=Server.HtmlDecode(e.Item.Cells[2].Text);
				int i=int.Parse(Request.QueryString["I"]);
				RegisterStartupScript("opFill","<script>opFill({dlTrplace"+i+":'HidNa',opNoAddr"+i+":'HidPerm'})</script>");
			}
		}
	}
}
