/*
 * Lists the places of the operator given by UserCID. When a row is chosen, it fills hidden fields
 * with the row's number, name and address, then emits a script passing them to opFill under
 * tbStart or tbEnd names.
 */
using System.Data.SqlClient;
using System.Configuration;

namespace ToxicWeb.ToxicUC3.ToxicUC35.incFile
{
	/// <summary>
	/// noquery：Delive 的起運/訖運地點資料帶入，列出運作人(UserCID)之運作場所，選擇後帶入起運(dor=start)或訖運(dor=end)地點之管制編號、名稱及地址。
	/// </summary>
	public class noquery : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.DataGrid dtgPlace;
		protected System.Web.UI.HtmlControls.HtmlInputHidden HidNo;
		protected System.Web.UI.HtmlControls.HtmlInputHidden HidNa;
		protected System.Web.UI.HtmlControls.HtmlInputHidden HidAddr;

		private void Page_Load(object sender, System.EventArgs e)
		{
			if(!IsPostBack)
			{
				SqlDataReader dr=Public.DropDownListData(Request.QueryString["UserCID"],"","11");
				dtgPlace.DataSource=dr;
				dtgPlace.DataBind();
				dr.Close();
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
			this.dtgPlace.ItemCommand += new System.Web.UI.WebControls.DataGridCommandEventHandler(this.dtgPlace_ItemCommand);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		private void dtgPlace_ItemCommand(object source, System.Web.UI.WebControls.DataGridCommandEventArgs e)
		{
			if(e.CommandArgument.ToString()=="CHO")
			{
				HidNo.Value=e.Item.Cells[1].Text;
				HidNa.Value=Server.HtmlDecode(e.Item.Cells[2].Text);
				// Doubling each quote keeps a ' in the number inside the SQL string literal.
				string no=HidNo.Value.Replace("'","''");
				SqlDataReader dr=Public.DataRd("select add3 from op_place where place_no='"+no+"' union all select add3 from op_company where c_no='"+no+"'");
				// A place row comes before a company row, and only the first row is read; with no
				// match, HidAddr keeps its previous value.
				if(dr.Read()) HidAddr.Value=dr["add3"].ToString();
				dr.Close();
				// Any dor other than start, including none, targets the end fields.
				string p=Request.QueryString["dor"]=="start"?"tbStart":"tbEnd";
				RegisterStartupScript("opFill","<script>opFill({"+p+"C_No:'HidNo',"+p+"PCName:'HidNa',"+p+"Addr:'HidAddr'})</script>");
			}
		}
	}
}
