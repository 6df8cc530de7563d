/*
 * Lists the current company's or place's import and sales permits with their agent flag in a grid,
 * and saves the ticked flags back to AgentSetData. On first load, Page_Load calls ListData to fill
 * the field ds and then BindAgentData to show it. If the query returns no rows, it shows the
 * no-data panel instead. On save, buSave_Click reads each grid row and builds one batch of
 * parameterised UPDATE and INSERT statements. It runs the batch in a single call and redirects to
 * a shared message page that reports the outcome.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Configuration;
using System.Web.UI.WebControls;

namespace ToxicWeb.ToxicUC3.ToxicUC31
{
	public class AgentSet : System.Web.UI.Page
	{
		protected Panel Panel2;
		protected Label labFacNameNoData;
		protected Button buSave;
		protected DataGrid dgAgentSet;
		protected Label labFacName;
		protected Panel Panel1;

		/// <summary>
		/// Shared between Page_Load, ListData and BindAgentData within one request; it starts empty
		/// on every request.
		/// </summary>
		private DataSet ds=new DataSet();

		private void Page_Load(object sender, System.EventArgs e)
		{
			Session["PageAction"]="ToxicUC3/ToxicUC31/AgentSet.aspx";
			Panel1.Visible=false;
			Panel2.Visible=false;

			// Power "M" headings show the company; any other value shows the operating place.
			if ((string)Session["Power"]=="M")
			{
				labFacNameNoData.Text = Session["CNO"].ToString()+" - "+Session["CName"].ToString();
				labFacName.Text = Session["CNO"].ToString()+" - "+Session["CName"].ToString();
			}
			else
			{
				labFacNameNoData.Text = Session["PlaceNo"]+" - "+Session["PName"];
				labFacName.Text = Session["PlaceNo"]+" - "+Session["PName"];
			}

			//判斷是否登入狀態
			if (Session["CNO"]==null||Session["CName"]==null)
			{
			RegisterStartupScript( "Startup", "<script>alert('您尚未登入!\n')</script>" ) ;
			Response.Redirect("../../Login.aspx");
			}
			else
			{
				if (!IsPostBack) 
				{
				
					// The result goes into the field because BindAgentData reads the field, not a
					// parameter.
					ds=ListData(Session["CNO"].ToString(),Session["PlaceNo"].ToString(),Session["Power"].ToString());
					if (ds.Tables["QTable"].Rows.Count==0)
					{
						Panel1.Visible=false;
						Panel2.Visible=true;
					}
					else
					{
						Panel1.Visible=true;
						Panel2.Visible=false;
						BindAgentData();	
					
					}
				}
			}		
		}
		
		private DataSet ListData(string ACNO,string PNO,string power)
		{
			// The cutoff is today minus 180 days as yyyy-MM-dd (month 3 formats as "03"), so it
			// compares correctly as text with convert(...,120) in the query.
			DateTime dt=DateTime.Now.AddDays(-180);
			string date1 = dt.Year.ToString() + "-" + dt.Month.ToString("00") + "-" +dt.Day.ToString("00");

			// Unions permits from two tables, keeping undeleted ones and ones deleted after the
			// cutoff. Permit_Doc rows qualify by the fourth character of Per_no, Permit2_Doc rows
			// by the eighth. Company and place names are joined in as "number-name", and the agent
			// state is '' when no AgentSetData row exists.
			string sqlstr=" Select QTable.Per_NO,CNO+'-'"+
				 "+C.comp_name CNO,PNO+'-'"+
				 "+P.comp_name PNO, "+
				 "         isNull(Agent_State,'') AState "+ 
				 "From "+
				 "(Select Per_no,isNULL(C_no,'') CNO,isNULL(place_no,'') PNO "+
				 "	From Permit_Doc "+
				 " Where substring(Per_no,4,1) in ('輸','販') and (isnull(del,'')=''"+
                  "           or (isnull(Del,'')<>''  and convert(varchar(10),del_date,120)>@date1 )) "+           
				 "	Union "+
				 "Select Per_no,isNULL(C_no,'') CNO,isNULL(place_no,'') PNO "+
				 "	From Permit2_Doc "+
				 " Where substring(Per_no,8,1) in ('B','C','G','H','I','N')  and (isnull(del,'4')='4'"+
                 "            or (isnull(Del,'4')<>'4'  and convert(varchar(10),del_date,120)>@date1 )) " +
			     "  ) As QTable " +
				 "  Left Join op_company C on QTable.CNO=C.C_NO "+
				 "  Left Join op_Place P on QTable.PNO=P.Place_NO "+
				 "  Left Join AgentSetData A On QTable.per_no=A.per_no";
				 

			// "M" users see every permit of the company; other users only those of their own
			// place.
			if (power=="M")
				sqlstr=sqlstr+" Where CNO=@ACNO ";
			else
				sqlstr=sqlstr+" Where CNO=@ACNO And PNO=@PNO ";

			SqlConnection cnn=new SqlConnection(ConfigurationSettings.AppSettings["tox_99"]);
			cnn.Open();
			
			DataSet ds=new DataSet();
			// This tests the field, which is still empty on first load, while filling the local
			// set that is returned.
			if (this.ds.Tables["QTable"]==null)
			{
				SqlDataAdapter da=new SqlDataAdapter(sqlstr,cnn);
				da.SelectCommand.Parameters.Add(new SqlParameter("@date1",date1));
				da.SelectCommand.Parameters.Add(new SqlParameter("@ACNO",ACNO));
				da.SelectCommand.Parameters.Add(new SqlParameter("@PNO",PNO));
				da.Fill(ds,"QTable");
			}
			cnn.Close();
			return ds;
		}
		//顯示資料
		private void BindAgentData()
		{
				dgAgentSet.DataSource=ds.Tables["QTable"].DefaultView;
				dgAgentSet.DataBind();

				// Column 5 holds AState and column 4 the chkAgent template; only an exact "Y"
				// ticks the box.
				for (int i=0;i<dgAgentSet.Items.Count;i++)
				{
				CheckBox ck;				
				if (dgAgentSet.Items[i].Cells[5].Text.Trim()=="Y")
				{
					ck=(CheckBox)dgAgentSet.Items[i].Cells[4].FindControl("chkAgent");
					ck.Checked=true;
				}
				else
				{
					ck=(CheckBox)dgAgentSet.Items[i].Cells[4].FindControl("chkAgent");
					ck.Checked=false;
				}
				}

		}

		#region Web Form 設計工具產生的程式碼
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 此為 ASP.NET Web Form 設計工具所需的呼叫。
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// 此為設計工具支援所需的方法 - 請勿使用程式碼編輯器修改
		/// 這個方法的內容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.buSave.Click += new System.EventHandler(this.buSave_Click);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		private void buSave_Click(object sender, System.EventArgs e)
		{
			String Per_no="";
			String Par_cno="";
			String PAPlace_no="";
			String chkage="";
			String sqlstr="";

			SqlConnection cnn=new SqlConnection(ConfigurationSettings.AppSettings["tox_99"]);
			SqlCommand cmd=new SqlCommand();

			cmd.Connection=cnn;
			cmd.Connection.Open();
			cmd.Parameters.Add(new SqlParameter("@selPer_no",SqlDbType.VarChar));

			// Works from the grid's rows, so the grid must already hold the rows bound on first
			// load.
			for (int i=0;i<dgAgentSet.Items.Count;i++)
			{
				CheckBox ck;	


				ck=(CheckBox)dgAgentSet.Items[i].Cells[4].FindControl("chkAgent");
				Per_no=dgAgentSet.Items[i].Cells[1].Text.Trim();
				// Takes the first 8 characters of "CNO-name" as the company number; text shorter
				// than 8 characters throws.
				Par_cno=dgAgentSet.Items[i].Cells[2].Text.Trim().Substring(0,8);

				// Places shorter than 8 characters, such as an empty place, are stored as "".
				if (dgAgentSet.Items[i].Cells[3].Text.Trim().Length>=8)
					PAPlace_no=dgAgentSet.Items[i].Cells[3].Text.Trim().Substring(0,8);
				else
					PAPlace_no="";

				if (ck.Checked)
					chkage="Y";
				else
					chkage="N";

				//代理商登錄及被代理商登錄
				cmd.CommandText=" Select * from AgentSetData Where per_no =@selPer_no ";
				// One reusable @selPer_no parameter checks whether the permit already has an
				// AgentSetData row.
				cmd.Parameters["@selPer_no"].Value=Per_no;
				SqlDataReader pdr=cmd.ExecuteReader();

				if (pdr.Read())
				{
					// Suffixing every parameter with the row index keeps names unique inside the
					// single batched command, e.g. row 2 uses @Per_no2 and @C_no2.
					sqlstr=sqlstr+" Update AgentSetData Set C_no=@C_no"+i+",Place_no=@Place_no"+i+",Agent_State=@Agent_State"+i+" "+
						" Where Per_no=@Per_no"+i+" ; ";
					cmd.Parameters.Add(new SqlParameter("@Per_no"+i,Per_no));
					cmd.Parameters.Add(new SqlParameter("@C_no"+i,Par_cno));
					cmd.Parameters.Add(new SqlParameter("@Place_no"+i,PAPlace_no));
					cmd.Parameters.Add(new SqlParameter("@Agent_State"+i,chkage));
				}
				else if (!pdr.Read() && chkage=="Y")  //代理商
				{
					// A row with no existing record is inserted only when its box is ticked, so
					// unticked new permits leave no record.
					sqlstr = sqlstr + " Insert Into AgentSetData Values(@Per_no" + i + ",@C_no" + i + ",@Place_no" + i + ",@Agent_State" + i + "); ";
					cmd.Parameters.Add(new SqlParameter("@Per_no"+i,Per_no));
					cmd.Parameters.Add(new SqlParameter("@C_no"+i,Par_cno));
					cmd.Parameters.Add(new SqlParameter("@Place_no"+i,PAPlace_no));
					cmd.Parameters.Add(new SqlParameter("@Agent_State"+i,chkage));
				}	
                // The reader must be closed before the same command and connection run the next
                // row's query.
                pdr.Close();
					
			}
			
			try
			{
				// If no row produced a statement, nothing is executed, but the success message is
				// still set.
				if (sqlstr.Trim()!="")
				{
					cmd.Dispose();
					cmd.CommandText=sqlstr;
					cmd.ExecuteNonQuery();
					cmd.Dispose();
                }
				
				Session["Msg"]="資料儲存完畢<br><br>"+
					"<font color=red>注意: "+
					"代理商設定後，運作紀錄運作人及運作場所資料，皆以證件運作人為填報對象."+
					"</font>";
			}
			catch(SqlException se)
			{
				Session["Msg"]=se.Message; 
				Session["Msg"]="資料儲存時，發生錯誤，\n\n請與系統管理人員聯絡!";
			}
			finally
			{
				cnn.Close();
			
				// Runs on both success and SQL error, sending the user to ShowMsg.aspx with the
				// title and return page set here.
				Session["Title"]="代理商設定";
				Session["PageAction"]="../ToxicUC3/UC3-1.aspx";
				Response.Redirect("../../IncFile/ShowMsg.aspx");			
			}

		}

		public AgentSet()
		{
		}
	}
}
