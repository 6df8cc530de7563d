/*
 * Shows a fixed list of ports, each with an address made of its county and its name. When one is
 * chosen, it fills hidden fields with the port's name, address and county and emits a script
 * passing them to opFill, sending the county to stck for the start place or edck for the end
 * place.
 */
using System.Data;

namespace ToxicWeb.ToxicUC3.ToxicUC35.incFile
{
	/// <summary>
	/// outlist：Delive 的岸邊提貨，列出國際商港，選擇後帶入起運地點(type=start)或訖運地點(type=end)之名稱、地址，
	/// 並將港口所在縣市寫入 stck / edck，供 CheckDataAll 比對地址。
	/// </summary>
	public class outlist : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.DataGrid dtgPort;
		protected System.Web.UI.HtmlControls.HtmlInputHidden HidNa;
		protected System.Web.UI.HtmlControls.HtmlInputHidden HidAddr;
		protected System.Web.UI.HtmlControls.HtmlInputHidden HidCounty;

		//國際商港：名稱、所在縣市(CheckDataAll 所列之縣市名)，地址為縣市加港名
		static readonly string[,] Ports = {
			{"基隆港","基隆市"},{"台北港","台北縣"},{"蘇澳港","宜蘭縣"},{"台中港","台中縣"},
			{"安平港","台南市"},{"高雄港","高雄市"},{"花蓮港","花蓮縣"}};

		private void Page_Load(object sender, System.EventArgs e)
		{
			if(!IsPostBack)
			{
				DataTable dt=new DataTable();
				dt.Columns.Add("Name");
				dt.Columns.Add("Addr");
				// Each row's Addr is the county plus the port name, so 基隆市 and 基隆港 give 基隆市基隆港.
				for(int i=0;i<Ports.GetLength(0);i++)
					dt.Rows.Add(Ports[i,0],Ports[i,1]+Ports[i,0]);
				dtgPort.DataSource=dt;
				dtgPort.DataBind();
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
			this.dtgPort.ItemCommand += new System.Web.UI.WebControls.DataGridCommandEventHandler(this.dtgPort_ItemCommand);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		private void dtgPort_ItemCommand(object source, System.Web.UI.WebControls.DataGridCommandEventArgs e)
		{
			if(e.CommandArgument.ToString()=="CHO")
			{
				HidNa.Value=e.Item.Cells[1].Text;
				HidAddr.Value=e.Item.Cells[2].Text;
				// The first three characters give back the county because each county in Ports has
				// exactly three characters.
				HidCounty.Value=HidAddr.Value.Substring(0,3);
				// Any type other than start, including none, fills the end fields.
				bool start=Request.QueryString["type"]=="start";
				string p=start?"tbStart":"tbEnd";
				RegisterStartupScript("opFill","<script>opFill({"+p+"PCName:'HidNa',"+p+"Addr:'HidAddr',"+(start?"stck":"edck")+":'HidCounty'})</script>");
			}
		}
	}
}
