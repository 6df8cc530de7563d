/*
 * Renders a read-only print view of a transport declaration, chosen by the ListNo, LNo and Type
 * query-string values, into one of two user controls. Page_Load checks the login session, copies
 * ListNo into Session["LookLNo"] and then picks one of two paths. The first fills the PrintVList
 * control on Panel1 through ListDataBind, sometimes followed by BindGrantData. The second binds
 * the PrintVSList repeater on Panel2 through ListDataBindVS. All queries share the ToxicConn
 * connection, and both binding paths fill the page-level DataSet. ConnTel, Addr and Toxic format
 * phone numbers and addresses and look up chemical names for the labels.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using System.Configuration;

namespace ToxicWeb.ToxicUC3.ToxicUC35
{
	/// <summary>
	/// Code-behind page; it does no postback handling, and all work happens during Load.
	/// </summary>
	public class LookVData : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Panel Panel1;
		protected System.Web.UI.WebControls.Button btnPrint;
		protected System.Web.UI.WebControls.Panel Panel2;

		/// <summary>
		/// A new connection is built for each page instance from the "Toxic" appSettings entry.
		/// SqlDataAdapter.Fill opens it and closes it again around each query when it starts
		/// closed.
		/// </summary>
		protected SqlConnection ToxicConn=new SqlConnection(ConfigurationSettings.AppSettings["Toxic"]);
		/// <summary>
		/// This field-initialized instance is replaced in ListDataBind by the control found as
		/// "PrintVList1". Only writes made after that call reach the control on the page.
		/// </summary>
		public PrintVList uc=new PrintVList();
		/// <summary>
		/// Likewise replaced in ListDataBindVS by the page's "PrintVSList1" control.
		/// </summary>
		public PrintVSList uc1 = new PrintVSList();
		/// <summary>
		/// Shared by ListDataBind and ListDataBindVS, which fill the tables "Data" and "Data2".
		/// BindGrantData declares its own local DataSet instead.
		/// </summary>
		DataSet ds=new DataSet();

		private void Page_Load(object sender, System.EventArgs e)
		{
			// Set before the login check, so it is recorded even when the user is sent to the
			// login page.
			Session["PageAction"]	="ToxicUC3/ToxicUC35/DeliveQuery.aspx" ;
			// Both CNO and CName must be in session. Response.Redirect(string) ends the response,
			// so nothing below runs for a user who is not logged in.
			if( Session["CNO"] == null || Session["CName"] == null) {
				RegisterStartupScript("Startup","<script>alert('您尚未登入!\n')</script>");
				Response.Redirect("../../Login.aspx");
			} 
			
			// LookLNo only changes when ListNo is non-empty, so an earlier value can remain in
			// session. ListDataBindVS and BindGrantData read it from there.
			if(Request.QueryString["ListNo"]!=null && Request.QueryString["ListNo"]!="")
				Session["LookLNo"]=Request.QueryString["ListNo"].ToString();
			
			// LNo must be present in the query string, because calling ToString on a missing value
			// throws. Its value selects the branch below.
			string strpk=Request.QueryString["LNo"].ToString();
			string strtype="";
			if(Request.QueryString["Type"]!=null && Request.QueryString["Type"]!="")
				strtype=Request.QueryString["Type"].ToString();
			// Written straight to the response, so this hidden field comes out ahead of the
			// rendered page markup.
			Response.Write("<Input type=hidden name=strPKind value=\""+HttpUtility.HtmlEncode(strpk.Trim())+"\">");

			// Type other than "V" (including absent): LNo "L" or "X" shows the list with its four
			// images hidden, and any other LNo also loads grant data. Type "V": LNo "L" shows the
			// list, and anything else, e.g. "S", switches to Panel2 and the repeater view.
			if(strtype!="V")
			{
				if(strpk=="L" || strpk=="X")
				{
					Panel1.Visible=true;
					Panel2.Visible=false;
					ListDataBind();
					// Runs after ListDataBind, so uc here is already the page's PrintVList1
					// control.
					uc.Visible =true;
					uc.Image1.Visible =false;
					uc.Image2.Visible =false;
					uc.Image3.Visible =false;
					uc.Image4.Visible =false;

				}
				else
				{
					Panel1.Visible=true;
					Panel2.Visible=false;
					ListDataBind();
					// Must follow ListDataBind, because BindGrantData writes to uc and relies on
					// uc having been reassigned there.
					BindGrantData();
				}
			}
			else
			{
				if(strpk=="L")
				{
					
					uc.Visible =true;
					Panel1.Visible=true;
					Panel2.Visible=false;
					ListDataBind();
					uc.Image1.Visible =false;
					uc.Image2.Visible =false;
					uc.Image3.Visible =false;
					uc.Image4.Visible =false;
				}
				else
				{
					Panel1.Visible=false;
					Panel2.Visible=true;
					ListDataBindVS();
				}
			}
			
		}
		/// <summary>
		/// InitializeComponent attaches Page_Load to Load before base.OnInit runs.
		/// </summary>
		protected override void OnInit(EventArgs e)
		{
			// CODEGEN: 此為 ASP.NET Web Form 設計工具所必須的呼叫。
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// 此為設計工具支援所需的方法 - 請勿使用程式碼編輯器修改
		/// 這個方法的內容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
		}
		/// <summary>
		/// Runs two queries. The first reads one header row from List6App_1 whose IE number or
		/// five-part list number equals ListNo (Mtime 'V'). The second reads movement rows from
		/// List6App_2. Labels on uc are then filled by column position, so the order of columns in
		/// the header SELECT must not change.
		/// </summary>
		private void ListDataBind()
		{
			// Looks up the control by its ID on this page. Every label write below goes to this
			// instance.
			uc=(PrintVList)this.FindControl("PrintVList1");

			string strSql="";
			string strSql2="";

			// AppType comes from the sixth character of ListIENo1: '1' gives the export text, '2'
			// the import text, anything else the general text. GA* values fall back to the
			// matching GO* values when null or empty. Ordinals used later: 67 ApplyName, 68
			// AppDate, 70 CCC_Code, 71 StartPtAddr.
			strSql=" Select 	SelfDesNo, "+
				" 	case when Mtime='V' and substring(ListIENo1,6,1)='1' then '輸出申報' "+
				" 		when Mtime='V' and substring(ListIENo1,6,1)='2' then '輸入申報' "+
				" 		else '一般申報' "+
				" 	end  as AppType,"+
				" 	WayType, GSPer_No, GoodsName, ConUnit, Toxic_No_1, ToxicCon_1, Toxic_No_2, "+
				" 	ToxicCon_2, Toxic_No_3, ToxicCon_3, GOPer_No, GOC_No,  GOName, GOAddr, GOCIP,  GOEc, GOETel_Area, "+
				" 	GOETel_No, GOETel_Exit, GOEmail, GMName, GMAddr_City, GMAddr_Town, GMAddr_Road, GMAddr_Village, "+
				" 	GMAddr_Neighbor, GMAddr_Lane, GMAddr_No, GMAddr_Floor, GMAddr_Room, GMEc, GMETel_Area, GMETel_No, "+
				" 	GMETel_Exit, case when isnull(GAPer_No,'')='' then GOPer_no  else GAPer_No end GAPer_No, case when isnull(GAC_No,'')='' then GOC_No else GAC_No end GAC_No, case when isnull(GAName,'')='' then GOName else GAName end GAName,"+
				" case when isnull(GAAddr,'')='' then GOAddr else GAAddr end  GAAddr    , GACnP, GACTel_Area, GACTel_No, GACTel_Exit, GAEmail, "+
				" 	StartPtC_No, StartPtName, StartPtAddr_City, StartPtAddr_Town, StartPtAddr_Road, StartPtAddr_Village, "+
				" 	StartPtAddr_Neighbor, StartPtAddr_Lane, StartPtAddr_No, StartPtAddr_Floor, StartPtAddr_Room, EndPtC_No, "+
				" 	EndPtName, EndPtAddr_City, EndPtAddr_Town, EndPtAddr_Road, EndPtAddr_Village, EndPtAddr_Neighbor, "+
				" 	EndPtAddr_Lane, EndPtAddr_No, EndPtAddr_Floor, EndPtAddr_Room, "+
				" 	ApplyName,Convert(varchar(10),AppDate,111) AppDate,@ListNo OldListNo, "+
  				" 	CCC_Code, "+
  				" 	StartPtAddr,EndPtAddr"+
				" from List6App_1 where "+
				" ( ListIENo1+ListIENo2+ListIENo3= @Lno or "+
				"   listno1+listno2+listno3+listno4+listno5 = @Lno"+
				" ) and Mtime='V'";
			
			// Compares the raw query value, so a missing Type takes this branch. Rows are ordered
			// by mdate descending, so row 0 is the latest movement.
			if(Request.QueryString["Type"]!="V")
			{ 
				// The first column is validdate. The second is a scalar subquery that totals
				// weights in kilograms. Tons are multiplied by 1000, grams divided by 1000, and
				// other units kept as is. For example, 2 tons plus 30 in another unit gives 2030.
				// str(...,20,1) turns that into a right-aligned 20-character text with one
				// decimal, space-padded on the left. Rows whose ModItem contains either excluded
				// phrase are skipped. The union adds rows of List6App_2 linked through onumber =
				// autonumber.
				strSql2=strSql2+
					" select Convert(varchar(20),validdate,120) MoveDate,"+
					"str((  "+
					"select sum(MoveWt) MoveWt  from("+

					" select case when b.wtunit='公噸' then b.movewt*1000 " +
					" when b.wtunit='公克' then b.movewt/1000 "+
					" else  b.movewt end MoveWt,b.WtUnit,b.ModItem,b.MovePName,b.MoveCarNo,convert(varchar(20),b.movedate) MDate "+
					" from List6App_1 A   left join List6App_2 B   " +
					" on (a.listno1+a.listno2+a.listno3+a.listno4+a.listno5)=(b.ListNo1+b.ListNo2+b.ListNo3+b.ListNo4+b.ListNo5)   where " +
					"((b.ListNo1+b.ListNo2+b.ListNo3+b.ListNo4+b.ListNo5) in(@ListNo) or (ListIENo1+ListIENo2+ListIENo3) "+
					"in (@ListNo)) and b.moditem not like '%取消運送%' "+
					"and b.moditem not like '%副聯變更%' "+
					" union all  select case when c.wtunit='公噸' then c.movewt*1000 when c.wtunit='公克' then c.movewt/1000 "+
					"else  c.movewt end MoveWt,c.WtUnit,c.ModItem,c.MovePName,"+
					"c.MoveCarNo,convert(varchar(20),c.movedate) MDate from List6App_1 A   left join List6App_2 B"+
					"   on (a.listno1+a.listno2+a.listno3+a.listno4+a.listno5)=(b.ListNo1+b.ListNo2+b.ListNo3+b.ListNo4+b.ListNo5)"+
					"   left join list6app_2 c on convert(varchar(50),c.onumber)=convert(varchar(50),b.autonumber)"+
					"   where ((b.ListNo1+b.ListNo2+b.ListNo3+b.ListNo4+b.ListNo5) in(@ListNo)"+
					" or (ListIENo1+ListIENo2+ListIENo3) "+
					"in (@ListNo))  and c.moditem not like '%取消運送%' "+
					"and c.moditem not like '%副聯變更%'"+
					" )"+
					" a  "+
					")"+
					",20,1),'公斤'"+
					" WtUnit,"+					
					" ModItem, MovePName, MoveCarNo,Convert(varchar(20),movedate,120) MDate from List6App_2 "+
					" A left join List6App_1 B "+
					" on (a.listno1+a.listno2+a.listno3+a.listno4+a.listno5)=(b.ListNo1+b.ListNo2+b.ListNo3+b.ListNo4+b.ListNo5) "+
					" where (a.ListNo1+a.ListNo2+a.ListNo3+a.ListNo4+a.ListNo5) in(@ListNo) or (ListIENo1+ListIENo2+ListIENo3) "+
					"in (@ListNo) order by mdate desc " ;
			}
			else
			{
				// Returns a single row picked by TOP 1 with no ORDER BY. In the WHERE clause AND
				// binds tighter than OR, so mtime='V' only restricts the IE-number comparison.
				strSql2=strSql2+
					" select top 1 Convert(varchar(20),validdate,120) MoveDate,MoveWt,WtUnit,ModItem, MovePName, MoveCarNo,Convert(varchar(20),movedate,120) MDate from List6App_2 "+
					" A left join List6App_1 B "+
					" on a.ListNo1+a.ListNo2+a.ListNo3+a.ListNo4+a.ListNo5=b.ListNo1+b.ListNo2+b.ListNo3+b.ListNo4+b.ListNo5 "+
					" where b.ListNo1+b.ListNo2+b.ListNo3+b.ListNo4+b.ListNo5=@ListNo "+
					" or ListIENo1+ListIENo2+ListIENo3=@ListNo and mtime='V'" ;

			}
			SqlDataAdapter sda=new SqlDataAdapter(strSql,ToxicConn);
			// @Lno is typed varchar(30) and trimmed, while @ListNo is passed untrimmed. ListNo
			// must be present, or ToString throws.
			sda.SelectCommand.Parameters.Add("@Lno",SqlDbType.VarChar,30).Value=Request.QueryString["ListNo"].ToString().Trim();
			sda.SelectCommand.Parameters.AddWithValue("@ListNo",Request.QueryString["ListNo"].ToString());
			SqlDataAdapter sda_2=new SqlDataAdapter(strSql2,ToxicConn);
			sda_2.SelectCommand.Parameters.AddWithValue("@ListNo",Request.QueryString["ListNo"].ToString());
			// Both fills run on the shared ds. The first needs at least one header row, because
			// Rows[0] is read unguarded below.
			sda.Fill(ds,"Data");
			sda_2.Fill(ds,"Data2");
			// A blank row is added when no movement matched. Later Rows[0] reads then see DBNull,
			// whose ToString is "", which leads to the placeholder branches.
			if(ds.Tables["Data2"].Rows.Count==0)
				ds.Tables["Data2"].Rows.Add(ds.Tables["Data2"].NewRow());

			// Only the export AppType gets the export caption. Both the import and general
			// declarations get the import caption.
			if (ds.Tables["Data"].Rows[0].ItemArray[1].ToString()=="輸出申報")
				uc.Label28.Text="輸 出";
			else
				uc.Label28.Text="輸 入";
				
			uc.lbCSetNo.Text=ds.Tables["Data"].Rows[0].ItemArray[0].ToString();
			uc.lbAppType.Text=ds.Tables["Data"].Rows[0].ItemArray[1].ToString();
			uc.lbCommu.Text=ds.Tables["Data"].Rows[0].ItemArray[2].ToString();
			// AppDate arrives as yyyy/mm/dd (style 111). The year is converted to the ROC calendar
			// by subtracting 1911, e.g. 2020/05/07 becomes 109年5月7日, with month and day left
			// unpadded.
			uc.lbAppDate.Text=(DateTime.Parse(ds.Tables["Data"].Rows[0].ItemArray[68].ToString()).Year-1911).ToString()
				+"年"+DateTime.Parse(ds.Tables["Data"].Rows[0].ItemArray[68].ToString()).Month.ToString()
				+"月"+DateTime.Parse(ds.Tables["Data"].Rows[0].ItemArray[68].ToString()).Day.ToString()+"日";
			uc.lbWdPerno.Text=ds.Tables["Data"].Rows[0].ItemArray[3].ToString();
			uc.lbTsCont.Text=ds.Tables["Data"].Rows[0].ItemArray[4].ToString();
			uc.lbToxic_No.Text=ds.Tables["Data"].Rows[0].ItemArray[6].ToString();
			// The first chemical is always looked up. Its name is followed by concentration (7)
			// and unit (5).
			uc.lbToxic1.Text=Toxic(ds.Tables["Data"].Rows[0].ItemArray[6].ToString().Trim())+"，"+ds.Tables["Data"].Rows[0].ItemArray[7].ToString()+ds.Tables["Data"].Rows[0].ItemArray[5].ToString();
			// The second and third chemicals are shown only when their concentration text is not
			// "0". A null concentration gives "", which is not "0", so the lookup still runs.
			if (ds.Tables["Data"].Rows[0].ItemArray[9].ToString()!="0")
				uc.lbToxic2.Text=Toxic(ds.Tables["Data"].Rows[0].ItemArray[8].ToString().Trim())+"，"+ds.Tables["Data"].Rows[0].ItemArray[9].ToString()+ds.Tables["Data"].Rows[0].ItemArray[5].ToString();
			else
				uc.lbTsCont2.Visible=false;
			if (ds.Tables["Data"].Rows[0].ItemArray[11].ToString()!="0")
				uc.lbToxic3.Text=Toxic(ds.Tables["Data"].Rows[0].ItemArray[10].ToString().Trim())+"，"+ds.Tables["Data"].Rows[0].ItemArray[11].ToString()+ds.Tables["Data"].Rows[0].ItemArray[5].ToString();
			else
				uc.lbTsCont3.Visible=false;
			uc.lbCCCCodeNo.Text=ds.Tables["Data"].Rows[0].ItemArray[70].ToString();

			uc.lbOPerNo.Text=ds.Tables["Data"].Rows[0].ItemArray[12].ToString();
			uc.lbOC_No.Text=ds.Tables["Data"].Rows[0].ItemArray[13].ToString();
			uc.lbOCName.Text=ds.Tables["Data"].Rows[0].ItemArray[14].ToString();
			uc.lbOAddr.Text=ds.Tables["Data"].Rows[0].ItemArray[15].ToString();
			uc.lbOCIP.Text=ds.Tables["Data"].Rows[0].ItemArray[16].ToString();
			uc.lbOEmConP.Text=ds.Tables["Data"].Rows[0].ItemArray[17].ToString();
			// The area code, number and extension in columns 18–20 are joined into one display
			// string.
			uc.lbOTel.Text=ConnTel(ds.Tables["Data"].Rows[0].ItemArray[18].ToString(),ds.Tables["Data"].Rows[0].ItemArray[19].ToString(),ds.Tables["Data"].Rows[0].ItemArray[20].ToString());
			
			uc.lbMCName.Text=ds.Tables["Data"].Rows[0].ItemArray[22].ToString();
			// When the manufacturer name matches the origin name as displayed, the origin address
			// is reused. Otherwise the address is built from the split GMAddr parts in columns
			// 23–31.
			if (uc.lbMCName.Text ==uc.lbOCName.Text)
				uc.lbMAddr.Text=uc.lbOAddr.Text; 
			else
				uc.lbMAddr.Text=Addr(ds.Tables["Data"].Rows[0].ItemArray[23].ToString(),ds.Tables["Data"].Rows[0].ItemArray[24].ToString(),ds.Tables["Data"].Rows[0].ItemArray[25].ToString(),
				ds.Tables["Data"].Rows[0].ItemArray[26].ToString(),ds.Tables["Data"].Rows[0].ItemArray[27].ToString(),ds.Tables["Data"].Rows[0].ItemArray[28].ToString(),ds.Tables["Data"].Rows[0].ItemArray[29].ToString(),
				ds.Tables["Data"].Rows[0].ItemArray[30].ToString(),ds.Tables["Data"].Rows[0].ItemArray[31].ToString());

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
			// Column 71 is the combined StartPtAddr. When it is empty, the origin address is shown
			// instead.
			if (ds.Tables["Data"].Rows[0].ItemArray[71].ToString()!="")
				uc.lbStartPAddr.Text=ds.Tables["Data"].Rows[0].ItemArray[71].ToString(); 
			else
				uc.lbStartPAddr.Text=uc.lbOAddr.Text;

			uc.lbEndC_No.Text=ds.Tables["Data"].Rows[0].ItemArray[56].ToString();
			uc.lbEndPCName.Text=ds.Tables["Data"].Rows[0].ItemArray[57].ToString();
			// Read by column name, unlike the positional reads around it.
			uc.lbEndPAddr.Text=ds.Tables["Data"].Rows[0]["EndPtAddr"].ToString();

			// Column 0 of Data2 is validdate. It is empty only for the blank placeholder row or a
			// null value, and then a dashed placeholder is shown.
			if(ds.Tables["Data2"].Rows[0].ItemArray[0].ToString()!="")
				uc.lbMDate.Text=(DateTime.Parse(ds.Tables["Data2"].Rows[0].ItemArray[0].ToString()).Year-1911).ToString()
					+"年"+DateTime.Parse(ds.Tables["Data2"].Rows[0].ItemArray[0].ToString()).Month.ToString()
					+"月"+DateTime.Parse(ds.Tables["Data2"].Rows[0].ItemArray[0].ToString()).Day.ToString()+"日";
			else
				uc.lbMDate.Text="　　"+"-----------------------------";

			// Column 6 is the movement date. When it is empty, the label keeps whatever text the
			// control already had.
			if(ds.Tables["Data2"].Rows[0].ItemArray[6].ToString()!="")
				uc.MDate.Text=(DateTime.Parse(ds.Tables["Data2"].Rows[0].ItemArray[6].ToString()).Year-1911).ToString()
					+"年"+DateTime.Parse(ds.Tables["Data2"].Rows[0].ItemArray[6].ToString()).Month.ToString()
					+"月"+DateTime.Parse(ds.Tables["Data2"].Rows[0].ItemArray[6].ToString()).Day.ToString()+"日";

			// Takes the second character of the four-character AppType. The import text gives 入,
			// which maps to "進"/"入". Export gives 出 and general gives 般, and either is copied into
			// oi with oiw set to "出".
			if (ds.Tables["Data"].Rows[0].ItemArray[1].ToString().Substring(1,1)=="入")
			{
				uc.oi.Text="進";
				uc.oiw.Text ="入";
			}
			else
			{	uc.oi.Text=ds.Tables["Data"].Rows[0].ItemArray[1].ToString().Substring(1,1);
				uc.oiw.Text ="出";
			}
			
			
			// float.Parse accepts the leading spaces left by str(). For example, "   2030.0"
			// parses to 2030 and is shown with its unit as 2030公斤. Empty weight shows "0" plus the
			// unit.
			if (ds.Tables["Data2"].Rows[0].ItemArray[1].ToString().Trim()!="")
				uc.lbMoveW.Text=float.Parse(ds.Tables["Data2"].Rows[0].ItemArray[1].ToString())+ds.Tables["Data2"].Rows[0].ItemArray[2].ToString();
			else
				uc.lbMoveW.Text="0"+ds.Tables["Data2"].Rows[0].ItemArray[2].ToString();

			uc.lbKeyinName.Text=ds.Tables["Data"].Rows[0].ItemArray[67].ToString();
		}
		/// <summary>
		/// Runs one query that formats every display field in SQL. It returns one row per matching
		/// List6App_2 record, or a single row with nulls when none match, and binds the table to
		/// the repeater.
		/// </summary>
		private void ListDataBindVS()
		{
			// Replaces uc1 with the page's PrintVSList1 control before binding.
			uc1=(PrintVSList)this.FindControl("PrintVSList1");

			string strSql="";
			string strSql2="";
			strSql="";



			// Rows are matched on Session["LookLNo"], while @ListNo is only echoed back as
			// OldListNo. MType depends on the third character of MoveType, and MAddr uses the
			// origin address when MoveType starts with 'ID'. ROC years are padded to three digits:
			// 2020 → 109, and 2009 → '0098' → '098'. MTime takes the hour and minute out of
			// style-120 text.
			strSql=strSql+
					" Select SelfDesNo as [CSetNo], "+
					" case when Mtime='V' and substring(ListIENo1,6,1)='1' then '輸出申報' "+
					" when Mtime='V' and substring(ListIENo1,6,1)='2' then '輸入申報' "+
					" else '一般申報' "+
					" end    as [AppType],"+
					"WayType as [Commu], "+
					" GSPer_No as [WdPerno],"+
					" GoodsName+'(含'+T1.Cname +ToxicCon_1 +ConUnit+case when ToxicCon_2<>'0' then T2.Cname+ToxicCon_2 +ConUnit else '' end"+
					" +case when ToxicCon_3<>'0' then T3.Cname+ToxicCon_3 +ConUnit else '' end"+
					"+')'  "+ 
					" as [TsCont],  ConUnit, Toxic_No_1, ToxicCon_1, Toxic_No_2, ToxicCon_2, Toxic_No_3, "+
					"ToxicCon_3,  GOPer_No as [OPerNo], GOC_No as [OC_No],  GOName as [OCName], GOAddr"+
					" as [OAddr], GOCIP as [OCIP],  GOEc as [OEmConP], "+
					"case when isnull(GOETel_Area,'')<>'' then '('+GOETel_Area+')' else '' end"+
					" + case when isnull(GOETel_No,'')<>'' then GOETel_No else '' end"+
					"+ case when isnull(GOETel_Exit,'')<>'' then '#'+GOETel_Exit else '' end as [OTel] , "+
					"GOETel_Area, "+
					" GOETel_No, GOETel_Exit, GOEmail as [OEmail],  GMName as [MCName], "+
					"case substring(MoveType,3,1) when '有' then '(有設置專業技術管理人員)'"+
					" when '無' then '(無設置專業技術管理人員)' else '' end as [MType], "+
					" case substring(MoveType,1,2) when  'ID' then GOAddr else "+
					" isnull(GMAddr_City,'')+"+
					"isnull(GMAddr_Town,'')+isnull(GMAddr_Road,'')+isnull(GMAddr_Village,'')+"+
					"case when isnull(GMAddr_Neighbor,'')<>'' then GMAddr_Neighbor+'鄰' else '' end+"+
					"case when isnull(GMAddr_Lane,'')<>'' then GMAddr_Lane+'巷' else '' end+  "+
					"case when isnull(GMAddr_No,'')<>'' then GMAddr_No+'號' else '' end+"+
					"case when isnull(GMAddr_Floor,'')<>'' then GMAddr_Floor+'樓' else '' end+"+
					"case when isnull(GMAddr_Room,'')<>'' then GMAddr_Room+'室' else '' end "+
					"end as [MAddr], GMEc as [MEmConP], "+
					" case when isnull(GMETel_Area,'')<>'' then '('+GMETel_Area+')' else '' end+"+
					"case when isnull(GMETel_No,'')<>'' then GMETel_No else '' end + "+
					"case when isnull(GMETel_Exit,'')<>'' then '#'+GMETel_Exit else '' end  as [MTel], "+
					" case when isnull(GAPer_No,'')='' then GOPer_no  "+
					"else GAPer_No end as [APerNo], "+
					"case when isnull(GAC_No,'')='' then GOC_No else GAC_No end as [AC_No], "+
					"case when isnull(GAName,'')='' then GOName else GAName end as [ACName],"+			
					"case when isnull(GAAddr,'')='' then GOAddr else GAAddr end as [AAddr],"+
					"GACnP as [AEmConP],"+
					"case when isnull(GACTel_Area,'')<>'' then '('+GACTel_Area+')' else '' end+"+
					"case when isnull(GACTel_No,'')<>'' then GACTel_No else '' end + "+
					"case when isnull(GACTel_Exit,'')<>'' then '#'+GACTel_Exit else '' end "+
					" as [ATel],  GAEmail as [AEmail], "+
					"StartPtC_No as [StartC_No], StartPtName as [StartPCName], StartPtAddr as [StartPAddr], "+
					" EndPtC_No as [EndC_No], EndPtName as [EndPCName], EndPtAddr [EndPAddr] , "+
					" ApplyName as[KeyinName] , "+
					" right('00'+cast(cast(substring(Convert(varchar(10),AppDate,111),1,4) as int)-1911 as varchar(4)),3)+'年'+substring(Convert(varchar(10),AppDate,111),6,2)+'月'+substring(Convert(varchar(10),AppDate,111),9,2)+'日' as [AppDate], @ListNo" +
					
					" as [OldListNo], CCC_Code as [CCC_Code],  "+
				
					" case when MoveDate is not null then right('00'+cast(cast(substring(Convert(varchar(10),MoveDate,111),1,4) as int)-1911 as varchar(4)),3)+'年'+substring(Convert(varchar(10),MoveDate,111),6,2)+'月'+substring(Convert(varchar(10),MoveDate,111),9,2)+'日' else '' end "+
					 "as [MDate],   "+
					" case when MoveDate is not null then substring(Convert(varchar(20),MoveDate,120),12,2)+'時'+substring(Convert(varchar(20),MoveDate,120),15,2)+'分' else '' end "+
					"as [MTime],  "+
					" convert(varchar(20),cast(MoveWt as float))+WtUnit as [MoveW], "+
					"ModItem as [lNote], "+
					" MovePName as [MProfessedName], MoveCarNo as [MCarNo], c.Govabr+'政府' as [GoV], "+
					"right('00'+cast(cast(substring(Convert(varchar(10),HandleDate,111),1,4) as int)-1911 as varchar(4)),3)+"+
					"'年'+substring(Convert(varchar(10),HandleDate,111),6,2)+'月'+substring(Convert(varchar(10),HandleDate,111),9,2)+"+
					"'日'+substring(Convert(varchar(20),HandleDate,120),12,5) as [GrantDate]  "+
					" ,a.ListIENo1+a.ListIENo2+a.ListIENo3 as [ListIENo],  b.ListNo1+b.ListNo2+b.ListNo3+b.ListNo4+b.ListNo5 [GrantNo]  "+
					" from List6App_1 A  left join List6App_2 B on a.ListNo1+a.ListNo2+a.ListNo3+a.ListNo4+a.ListNo5=b.listno1+b.listno2+b.listno3+b.listno4+b.listno5 "+	
					" left join GOVT C on a.ListNo1=c.GOVNO"+
					" left join C_Toxic T1 on a.Toxic_No_1=T1.toxic_no"+
					" left join C_Toxic T2 on a.Toxic_No_2=T2.toxic_no"+
					" left join C_Toxic T3 on a.Toxic_No_3=T3.toxic_no"+
					" where (ListIENo1+ListIENo2+ListIENo3=@LookLNo or a.listno1+a.listno2+a.listno3+a.listno4+a.listno5=@LookLNo )";
			

			SqlDataAdapter da=new SqlDataAdapter(strSql,ToxicConn);
			da.SelectCommand.Parameters.AddWithValue("@ListNo",Request.QueryString["ListNo"].ToString());
			// Session["LookLNo"] must already be set. Page_Load sets it when ListNo is given, and
			// ToString on a missing session value throws.
			da.SelectCommand.Parameters.AddWithValue("@LookLNo",Session["LookLNo"].ToString());
			da.Fill(ds,"Data");

			// The repeater gets the whole "Data" table, one item per row.
			uc1.rpsSLnoList.DataSource=ds.Tables["Data"];
			uc1.rpsSLnoList.DataBind();

		}

		/// <summary>
		/// Fills the government name, handling date and IE number on uc for the declaration in
		/// Session["LookLNo"]. If anything fails, the x query value is tried as a comma-separated
		/// list of numbers. Without x the exception is swallowed and the labels keep their previous
		/// text.
		/// </summary>
		private void BindGrantData()
		{
			string strSql="";
			try
			{
				strSql="";
				// The government name is its abbreviation from GOVT (matched on ListNo1) followed
				// by 政府. HandleDate is returned as style-120 text.
				strSql+=" select b.Govabr+'政府' Gov,Convert(varchar(19),a.HandleDate,120) HandleDate,a.ListIENo1+a.ListIENo2+a.ListIENo3 ListNo from List6App_1 a";
				strSql+=" left join GOVT b on a.ListNo1=b.GOVNO";
				strSql=strSql+" where ListIENo1+ListIENo2+ListIENo3=@LookLNo" +
					" or listno1+listno2+listno3+listno4+listno5=@LookLNo";

				SqlDataAdapter sda=new SqlDataAdapter(strSql,ToxicConn);
				sda.SelectCommand.Parameters.AddWithValue("@LookLNo",Session["LookLNo"].ToString());
				DataSet ds=new DataSet();
				sda.Fill(ds,"GrantData");

				uc.lbGoV.Text=ds.Tables["GrantData"].Rows[0].ItemArray[0].ToString();
				// Style-120 text is parsed, converted to the ROC year, and followed by TimeOfDay.
				// For example, 2021-03-04 13:05:09 becomes 110年3月4日 13:05:09.
				uc.lbGrantDate.Text=(DateTime.Parse(ds.Tables["GrantData"].Rows[0].ItemArray[1].ToString()).Year-1911).ToString()
					+"年"+DateTime.Parse(ds.Tables["GrantData"].Rows[0].ItemArray[1].ToString()).Month.ToString()
					+"月"+DateTime.Parse(ds.Tables["GrantData"].Rows[0].ItemArray[1].ToString()).Day.ToString()
					+"日 "+DateTime.Parse(ds.Tables["GrantData"].Rows[0].ItemArray[1].ToString()).TimeOfDay.ToString();

				uc.lbGrantNo.Text="簽審編號:"+ds.Tables["GrantData"].Rows[0].ItemArray[2].ToString();

			}
			catch(Exception Exp)
			{
				// This fallback runs for any failure in the try block, including an empty result,
				// where Rows[0] throws.
				if(Request.QueryString["x"]!=null && Request.QueryString["x"]!="")
				{
					string strAg=Request.QueryString["x"].ToString();
					// Split always returns at least one element, so the placeholder list is never
					// empty. For example, x="A,B" builds "@x0,@x1,".
					string[] strag=strAg.Split(',');
					string strLNo="";
					for(int i=0;i<strag.Length;i++)
						strLNo+="@x"+i.ToString()+",";

					strSql="";
					strSql+=" select b.Govabr+'政府' Gov,Convert(varchar(19),a.HandleDate,120) HandleDate,a.ListIENo1+a.ListIENo2+a.ListIENo3 ListNo from List6App_1 a";
					strSql+=" left join GOVT b on a.ListNo1=b.GOVNO";
					// Substring drops the trailing comma, giving "in(@x0,@x1)". The same list is
					// matched against both the IE number and the list number.
					strSql=strSql+" where ListIENo1+ListIENo2+ListIENo3 in("+strLNo.Substring(0,strLNo.Length-1)+") or listno1+listno2+listno3+listno4+listno5 in ("+strLNo.Substring(0,strLNo.Length-1)+")";

					SqlDataAdapter sda=new SqlDataAdapter(strSql,ToxicConn);
					// Values are bound in the same order as the generated names, so @xN carries
					// the Nth comma-separated entry.
					for(int i=0;i<strag.Length;i++)
						sda.SelectCommand.Parameters.AddWithValue("@x"+i.ToString(),strag[i]);
					DataSet ds=new DataSet();
					sda.Fill(ds,"GrantData");

					// Only the first matching row is shown, even when several numbers match.
					uc.lbGoV.Text=ds.Tables["GrantData"].Rows[0].ItemArray[0].ToString();
					uc.lbGrantDate.Text=(DateTime.Parse(ds.Tables["GrantData"].Rows[0].ItemArray[1].ToString()).Year-1911).ToString()
						+"年"+DateTime.Parse(ds.Tables["GrantData"].Rows[0].ItemArray[1].ToString()).Month.ToString()
						+"月"+DateTime.Parse(ds.Tables["GrantData"].Rows[0].ItemArray[1].ToString()).Day.ToString()
						+"日 "+DateTime.Parse(ds.Tables["GrantData"].Rows[0].ItemArray[1].ToString()).TimeOfDay.ToString();

					uc.lbGrantNo.Text="簽審編號:"+ds.Tables["GrantData"].Rows[0].ItemArray[2].ToString();
				}
			}
		}
		//電話
		private string ConnTel(string AreaNo,string TelNo,string TelExit)
		{
			// Each empty part is skipped. ("02","1234567","89") gives "(02)1234567#89", and three
			// empty parts give "". Callers pass DataRow ToString results, so null columns arrive
			// as "".
			string ext="";
			if (AreaNo!="")
				ext=ext+"("+AreaNo+")";
			if (TelNo!="")
				ext=ext+TelNo;
			if (TelExit!="")
				ext=ext+"#"+TelExit;
				

			return ext;
		}
		//地址
		private string Addr(string City,string Town,string Road,string Vill,string Nei,string Lane,string No,string Floor,string Room)
		{
			// Appends in the order city, town, village, road, which differs from the parameter
			// order. Neighbor, lane, number, floor and room get their unit characters. For
			// example, City "X", Nei "3", No "5" gives "X3鄰5號".
			string ext="";
			if (City!="")
				ext=ext+City;
			if (Town!="")
				ext=ext+Town;
			if (Vill!="")
				ext=ext+Vill;
			if (Road!="")
				ext=ext+Road;
			if (Nei!="")
				ext=ext+Nei+"鄰";
			if (Lane!="")
				ext=ext+Lane+"巷";
			if (No!="")
				ext=ext+No+"號";
			if (Floor!="")
				ext=ext+Floor+"樓";
			if (Room!="")
				ext=ext+Room+"室";
				
			return ext;
		}
		/// <summary>
		/// Runs a separate query on the shared connection for each call, returning CNAME from
		/// C_TOXIC for the given number.
		/// </summary>
		private string Toxic(string strToxicNo)
		{
			string strSql="";
			strSql=strSql+" select CNAME as 'Tox' from C_TOXIC "+
				" where TOXIC_NO=@ToxicNo";
			
			SqlDataAdapter sda=new SqlDataAdapter(strSql,ToxicConn);
			sda.SelectCommand.Parameters.AddWithValue("@ToxicNo",strToxicNo);
			DataSet ds=new DataSet();
			sda.Fill(ds,"Tox");

			// Only the first row is used. The number must exist, or Rows[0] throws.
			string strToxicName=ds.Tables["Tox"].Rows[0].ItemArray[0].ToString();
			return strToxicName;			
		}
	}
}
