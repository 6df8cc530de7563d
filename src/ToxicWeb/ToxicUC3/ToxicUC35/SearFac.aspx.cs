/*
 * Provides a pop-up picker that finds company records by name and hands the chosen name and
 * address back through hidden fields. Page_Load closes the window when session CNO, CName or
 * PlaceNo is missing. On first load, query values B and objtbImportExport choose between pnlIn and
 * the pnlAlien grid. BindData fills that grid from UDCompany, filtered by session PlaceNo and a
 * LIKE pattern. A grid command with argument "CHO" copies the row into hidden inputs and registers
 * a startup call to the client function getOSValue.
 */
using System.Data;
using System.Data.SqlClient;
using System.Configuration;

namespace ToxicWeb.ToxicUC3.ToxicUC35
{
	/// <summary>
	/// SearFac 的摘要描述。
	/// </summary>
	public class SearFac : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Panel pnlAlien;
		protected System.Web.UI.WebControls.RadioButtonList rbSelect;
		protected System.Web.UI.WebControls.DataGrid dtgNo;
		protected System.Web.UI.WebControls.Button btnAll;
		protected System.Web.UI.WebControls.Button btnSear;
		protected System.Web.UI.WebControls.TextBox tbCNoNa;
		protected System.Web.UI.HtmlControls.HtmlInputHidden HidNa;
		protected System.Web.UI.HtmlControls.HtmlInputHidden HidAddr;
		protected System.Web.UI.WebControls.Panel pnlIn;
		protected System.Web.UI.HtmlControls.HtmlInputHidden HidPerm;
		protected System.Web.UI.HtmlControls.HtmlInputHidden HidContTelTNo;
		protected System.Web.UI.HtmlControls.HtmlInputHidden HidContTelLNo;
		protected System.Web.UI.HtmlControls.HtmlInputHidden HidContN;
		protected System.Web.UI.WebControls.Panel Panel1;
	
		private void Page_Load(object sender, System.EventArgs e)
		{
			//直接關掉本視窗的，可能是本頁的Session已被系統release掉，所以直接close該視窗
			if((Session["CNO"]==null)||(Session["CName"]==null)||(Session["PlaceNo"]==null))
				RegisterStartupScript("Startup","<script>window.close();</script>");				
			else{
				// Panel visibility is set only on first load; later changes come through
				// rbSelect_SelectedIndexChanged. Query value B must be present here.
				if(!IsPostBack)			
					if(Request.QueryString["B"].ToString()!="A")
					{
						rbSelect.Visible=false;
						pnlIn.Visible=true;
					}
					else
					{
						//進出口網路買賣業,不用選擇是場內或場外		
						if(Request.QueryString["objtbImportExport"]!=null && (Request.QueryString["objtbImportExport"].ToString()=="I" || Request.QueryString["objtbImportExport"].ToString()=="A"))
							if(Request.QueryString["B"].ToString()=="A")
							{
								rbSelect.Visible=false;
								pnlIn.Visible=true;
								pnlAlien.Visible=false;
								return;
							}

						// The pattern "%%" matches every FCName in LIKE, so the grid lists all
						// companies for the session's PlaceNo.
						if(Request.QueryString["objtbImportExport"]!=null && Request.QueryString["objtbImportExport"].ToString()=="O" && Request.QueryString["B"].ToString()=="A")
						{
							rbSelect.Visible=false;
							pnlIn.Visible=false;
							pnlAlien.Visible=true;
							BindData(Request.QueryString["B"].ToString(),"%%");			
						}
						else
							if(rbSelect.SelectedIndex==0)
						{
							pnlIn.Visible=true;
							pnlAlien.Visible=false;
						}
						else
						{
							pnlIn.Visible=false;
							pnlAlien.Visible=true;
							BindData(Request.QueryString["B"].ToString(),"%%");
						}
					}			
			}			
		}

