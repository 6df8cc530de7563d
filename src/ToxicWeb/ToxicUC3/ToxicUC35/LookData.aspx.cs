/*
 * Shows one declaration in a PrintList user control, but only if the session holds both CNO and
 * CName. A ListNo from the query string selects the record, and LNo picks which parts are shown.
 * ListDataBind runs two queries into the shared DataSet ds, one for the header row and one for the
 * movement rows, and copies the first row of each into labels. It reads columns by position and
 * formats them with ConnTel, Addr, ChemicalCont and Toxic. For LNo values other than L and X,
 * BindGrantData then adds the issuing government, the grant time and the number. ListDataBind must
 * run first, because it is what points uc at the page's PrintList1 control.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Configuration;

namespace ToxicWeb.ToxicUC3.ToxicUC35
{
	/// <summary>
	/// LookData 的摘要描述。
	/// </summary>
	public class LookData : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Panel Panel1;
		protected System.Web.UI.WebControls.Button btnPrint;

		private void Page_Load(object sender, System.EventArgs e)
		{   
			
			//是否登入
			if(Session["CNO"]==null || Session["CName"]==null)
			{
				// Response.Redirect(string) ends the response, so nothing below this check runs
				// for a visitor missing either session key.
				RegisterStartupScript("Startup","<script>alert('您尚未登入!\n')</script>");
				Response.Redirect("../../Login.aspx");
			}

			// LookLNo is overwritten only when ListNo is present and non-empty; otherwise any
			// earlier value stays.
			if(Request.QueryString["ListNo"]!=null && Request.QueryString["ListNo"]!="")
				Session["LookLNo"]=Request.QueryString["ListNo"].ToString();
			
			// LNo must be in the query string; calling ToString on a missing key throws.
			string strLNo=Request.QueryString["LNo"].ToString();
			// The trimmed LNo goes out as hidden field strPKind. HtmlEncode keeps quotes in the
			// value from closing the attribute.
			Response.Write("<Input type=hidden name=strPKind value=\"" + HttpUtility.HtmlEncode(strLNo.Trim()) + "\">");
			// For L and X only the declaration data is bound, and the four images are hidden;
			// grant data is never loaded.
			if(strLNo=="L" || strLNo=="X" ){
				ListDataBind();
				uc.Image1.Visible=false;
				uc.Image2.Visible=false;
				uc.Image3.Visible=false;
				uc.Image4.Visible=false;
			}
			else{
				ListDataBind();
				BindGrantData();
				// Query string keys are case-insensitive, so "Lno" reads the same value as "LNo".
				// For Q the grant labels and images are hidden; for any other value the images are
				// shown.
				if(Request.QueryString["Lno"].ToString()=="Q" ){
					uc.lbGoV.Visible=false;
					uc.lbGrantDate.Visible=false;
					uc.lbGrantNo.Visible=false;
					uc.Image1.Visible=false;
					uc.Image2.Visible=false;
					uc.Image3.Visible=false;
					uc.Image4.Visible=false;
				}
				else
				{
					uc.Image1.Visible=true;
					uc.Image2.Visible=true;
					uc.Image3.Visible=true;
					uc.Image4.Visible=true;
				}
			}
		}
		/// <summary>
		/// This instance is replaced in ListDataBind by the page's PrintList1 control, so writes to
		/// uc only reach the page after that call.
		/// </summary>
		protected PrintList uc=new PrintList();
		protected PrintVList ucV=new PrintVList();
		#region Web Form Designer generated code
		protected override void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 呼叫 ASP.NET Web Form Designer 的必要項。
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// 此為 Designer 支援所必須的方法 - 請勿使用程式碼編輯器修改
		/// 這個方法的內容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
		#region 送審單Data Bind
		/// <summary>
		/// One connection serves every query in this page. SqlDataAdapter.Fill opens it when it is
		/// closed and closes it again after filling.
		/// </summary>
		protected System.Data.SqlClient.SqlConnection ToxicConn = new System.Data.SqlClient.SqlConnection(ConfigurationSettings.AppSettings["Toxic"]);
		/// <summary>
		/// Holds the tables "Data" and "Data2", shared by ListDataBind and ChemicalCont.
		/// BindGrantData and Toxic declare their own local ds that hides this one.
		/// </summary>
		System.Data.DataSet ds = new System.Data.DataSet();
		private void ListDataBind()
		{
			uc=(PrintList)this.FindControl("PrintList1");
			string strSql="";
			string strSql2="";
			// With Type=F, ListNo is matched against a List6App_2 row. The header is the
			// List6App_1 row whose five joined number parts equal that row's onumber. Any other
			// Type matches ListNo directly against List6App_1's five-part number or its three-part
			// ListIENo.
			if(Request.QueryString["Type"]=="F"){
				// AppType picks one of three labels: Mtime 'V' with a sixth ListIENo1 character of
				// '1' or '2' gives the first two, and anything else the third. OldListNo keeps the
				// first 22 characters with semicolons removed.
				strSql+=" Select SelfDesNo,  case when Mtime='V' and substring(ListIENo1,6,1)='1' then '輸出申報' when Mtime='V' and substring(ListIENo1,6,1)='2' then '輸入申報' else '一般申報' end  as AppType, WayType, GSPer_No, GoodsName, ConUnit, Toxic_No_1, ToxicCon_1, Toxic_No_2, ToxicCon_2, Toxic_No_3, ToxicCon_3, GOPer_No, GOC_No,  GOName, GOAddr, GOCIP,  GOEc, GOETel_Area, GOETel_No, GOETel_Exit, GOEmail, GMName, GMAddr_City, GMAddr_Town, GMAddr_Road, GMAddr_Village, GMAddr_Neighbor, GMAddr_Lane, GMAddr_No, GMAddr_Floor, GMAddr_Room, GMEc, GMETel_Area, GMETel_No, GMETel_Exit, GAPer_No, GAC_No, GAName, GAAddr, GACnP, GACTel_Area, GACTel_No, GACTel_Exit, GAEmail, StartPtC_No, StartPtName, StartPtAddr_City, StartPtAddr_Town, StartPtAddr_Road, StartPtAddr_Village, StartPtAddr_Neighbor, StartPtAddr_Lane, StartPtAddr_No, StartPtAddr_Floor, StartPtAddr_Room, EndPtC_No, EndPtName, EndPtAddr_City, EndPtAddr_Town, EndPtAddr_Road, EndPtAddr_Village, EndPtAddr_Neighbor, EndPtAddr_Lane, EndPtAddr_No, EndPtAddr_Floor, EndPtAddr_Room, ApplyName,Convert(varchar(10),AppDate,111) AppDate,replace(left(OldListNo,22),';','')OldListNo,startptaddr,endptaddr from List6App_1 a left join list6app_2 b ";
				strSql+=" on a.listno1+a.listno2+a.listno3+a.listno4+a.listno5=b.onumber ";
				strSql+=" where b.ListNo1+b.ListNo2+b.ListNo3+b.ListNo4+b.ListNo5=@ListNo";
				// The movement query formats MoveDate as "yyyy-mm-dd hh:mi:ss" and passes MoveWt
				// through float, so a stored 12.500 comes back as "12.5". Under Type F a row also
				// matches when its onumber equals ListNo.
				strSql2+=" select Convert(varchar(20),MoveDate,120) MoveDate,convert(varchar(30),cast(MoveWt as float)) MoveWt,WtUnit,ModItem, MovePName, MoveCarNo from List6App_2 A left join List6App_1 B on a.ListNo1+a.ListNo2+a.ListNo3+a.ListNo4+a.ListNo5=b.ListNo1+b.ListNo2+b.ListNo3+b.ListNo4+b.ListNo5 where a.ListNo1+a.ListNo2+a.ListNo3+a.ListNo4+a.ListNo5=";
				strSql2+="@ListNo or ListIENo1+ListIENo2+ListIENo3=@ListNo or onumber=@ListNo";
			}else{
				// This select must keep the same column order as the Type F one, because every
				// later read uses a column position (68 is AppDate, 70 and 71 are the start and
				// end addresses).
				strSql+=" Select SelfDesNo,   case when Mtime='V' and substring(ListIENo1,6,1)='1' then '輸出申報' when Mtime='V' and substring(ListIENo1,6,1)='2' then '輸入申報' else '一般申報' end  as AppType  , WayType, GSPer_No, GoodsName, ConUnit, Toxic_No_1, ToxicCon_1, Toxic_No_2, ToxicCon_2, Toxic_No_3, ToxicCon_3, GOPer_No, GOC_No,  GOName, GOAddr, GOCIP,  GOEc, GOETel_Area, GOETel_No, GOETel_Exit, GOEmail, GMName, GMAddr_City, GMAddr_Town, GMAddr_Road, GMAddr_Village, GMAddr_Neighbor, GMAddr_Lane, GMAddr_No, GMAddr_Floor, GMAddr_Room, GMEc, GMETel_Area, GMETel_No, GMETel_Exit, GAPer_No, GAC_No, GAName, GAAddr, GACnP, GACTel_Area, GACTel_No, GACTel_Exit, GAEmail, StartPtC_No, StartPtName, StartPtAddr_City, StartPtAddr_Town, StartPtAddr_Road, StartPtAddr_Village, StartPtAddr_Neighbor, StartPtAddr_Lane, StartPtAddr_No, StartPtAddr_Floor, StartPtAddr_Room, EndPtC_No, EndPtName, EndPtAddr_City, EndPtAddr_Town, EndPtAddr_Road, EndPtAddr_Village, EndPtAddr_Neighbor, EndPtAddr_Lane, EndPtAddr_No, EndPtAddr_Floor, EndPtAddr_Room, ApplyName,Convert(varchar(10),AppDate,111) AppDate,";
				// In this branch the OldListNo column simply echoes the ListNo parameter.
				strSql+="@ListNo OldListNo,startptaddr,endptaddr from List6App_1 where ListNo1+ListNo2+ListNo3+ListNo4+ListNo5=@ListNo or ListIENo1+ListIENo2+ListIENo3=@ListNo";
				strSql2+=" select Convert(varchar(20),MoveDate,120) MoveDate,convert(varchar(30),cast(MoveWt as float)) MoveWt,WtUnit,ModItem, MovePName, MoveCarNo from List6App_2 A left join List6App_1 B on a.ListNo1+a.ListNo2+a.ListNo3+a.ListNo4+a.ListNo5=b.ListNo1+b.ListNo2+b.ListNo3+b.ListNo4+b.ListNo5 where (a.ListNo1+a.ListNo2+a.ListNo3+a.ListNo4+a.ListNo5=";
				strSql2+="@ListNo or ListIENo1+ListIENo2+ListIENo3=@ListNo)";
			}
			System.Data.SqlClient.SqlDataAdapter da=new System.Data.SqlClient.SqlDataAdapter(strSql,ToxicConn);
			// Each adapter gets its own SqlParameter, because one parameter object cannot belong
			// to two command parameter collections.
			da.SelectCommand.Parameters.Add(new System.Data.SqlClient.SqlParameter("@ListNo",Request.QueryString["ListNo"].ToString()));
			System.Data.SqlClient.SqlDataAdapter da2=new System.Data.SqlClient.SqlDataAdapter(strSql2,ToxicConn);
			da2.SelectCommand.Parameters.Add(new System.Data.SqlClient.SqlParameter("@ListNo",Request.QueryString["ListNo"].ToString()));
			da.Fill(ds,"Data");
			da2.Fill(ds,"Data2");
			// Only Rows[0] of each table is read, so both queries must return at least one row or
			// the indexing throws.
			uc.lbCSetNo.Text=ds.Tables["Data"].Rows[0].ItemArray[0].ToString();
			uc.lbAppType.Text=ds.Tables["Data"].Rows[0].ItemArray[1].ToString();
			uc.lbCommu.Text=ds.Tables["Data"].Rows[0].ItemArray[2].ToString();
			// AppDate comes back as yyyy/mm/dd and is shown as a Minguo year, the Gregorian year
			// minus 1911, without zero padding: 2021/07/04 becomes "110年7月4日".
			uc.lbAppDate.Text=(System.DateTime.Parse(ds.Tables["Data"].Rows[0].ItemArray[68].ToString()).Year - 1911).ToString() + "年" + System.DateTime.Parse(ds.Tables["Data"].Rows[0].ItemArray[68].ToString()).Month.ToString() + "月" + System.DateTime.Parse(ds.Tables["Data"].Rows[0].ItemArray[68].ToString()).Day.ToString() + "日";
			uc.Panel5.Visible=true;
			uc.lbWdPerno.Text=ds.Tables["Data"].Rows[0].ItemArray[3].ToString();
			uc.lbTsCont.Text=ChemicalCont();
			uc.lbOPerNo.Text=ds.Tables["Data"].Rows[0].ItemArray[12].ToString();
			uc.lbOC_No.Text=ds.Tables["Data"].Rows[0].ItemArray[13].ToString();
			uc.lbOCName.Text=ds.Tables["Data"].Rows[0].ItemArray[14].ToString();
			uc.lbOAddr.Text=ds.Tables["Data"].Rows[0].ItemArray[15].ToString();
			uc.lbOEmConP.Text=ds.Tables["Data"].Rows[0].ItemArray[17].ToString();
			uc.lbOTel.Text=ConnTel(ds.Tables["Data"].Rows[0].ItemArray[18].ToString(),ds.Tables["Data"].Rows[0].ItemArray[19].ToString(),ds.Tables["Data"].Rows[0].ItemArray[20].ToString());  
			uc.lbMCName.Text=ds.Tables["Data"].Rows[0].ItemArray[22].ToString();
			// When the name at column 22 equals the owner name, the owner address is reused.
			// Otherwise the address is built from the nine parts at columns 23 to 31.
			if(uc.lbMCName.Text==uc.lbOCName.Text )
				uc.lbMAddr.Text=uc.lbOAddr.Text;
			else 
				uc.lbMAddr.Text=Addr(ds.Tables["Data"].Rows[0].ItemArray[23].ToString(),
					ds.Tables["Data"].Rows[0].ItemArray[24].ToString(),
					ds.Tables["Data"].Rows[0].ItemArray[25].ToString(),
					ds.Tables["Data"].Rows[0].ItemArray[26].ToString(),
					ds.Tables["Data"].Rows[0].ItemArray[27].ToString(),
					ds.Tables["Data"].Rows[0].ItemArray[28].ToString(),
					ds.Tables["Data"].Rows[0].ItemArray[29].ToString(),
					ds.Tables["Data"].Rows[0].ItemArray[30].ToString(),
					ds.Tables["Data"].Rows[0].ItemArray[31].ToString());
			uc.lbMEmConP.Text=ds.Tables["Data"].Rows[0].ItemArray[32].ToString();
			uc.lbMTel.Text=ConnTel(ds.Tables["Data"].Rows[0].ItemArray[33].ToString(),ds.Tables["Data"].Rows[0].ItemArray[34].ToString(),ds.Tables["Data"].Rows[0].ItemArray[35].ToString());    
			uc.lbAPerNo.Text=ds.Tables["Data"].Rows[0].ItemArray[36].ToString();
			uc.lbAC_No.Text=ds.Tables["Data"].Rows[0].ItemArray[37].ToString();
			uc.lbACName.Text=ds.Tables["Data"].Rows[0].ItemArray[38].ToString();
			uc.lbAAddr.Text=ds.Tables["Data"].Rows[0].ItemArray[39].ToString();
			uc.lbAEmConP.Text=ds.Tables["Data"].Rows[0].ItemArray[40].ToString();
			uc.lbATel.Text=ConnTel(ds.Tables["Data"].Rows[0].ItemArray[41].ToString(),ds.Tables["Data"].Rows[0].ItemArray[42].ToString(),ds.Tables["Data"].Rows[0].ItemArray[43].ToString());    
			uc.lbStartC_No.Text=ds.Tables["Data"].Rows[0].ItemArray[45].ToString();
			uc.lbStartPCName.Text=ds.Tables["Data"].Rows[0].ItemArray[46].ToString();
			// A blank start address falls back to the owner address, and a blank end address falls
			// back to the address at column 39.
			if (ds.Tables["Data"].Rows[0].ItemArray[70].ToString()!="")
				uc.lbStartPAddr.Text=ds.Tables["Data"].Rows[0].ItemArray[70].ToString();
			else
				uc.lbStartPAddr.Text=uc.lbOAddr.Text;
			uc.lbEndC_No.Text=ds.Tables["Data"].Rows[0].ItemArray[56].ToString();
			uc.lbEndPCName.Text=ds.Tables["Data"].Rows[0].ItemArray[57].ToString();
			if (ds.Tables["Data"].Rows[0].ItemArray[71].ToString()!="")
				uc.lbEndPAddr.Text=ds.Tables["Data"].Rows[0].ItemArray[71].ToString();
			else
				uc.lbEndPAddr.Text=uc.lbAAddr.Text;
			// The first movement row supplies date and time, both unpadded: "2021-07-04 08:05:00"
			// gives "110年7月4日" and "8時5分".
			uc.lbMDate.Text=(System.DateTime.Parse(ds.Tables["Data2"].Rows[0].ItemArray[0].ToString()).Year - 1911).ToString() + "年" + System.DateTime.Parse(ds.Tables["Data2"].Rows[0].ItemArray[0].ToString()).Month.ToString() + "月" + System.DateTime.Parse(ds.Tables["Data2"].Rows[0].ItemArray[0].ToString()).Day.ToString() + "日";
			uc.lbMTime.Text=System.DateTime.Parse(ds.Tables["Data2"].Rows[0].ItemArray[0].ToString()).Hour.ToString() + "時" + System.DateTime.Parse(ds.Tables["Data2"].Rows[0].ItemArray[0].ToString()).Minute.ToString() + "分";
			// Weight and unit are joined with no space, so "12.5" and "kg" give "12.5kg".
			uc.lbMoveW.Text=ds.Tables["Data2"].Rows[0].ItemArray[1].ToString()+ds.Tables["Data2"].Rows[0].ItemArray[2].ToString();
			uc.lbMProfessedName.Text=ds.Tables["Data2"].Rows[0].ItemArray[4].ToString(); 
			uc.lbMCarNo.Text=ds.Tables["Data2"].Rows[0].ItemArray[5].ToString();
			uc.lbKeyinName.Text=ds.Tables["Data"].Rows[0].ItemArray[67].ToString();
			chkDateByBlank();
		}


		/// <summary>
		/// Reads the government abbreviation, the handle time and the number shown for a granted
		/// record. The government comes from matching ListNo1 to GOVT.GOVNO. The number is the
		/// three ListIENo parts when Mtime is 'v', otherwise the five ListNo parts.
		/// </summary>
		private void BindGrantData()
		{   
			string strSql="";
			strSql+=" select b.Govabr+'政府' Gov,Convert(varchar(19),a.HandleDate,120) HandleDate,case when mtime='v' then a.ListIENo1+a.ListIENo2+a.ListIENo3 else a.ListNo1+a.ListNo2+a.ListNo3+a.ListNo4+a.ListNo5 end ListNo from List6App_1 a";
			strSql+=" left join GOVT b on a.ListNo1=b.GOVNO";
			strSql+=" left join list6app_2 c  on a.listno1+a.listno2+a.listno3+a.listno4+a.listno5=c.onumber ";
			strSql+=" where a.ListNo1+a.ListNo2+a.ListNo3+a.ListNo4+a.ListNo5=@ListNo";
			System.Data.SqlClient.SqlDataAdapter da=new System.Data.SqlClient.SqlDataAdapter(strSql,ToxicConn);
			da.SelectCommand.Parameters.Add(new System.Data.SqlClient.SqlParameter("@ListNo",Request.QueryString["ListNo"].ToString()));
			System.Data.DataSet ds=new DataSet();
			da.Fill(ds,"GrantData");
			// With no matching row the grant labels keep whatever text they already had.
			if(ds.Tables["GrantData"].Rows.Count==0)
				return;
			uc.lbGoV.Text=ds.Tables["GrantData"].Rows[0].ItemArray[0].ToString();
			// The grant date is written only when HandleDate is non-empty, and it includes the
			// time of day: "2021-07-04 13:45:00" gives "110年7月4日 13:45:00".
			if(ds.Tables["GrantData"].Rows[0].ItemArray[1].ToString()!="")
				uc.lbGrantDate.Text=(System.DateTime.Parse(ds.Tables["GrantData"].Rows[0].ItemArray[1].ToString()).Year - 1911).ToString() + "年" + System.DateTime.Parse(ds.Tables["GrantData"].Rows[0].ItemArray[1].ToString()).Month.ToString() + "月" + System.DateTime.Parse(ds.Tables["GrantData"].Rows[0].ItemArray[1].ToString()).Day.ToString()  + "日 " + System.DateTime.Parse(ds.Tables["GrantData"].Rows[0].ItemArray[1].ToString()).TimeOfDay.ToString()  ;
			uc.lbGrantNo.Text=ds.Tables["GrantData"].Rows[0].ItemArray[2].ToString();
		}

		private void chkDateByBlank(){
		}



		/// <summary>
		/// Skips any empty part, so ("02", "12345678", "123") gives "(02)12345678#123" and ("",
		/// "12345678", "") gives "12345678".
		/// </summary>
		private string ConnTel(string AreaNo , string TelNo ,string TelExit)
		{   
			string strConnTel="";
			if(AreaNo!="")
				strConnTel+="(" + AreaNo + ")";
			if(TelNo!="")
				strConnTel+=TelNo;
			if(TelExit!="")
				strConnTel+="#" +TelExit;
			return strConnTel;
		}

		/// <summary>
		/// Joins the non-empty parts in a fixed order: city, town, village, road, then
		/// neighbourhood, lane, number, floor and room, each with its suffix. Village comes before
		/// Road even though the parameters list Road first.
		/// </summary>
		private string Addr(string City ,string Town ,string Road ,string Village ,string Neighbor ,string Lane ,string No ,string Floor ,string Room)
		{   
			string strAddr="";
			if(City!="")
				strAddr+=City;
			if(Town!="")
				strAddr+=Town;
			if(Village!="")
				strAddr+=Village;
			if(Road!="")
				strAddr+=Road;
			if(Neighbor!="")
				strAddr+=Neighbor + "鄰";
			if(Lane!="")
				strAddr+=Lane +"巷";
			if(No!="")
				strAddr+=No + "號";
			if(Floor!="")
				strAddr+=Floor + "樓";
			if(Room!="")
				strAddr+=Room + "室";
			return strAddr;
		}	

		/// <summary>
		/// Builds "goods(含name，amount unit)" from the shared ds, so it needs the "Data" table
		/// filled. The first chemical is always included. The second and third are added after "、"
		/// only when their concentration text is neither "0.000" nor "0". Example: goods A, one
		/// chemical X at 30.000 with unit % gives "A(含X，30.000%)".
		/// </summary>
		private string ChemicalCont()
		{   
			string strChemicalCont="";
			strChemicalCont+=ds.Tables["Data"].Rows[0].ItemArray[4].ToString() + "(含";
			strChemicalCont+=Toxic(ds.Tables["Data"].Rows[0].ItemArray[6].ToString().Trim())  + "，" ;
			strChemicalCont+=ds.Tables["Data"].Rows[0].ItemArray[7].ToString() + ds.Tables["Data"].Rows[0].ItemArray[5].ToString();

			if(ds.Tables["Data"].Rows[0].ItemArray[9].ToString()!="0.000" && ds.Tables["Data"].Rows[0].ItemArray[9].ToString()!="0"){
				strChemicalCont+="、";
				strChemicalCont+=Toxic(ds.Tables["Data"].Rows[0].ItemArray[8].ToString().Trim()) + "，";
				strChemicalCont+=ds.Tables["Data"].Rows[0].ItemArray[9].ToString() + ds.Tables["Data"].Rows[0].ItemArray[5].ToString() ;
			}
			if(ds.Tables["Data"].Rows[0].ItemArray[11].ToString()!="0.000" && ds.Tables["Data"].Rows[0].ItemArray[11].ToString()!="0"){
				strChemicalCont+="、";
				strChemicalCont+=Toxic(ds.Tables["Data"].Rows[0].ItemArray[10].ToString().Trim()) + "，";
				strChemicalCont+=ds.Tables["Data"].Rows[0].ItemArray[11].ToString() + ds.Tables["Data"].Rows[0].ItemArray[5].ToString(); 
			}
			strChemicalCont+=")";
			return strChemicalCont;
		}

		/// <summary>
		/// Looks up the chemical name for a number in C_TOXIC and returns the first match. An
		/// unknown number leaves the table empty, and Rows[0] throws.
		/// </summary>
		private string Toxic(string strToxicNo)
		{   
			string StrLookToxic=""; 
			StrLookToxic+=" select CNAME as 'Tox' from C_TOXIC " ;
			StrLookToxic+=" where TOXIC_NO=@ToxicNo";
			System.Data.SqlClient.SqlDataAdapter da=new System.Data.SqlClient.SqlDataAdapter(StrLookToxic,ToxicConn);
			da.SelectCommand.Parameters.Add(new System.Data.SqlClient.SqlParameter("@ToxicNo",strToxicNo));
			System.Data.DataSet ds=new DataSet();
			da.Fill(ds,"Tox");
			string strToxic=ds.Tables["Tox"].Rows[0].ItemArray[0].ToString();
			return strToxic;
		}

		#endregion
	}
}
