/*
 * Searches code numbers and names for a term, taken from the qstr query value on first load and
 * from the text box on each search click. Choosing a row writes "number;name" into a hidden field
 * and emits a script passing it to opFill for tbCCCCode.
 */
using System.Data;
using System.Data.SqlClient;
using System.Configuration;

namespace ToxicWeb.ToxicUC3.ToxicUC35
{
	/// <summary>
	/// CCC_Code：Delive 的 C.C.C.CODE 查詢，列出符合所輸入號列或貨名之 CCC_Code，選擇後以「ccc_no;ccc_name」帶入 tbCCCCode。
	/// </summary>
	public class CCC_Code : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.DataGrid dtgCCC;
		protected System.Web.UI.WebControls.TextBox tbQstr;
		protected System.Web.UI.WebControls.Button btnSear;
		protected System.Web.UI.HtmlControls.HtmlInputHidden HidCode;

		private void Page_Load(object sender, System.EventArgs e)
		{
			if(!IsPostBack)
			{
				// Adding an empty string turns a missing qstr into "", so Trim does not throw.
				tbQstr.Text=(Request.QueryString["qstr"]+"").Trim();
				BindData();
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
			this.btnSear.Click += new System.EventHandler(this.btnSear_Click);
			this.dtgCCC.ItemCommand += new System.Web.UI.WebControls.DataGridCommandEventHandler(this.dtgCCC_ItemCommand);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		private void BindData()
		{
			SqlDataAdapter da=new SqlDataAdapter("select ccc_no,ccc_name from CCC_Code where ccc_no like @qstr or ccc_name like @qstr order by ccc_no",new SqlConnection(ConfigurationSettings.AppSettings["tox_99"]));
			// The term is wrapped in % to match anywhere, so "2812" becomes "%2812%". An empty
			// term matches every non-null number or name, and a % or _ typed by a user acts as a
			// wildcard.
			da.SelectCommand.Parameters.Add(new SqlParameter("@qstr","%"+tbQstr.Text.Trim()+"%"));
			DataSet ds=new DataSet();
			da.Fill(ds,"CCC");
			dtgCCC.DataSource=ds.Tables["CCC"];
			dtgCCC.DataBind();
		}

		private void btnSear_Click(object sender, System.EventArgs e)
		{
			BindData();
		}

		private void dtgCCC_ItemCommand(object source, System.Web.UI.WebControls.DataGridCommandEventArgs e)
		{
			if(e.CommandArgument.ToString()=="CHO")
			{
				HidCode.Value=e.Item.Cells[1].Text+";"+Server.HtmlDecode(e.Item.Cells[2].Text);
				RegisterStartupScript("opFill","<script>opFill({tbCCCCode:'HidCode'})</script>");
			}
		}
	}
}