		#region Web Form 設計工具產生的程式碼
		override protected void OnInit(System.EventArgs e)
		{
			//
			// CODEGEN: 此為 ASP.NET Web Form 設計工具所需的呼叫。
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// 此為設計工具支援所必須的方法 - 請勿使用程式碼編輯器修改
		/// 这个方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.rbSelect.SelectedIndexChanged += new System.EventHandler(this.rbSelect_SelectedIndexChanged);
			this.btnSear.Click += new System.EventHandler(this.btnSear_Click);
			this.dtgNo.ItemCommand += new System.Web.UI.WebControls.DataGridCommandEventHandler(this.dtgNo_ItemCommand);
			this.dtgNo.SelectedIndexChanged += new System.EventHandler(this.dtgNo_SelectedIndexChanged);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion	
		private void btnSear_Click(object sender, System.EventArgs e)
		{
			// The typed text is used as the LIKE pattern unchanged, so it matches only exact names
			// unless the user types % wildcards.
			if(tbCNoNa.Text=="")
				Response.Write("<script>alert('請輸入場商名稱')</script>");
			else
				BindData(Request.QueryString["B"].ToString(),tbCNoNa.Text);			
		}

		private void BindData(string strQs,string strper_no)
		{
			//建立連線
			SqlConnection sqlConnect =new SqlConnection(ConfigurationSettings.AppSettings["Toxic"]);
			//SQL命令
			string SQLStr="select FCName,addr from UDCompany where  kind='F' and( CNo=@PlaceNo or PlaceNo=@PlaceNo) and FCName like @FCName ";			
			
			//針對資料來源進行SQL命令
			SqlDataAdapter dadContent= new SqlDataAdapter(SQLStr,sqlConnect);
			dadContent.SelectCommand.Parameters.Add("@PlaceNo",SqlDbType.NVarChar).Value=Session["PlaceNo"].ToString();
			dadContent.SelectCommand.Parameters.Add("@FCName",SqlDbType.NVarChar).Value=strper_no;
			//產生DataSet
			DataSet objDataSet = new DataSet();

			dadContent.Fill(objDataSet,"FCName");
			//將資料匯入dtgNo
			dtgNo.DataSource=objDataSet.Tables["FCName"];
			dtgNo.DataBind();
			dtgNo.Visible=true;
		}

		private void dtgNo_ItemCommand(object source, System.Web.UI.WebControls.DataGridCommandEventArgs e)
		{
			// GetGType is set to "S" for every item command, not only "CHO".
			Session["GetGType"]="S";
			if(e.CommandArgument.ToString()=="CHO")
			{
				// Cells 1 and 2 are read as name and address, so the grid's column order must keep
				// FCName and addr in those positions.
				HidNa.Value=e.Item.Cells[1].Text;
				HidAddr.Value=e.Item.Cells[2].Text;		
				HidPerm.Value=" ";
				HidContN.Value="";
				HidContTelLNo.Value="";
				HidContTelTNo.Value="";					
		
				// The client callback is registered only when B is "O", "A" or "AO"; for other B
				// values the hidden fields are filled but nothing is sent back.
				if(Request.QueryString["B"].ToString()=="O" || Request.QueryString["B"].ToString()=="A" || Request.QueryString["B"].ToString()=="AO")									
					this.Page.RegisterStartupScript("getOSValue","<script>getOSValue()</script>");

			}				
		}

		private void rbSelect_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Index 0 shows the pnlIn panel. Any other index shows the grid and rebinds it with
			// every name, as on first load.
			if(rbSelect.SelectedIndex==0)
			{
				pnlIn.Visible=true;
				pnlAlien.Visible=false;
			}
			else
			{
				pnlIn.Visible=false;
				pnlAlien.Visible=true;
				BindData(Request.QueryString["B"].ToString(),"%%");
			}
		}

		private void dtgNo_SelectedIndexChanged(object sender, System.EventArgs e)
		{

		}




	}
}
