/*
 * Renders a printable transport-manifest view for the list number in the ListNo query string,
 * after a login check on the session. Page_Load calls ListDataBind first. ListDataBind finds the
 * six user controls and fills the shared DataSet field with the header row ("Data") and the
 * movement rows ("Data2"). It then spreads the movements over the first sheet and up to five
 * continuation sheets. BindGrantData, run only for LNo values other than L, X or Q, reads "Data2"
 * and the controls ListDataBind assigned, so it must come after it. Small helpers compose phone
 * numbers, addresses and the chemical-content text.
 */
namespace ToxicWeb.ToxicUC3.ToxicUC35 {
    using System;
    using System.Data;
    using System.Web;
    using System.Web.UI.WebControls;
    using System.Web.UI.HtmlControls;

    public class LookNData : System.Web.UI.Page {
		
		protected System.Web.UI.WebControls.Panel Panel1;
		/// <summary>
		/// Shared by ListDataBind, BindGrantData and ChemicalCont, which read the "Data" and
		/// "Data2" tables it holds.
		/// </summary>
		DataSet ds = new DataSet();
		/// <summary>
		/// Placeholder instances; ListDataBind replaces mt and mtS1 to mtS5 with the controls found
		/// on the page, so they are only usable after it runs.
		/// </summary>
		protected Mtimes mt = new Mtimes();
		protected MtimesS mtS1 = new MtimesS();
		protected MtimesS mtS2 = new MtimesS();
		protected MtimesS mtS3 = new MtimesS();
		protected MtimesS mtS4 = new MtimesS();
		protected MtimesS mtS5 = new MtimesS();
		/// <summary>
		/// SqlDataAdapter.Fill opens and closes this connection itself when it is closed, so no
		/// method here opens it explicitly.
		/// </summary>
		protected System.Data.SqlClient.SqlConnection ToxicConn = new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["Toxic"]);

		private void Page_Load(object sender, System.EventArgs e) {
			// Set before the login check, so it is stored even when the request is redirected.
			Session["PageAction"]="ToxicUC3/ToxicUC35/DeliveQuery.aspx"; 
			
			if(Session["CNO"]==null || Session["CName"]==null) {			
				RegisterStartupScript( "Startup","<script>alert('您尚未登入!\n')</script>"); 
				Response.Redirect("../../Login.aspx"); 
			}
			// LNo is required; when it is absent from the query string, ToString on null throws.
			string PrintFor=Request.QueryString["LNo"].ToString();			
			// Written in Page_Load, so this hidden field is emitted ahead of the page's rendered
			// markup; the value is trimmed and HTML-encoded.
			Response.Write("<Input type=hidden name=strPKind value=\"" + HttpUtility.HtmlEncode(PrintFor.Trim()) + "\">");			
			// L, X and Q skip the grant-unit data and hide the images; any other value binds both
			// and shows them. objVisible must follow ListDataBind, because ListDataBind reassigns
			// the controls it touches.
			if(PrintFor=="L" || PrintFor=="X" || PrintFor=="Q") {							
				ListDataBind();
				objVisible(false);
			}else{					
				ListDataBind();
				BindGrantData();
				objVisible(true);
			}			
		}

		#region Web Form 設計工具產生的程式碼
		/// <summary>
		/// InitializeComponent wires Page_Load to the Load event; without it, nothing on this page
		/// runs.
		/// </summary>
		override protected void OnInit(EventArgs e)
		{
			//
			// 會叫用 CodeGen 的 ASP.NET Web Form 設計工具所必須的
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		///		此為 Designer 支援所需的方法 - 請勿使用程式碼編輯器修改
		///		這個方法的內容。
		/// </summary>
		private void InitializeComponent() {    
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		/// <summary>
		/// Applies one visibility flag to the four images on each of the six sheet controls.
		/// </summary>
		private void objVisible(bool TF){
			mt.Image1.Visible=TF;	mt.Image2.Visible=TF;	mt.Image3.Visible=TF;	mt.Image4.Visible=TF;
			mtS1.Image1.Visible=TF;	mtS1.Image2.Visible=TF;	mtS1.Image3.Visible=TF;	mtS1.Image4.Visible=TF;
			mtS2.Image1.Visible=TF;	mtS2.Image2.Visible=TF;	mtS2.Image3.Visible=TF;	mtS2.Image4.Visible=TF;
			mtS3.Image1.Visible=TF;	mtS3.Image2.Visible=TF;	mtS3.Image3.Visible=TF;	mtS3.Image4.Visible=TF;
			mtS4.Image1.Visible=TF;	mtS4.Image2.Visible=TF;	mtS4.Image3.Visible=TF;	mtS4.Image4.Visible=TF;
			mtS5.Image1.Visible=TF;	mtS5.Image2.Visible=TF;	mtS5.Image3.Visible=TF;	mtS5.Image4.Visible=TF;
		}
		
		/// <summary>
		/// Expects the controls Mtimes1 and MtimesS1 to MtimesS5 on the page; every later step
		/// writes through these references.
		/// </summary>
		private void ListDataBind() {
			mt=(Mtimes) FindControl("Mtimes1");
			mtS1=(MtimesS) FindControl("MtimesS1");
			mtS2=(MtimesS) FindControl("MtimesS2");
			mtS3=(MtimesS) FindControl("MtimesS3");
			mtS4=(MtimesS) FindControl("MtimesS4");
			mtS5=(MtimesS) FindControl("MtimesS5");
			
			//查詢清理轉運聯單(聯單基本資料)
			String sql="";
			// The column order is relied on by index below: 0 to 11 are the manifest and chemical
			// fields, 12 to 19 the generator, 20 to 33 the consignee, 34 to 41 the declarant, 42
			// to 61 the start and end points, 62 ApplyName, 63 AppDate, 64 OldListNo, 65 and 66
			// the free-text start and end addresses.
			sql=sql + " Select SelfDesNo,  '一般申報'  as AppType, WayType, GSPer_No, GoodsName, ConUnit, Toxic_No_1, ToxicCon_1, Toxic_No_2, ToxicCon_2, Toxic_No_3, ToxicCon_3,GOPer_No, GOName, GOAddr, GOEc, GOETel_Area, GOETel_No, GOETel_Exit, GOEmail,";
			sql=sql + " case MoveType when  'ID' then '自行運送' when  'AD' then  '同受貨人' Else GMName End GMName, GMAddr_City, GMAddr_Town, GMAddr_Road, GMAddr_Village, GMAddr_Neighbor, GMAddr_Lane, GMAddr_No, GMAddr_Floor, GMAddr_Room, GMEc, GMETel_Area, GMETel_No, GMETel_Exit,GAPer_No,GAName, GAAddr, GACnP, GACTel_Area, GACTel_No, GACTel_Exit, GAEmail,";
			sql=sql + " StartPtName, StartPtAddr_City, StartPtAddr_Town, StartPtAddr_Road, StartPtAddr_Village, StartPtAddr_Neighbor, StartPtAddr_Lane, StartPtAddr_No, StartPtAddr_Floor, StartPtAddr_Room,";
			// AppDate becomes year minus 1911 plus the zero-padded month and day taken from style
			// 111 (yyyy/mm/dd). For example, 2010/03/05 gives 99年03月05日.
			sql=sql + " EndPtName, EndPtAddr_City, EndPtAddr_Town, EndPtAddr_Road, EndPtAddr_Village, EndPtAddr_Neighbor, EndPtAddr_Lane, EndPtAddr_No, EndPtAddr_Floor, EndPtAddr_Room, ApplyName,Convert(varchar(3),Year(AppDate)-1911)+'年'+substring(Convert(varchar(10),AppDate,111),6,2)+'月'+substring(Convert(varchar(10),AppDate,111),9,2)+'日' AppDate,@ListNo OldListNo,startptaddr,endptaddr";
			// The five ListNo parts are concatenated and compared with the single ListNo
			// parameter.
			sql=sql + " from List6App_1 where ListNo1+ListNo2+ListNo3+ListNo4+ListNo5=@ListNo";

			//查詢清理轉運聯單(聯單異動明細)
			String sql2="";
			// Rows come ordered by MoveDate, which fixes the numbering and page placement below.
			// MoveWt is cast through float before the unit is appended, so a stored 12.500 shows
			// as 12.5 plus the unit.
			sql2=sql2 + " select Convert(varchar(3),Year(MoveDate)-1911)+'年'+substring(Convert(varchar(10),MoveDate,111),6,2)+'月'+substring(Convert(varchar(10),MoveDate,111),9,2)+'日' MoveDate,convert(varchar(20),cast(MoveWt as float))+WtUnit MoveWt,ModItem,MoveCarNo MCarNo,MovePName MProfessedName from List6App_2 where ListNo1+ListNo2+ListNo3+ListNo4+ListNo5=@ListNo order by MoveDate";
			
			System.Data.SqlClient.SqlDataAdapter myCommand		= new System.Data.SqlClient.SqlDataAdapter(sql, ToxicConn);
			System.Data.SqlClient.SqlDataAdapter myCommand2		= new System.Data.SqlClient.SqlDataAdapter(sql2, ToxicConn);
			// Both queries bind the same ListNo from the query string as a parameter, not by
			// string concatenation.
			myCommand.SelectCommand.Parameters.AddWithValue("@ListNo", Request.QueryString["ListNo"].ToString());
			myCommand2.SelectCommand.Parameters.AddWithValue("@ListNo", Request.QueryString["ListNo"].ToString());
			// The table names "Data" and "Data2" are the keys every other method uses to read
			// these results.
			myCommand.Fill(ds,"Data");
			myCommand2.Fill(ds,"Data2");	
			
			// Every access to Rows[0] assumes the ListNo matched at least one row; with none, it
			// throws.
			mt.lbCSetNo.Text=ds.Tables["Data"].Rows[0].ItemArray[0].ToString();
			mt.lbAppType.Text=ds.Tables["Data"].Rows[0].ItemArray[1].ToString();
			mt.lbCommu.Text=ds.Tables["Data"].Rows[0].ItemArray[2].ToString();
			mt.lbAppDate.Text=ds.Tables["Data"].Rows[0].ItemArray[63].ToString();
			mt.Panel5.Visible = true;		
			
			//清理廢容器提供端
			mt.lbWdPerno.Text=ds.Tables["Data"].Rows[0].ItemArray[3].ToString();	
			mt.lbTsCont.Text=ChemicalCont();
					
			//清理廢容器產生端			
			mt.lbOPerNo.Text=ds.Tables["Data"].Rows[0].ItemArray[12].ToString();
			mt.lbOCName.Text=ds.Tables["Data"].Rows[0].ItemArray[13].ToString();
			mt.lbOAddr.Text=(ds.Tables["Data"].Rows[0].ItemArray[14].ToString());
			mt.lbOEmConP.Text=ds.Tables["Data"].Rows[0].ItemArray[15].ToString();
			// ConnTel joins area code, number and extension from columns 16 to 18.
			mt.lbOTel.Text=ConnTel(ds.Tables["Data"].Rows[0].ItemArray[16].ToString(),ds.Tables["Data"].Rows[0].ItemArray[17].ToString(),ds.Tables["Data"].Rows[0].ItemArray[18].ToString());
		
			//清理廢容器受貨者						
			mt.lbMCName.Text=ds.Tables["Data"].Rows[0].ItemArray[20].ToString();
			// When the consignee name equals the generator name, the generator address is reused
			// instead of being composed from the nine address parts.
			if(mt.lbMCName.Text==mt.lbOCName.Text)
				mt.lbMAddr.Text=mt.lbOAddr.Text;
			else
				mt.lbMAddr.Text=Addr(ds.Tables["Data"].Rows[0].ItemArray[21].ToString(),ds.Tables["Data"].Rows[0].ItemArray[22].ToString(),ds.Tables["Data"].Rows[0].ItemArray[23].ToString(),ds.Tables["Data"].Rows[0].ItemArray[24].ToString(),ds.Tables["Data"].Rows[0].ItemArray[25].ToString(),ds.Tables["Data"].Rows[0].ItemArray[26].ToString(),ds.Tables["Data"].Rows[0].ItemArray[27].ToString(),ds.Tables["Data"].Rows[0].ItemArray[28].ToString(),ds.Tables["Data"].Rows[0].ItemArray[29].ToString());
			mt.lbMEmConP.Text=ds.Tables["Data"].Rows[0].ItemArray[30].ToString();
			mt.lbMTel.Text=ConnTel(ds.Tables["Data"].Rows[0].ItemArray[31].ToString(),ds.Tables["Data"].Rows[0].ItemArray[32].ToString(),ds.Tables["Data"].Rows[0].ItemArray[33].ToString());
					
			//清理廢容器申報端			
			mt.lbAPerNo.Text=ds.Tables["Data"].Rows[0].ItemArray[34].ToString();
			mt.lbACName.Text=ds.Tables["Data"].Rows[0].ItemArray[35].ToString();
			mt.lbAAddr.Text=ds.Tables["Data"].Rows[0].ItemArray[36].ToString();
			mt.lbAEmConP.Text=ds.Tables["Data"].Rows[0].ItemArray[37].ToString();
			mt.lbATel.Text=ConnTel(ds.Tables["Data"].Rows[0].ItemArray[38].ToString(),ds.Tables["Data"].Rows[0].ItemArray[39].ToString(),ds.Tables["Data"].Rows[0].ItemArray[40].ToString());

			//新起運地址和運送終點
			mt.lbStartPCNameN.Text=ds.Tables["Data"].Rows[0].ItemArray[42].ToString();
			// A NULL free-text start address also becomes "" through ToString, so the fallback to
			// the generator address covers it.
			if(ds.Tables["Data"].Rows[0].ItemArray[65].ToString()!="")
				mt.lbStartPAddrN.Text=ds.Tables["Data"].Rows[0].ItemArray[65].ToString();
			else
				mt.lbStartPAddrN.Text=mt.lbOAddr.Text;
			
			mt.lbEndPCNameN.Text=ds.Tables["Data"].Rows[0].ItemArray[52].ToString();
			// The end point falls back to the declarant address, not the consignee address.
			if(ds.Tables["Data"].Rows[0].ItemArray[66].ToString()!="")
				mt.lbEndPAddrN.Text=ds.Tables["Data"].Rows[0].ItemArray[66].ToString();
			else
				mt.lbEndPAddrN.Text=mt.lbAAddr.Text;

			//處理異動明細
			//處理異動明細(1頁)
			DataTable objtb=ds.Tables.Add("mtTbpage");
			objtb=CreatTable(objtb);
			int intMove=ds.Tables["Data2"].Rows.Count;			
			// The first sheet holds 10 movements; each continuation sheet holds 20. For 35 rows:
			// mt gets 1 to 10, mtS1 gets 11 to 30, mtS2 gets 31 to 35, and mtS3 to mtS5 are
			// hidden.
			if(intMove > 10){
				for(int i = 0; i < 10; i++){
					// Only four values are supplied, so MCarNo and MProfessedName stay empty in
					// these rows. The first value, i + 1, is the running item number across all
					// sheets.
					objtb.Rows.Add(new object[]{i + 1,ds.Tables["Data2"].Rows[i].ItemArray[0].ToString(),ds.Tables["Data2"].Rows[i].ItemArray[1].ToString(),ds.Tables["Data2"].Rows[i].ItemArray[2].ToString()});
				}
				mt.dtgMoveDatashow.DataSource=objtb;
				mt.dtgMoveDatashow.DataBind();				
				DataTable objtb1=ds.Tables.Add("mtTbpage1");
				objtb1=CreatTable(objtb1);				
				// The > comparison means exactly 30 rows fill mtS1 with rows 11 to 30 and hide
				// mtS2 to mtS5.
				if(intMove > 30){
					for(int i = 10; i < 30; i++){
						objtb1.Rows.Add(new object[]{i + 1,ds.Tables["Data2"].Rows[i].ItemArray[0].ToString(),ds.Tables["Data2"].Rows[i].ItemArray[1].ToString(),ds.Tables["Data2"].Rows[i].ItemArray[2].ToString()});
					}
					mtS1.dtgMoveDatashow.DataSource=objtb1;
					mtS1.dtgMoveDatashow.DataBind();
					// Column 62 is ApplyName, repeated on every sheet that is shown.
					mtS1.lbKeyinName.Text=ds.Tables["Data"].Rows[0].ItemArray[62].ToString();
					
					DataTable objtb2=ds.Tables.Add("mtTbpage2");
					objtb2=CreatTable(objtb2);					
					if(intMove > 50){
						for(int i = 30; i < 50; i++){
							objtb2.Rows.Add(new object[]{i + 1,ds.Tables["Data2"].Rows[i].ItemArray[0].ToString(),ds.Tables["Data2"].Rows[i].ItemArray[1].ToString(),ds.Tables["Data2"].Rows[i].ItemArray[2].ToString()});
						}
						mtS2.dtgMoveDatashow.DataSource=objtb2;
						mtS2.dtgMoveDatashow.DataBind();
						mtS2.lbKeyinName.Text=ds.Tables["Data"].Rows[0].ItemArray[62].ToString();
						
						DataTable objtb3=ds.Tables.Add("mtTbpage3");
						objtb3=CreatTable(objtb3);						
						if(intMove > 70){
							for(int i = 50; i < 70; i++){
								objtb3.Rows.Add(new object[]{i + 1,ds.Tables["Data2"].Rows[i].ItemArray[0].ToString(),ds.Tables["Data2"].Rows[i].ItemArray[1].ToString(),ds.Tables["Data2"].Rows[i].ItemArray[2].ToString()});
							}
							mtS3.dtgMoveDatashow.DataSource=objtb3;
							mtS3.dtgMoveDatashow.DataBind();
							mtS3.lbKeyinName.Text=ds.Tables["Data"].Rows[0].ItemArray[62].ToString();
							
							DataTable objtb4=ds.Tables.Add("mtTbpage4");
							objtb4=CreatTable(objtb4);							
							if(intMove > 90){
								for(int i = 70; i < 90; i++){
									objtb4.Rows.Add(new object[]{i + 1,ds.Tables["Data2"].Rows[i].ItemArray[0].ToString(),ds.Tables["Data2"].Rows[i].ItemArray[1].ToString(),ds.Tables["Data2"].Rows[i].ItemArray[2].ToString()});
								}
								mtS4.dtgMoveDatashow.DataSource=objtb4;
								mtS4.dtgMoveDatashow.DataBind();
								mtS4.lbKeyinName.Text=ds.Tables["Data"].Rows[0].ItemArray[62].ToString();
								
								DataTable objtb5=ds.Tables.Add("mtTbpage5");
								objtb5=CreatTable(objtb5);								
								// The last sheet has no upper bound; every row from 91 onward
								// lands on mtS5.
								for(int i = 90; i < intMove; i++){
									objtb5.Rows.Add(new object[]{i + 1,ds.Tables["Data2"].Rows[i].ItemArray[0].ToString(),ds.Tables["Data2"].Rows[i].ItemArray[1].ToString(),ds.Tables["Data2"].Rows[i].ItemArray[2].ToString()});
								}
								mtS5.dtgMoveDatashow.DataSource=objtb5;
								mtS5.dtgMoveDatashow.DataBind();
								mtS5.lbKeyinName.Text=ds.Tables["Data"].Rows[0].ItemArray[62].ToString();			
							}else{
								for(int i = 70; i < intMove; i++){
									objtb4.Rows.Add(new object[]{i + 1,ds.Tables["Data2"].Rows[i].ItemArray[0].ToString(),ds.Tables["Data2"].Rows[i].ItemArray[1].ToString(),ds.Tables["Data2"].Rows[i].ItemArray[2].ToString()});
								}
								mtS4.dtgMoveDatashow.DataSource=objtb4;
								mtS4.dtgMoveDatashow.DataBind();
								mtS4.lbKeyinName.Text=ds.Tables["Data"].Rows[0].ItemArray[62].ToString();
								mtS5.Visible=false;
							}							
						}else{
							for(int i = 50; i < intMove; i++){
								objtb3.Rows.Add(new object[]{i + 1,ds.Tables["Data2"].Rows[i].ItemArray[0].ToString(),ds.Tables["Data2"].Rows[i].ItemArray[1].ToString(),ds.Tables["Data2"].Rows[i].ItemArray[2].ToString()});
							}
							mtS3.dtgMoveDatashow.DataSource=objtb3;
							mtS3.dtgMoveDatashow.DataBind();
							mtS3.lbKeyinName.Text=ds.Tables["Data"].Rows[0].ItemArray[62].ToString();
							mtS4.Visible=false;
							mtS5.Visible=false;
						}												
					}else{
						for(int i = 30; i < intMove; i++){
							objtb2.Rows.Add(new object[]{i + 1,ds.Tables["Data2"].Rows[i].ItemArray[0].ToString(),ds.Tables["Data2"].Rows[i].ItemArray[1].ToString(),ds.Tables["Data2"].Rows[i].ItemArray[2].ToString()});
						}
						mtS2.dtgMoveDatashow.DataSource=objtb2;
						mtS2.dtgMoveDatashow.DataBind();
						mtS2.lbKeyinName.Text=ds.Tables["Data"].Rows[0].ItemArray[62].ToString();
						mtS3.Visible=false;
						mtS4.Visible=false;
						mtS5.Visible=false;
					}										
				}else{
					for(int i = 10; i < intMove; i++){
						objtb1.Rows.Add(new object[]{i + 1,ds.Tables["Data2"].Rows[i].ItemArray[0].ToString(),ds.Tables["Data2"].Rows[i].ItemArray[1].ToString(),ds.Tables["Data2"].Rows[i].ItemArray[2].ToString()});
					}
					mtS1.dtgMoveDatashow.DataSource=objtb1;
					mtS1.dtgMoveDatashow.DataBind();
					mtS1.lbKeyinName.Text=ds.Tables["Data"].Rows[0].ItemArray[62].ToString();
					mtS2.Visible=false;
					mtS3.Visible=false;
					mtS4.Visible=false;
					mtS5.Visible=false;
				}
			}else{				
				// With 10 or fewer movements, only the first sheet is shown.
				for(int i = 0; i < intMove; i++){
					objtb.Rows.Add(new object[]{i + 1,ds.Tables["Data2"].Rows[i].ItemArray[0].ToString(),ds.Tables["Data2"].Rows[i].ItemArray[1].ToString(),ds.Tables["Data2"].Rows[i].ItemArray[2].ToString()});
				}
				mt.Visible=true;
				mt.dtgMoveDatashow.DataSource=objtb;
				mt.dtgMoveDatashow.DataBind();	
				mtS1.Visible=false;
				mtS2.Visible=false;
				mtS3.Visible=false;
				mtS4.Visible=false;
				mtS5.Visible=false;
			}			
			mt.lbKeyinName.Text=ds.Tables["Data"].Rows[0].ItemArray[62].ToString();
			// When the application type begins with 變, the fourth grid column is shown at width
			// 300 on all six grids, including the hidden ones.
			if(mt.lbAppType.Text.Substring(0,1)=="變"){				
				mt.dtgMoveDatashow.Columns[3].Visible=true;
				mt.dtgMoveDatashow.Columns[3].ItemStyle.Width=300;
				mtS1.dtgMoveDatashow.Columns[3].Visible=true;
				mtS1.dtgMoveDatashow.Columns[3].ItemStyle.Width=300;
				mtS2.dtgMoveDatashow.Columns[3].Visible=true;
				mtS2.dtgMoveDatashow.Columns[3].ItemStyle.Width=300;
				mtS3.dtgMoveDatashow.Columns[3].Visible=true;
				mtS3.dtgMoveDatashow.Columns[3].ItemStyle.Width=300;
				mtS4.dtgMoveDatashow.Columns[3].Visible=true;
				mtS4.dtgMoveDatashow.Columns[3].ItemStyle.Width=300;
				mtS5.dtgMoveDatashow.Columns[3].Visible=true;
				mtS5.dtgMoveDatashow.Columns[3].ItemStyle.Width=300;
			}
		}
		
		/// <summary>
		/// The added columns are untyped (string). Their names must match what the grids bind to.
		/// </summary>
		DataTable CreatTable(DataTable objtb){			
			objtb.Columns.Add("TempItem");
			objtb.Columns.Add("MoveDate");
			objtb.Columns.Add("MoveWt");
			objtb.Columns.Add("Moditem");
			objtb.Columns.Add("MCarNo");
			objtb.Columns.Add("MProfessedName");			
			return objtb;			
		}
			
		private void BindGrantData(){
			//加入核發單位資料
			String sql="";
			// HandleDate is converted with style 120 (yyyy-mm-dd hh:mi:ss) so that DateTime.Parse
			// below can read it. Under SQL Server's default null concatenation, a missing GOVT
			// match leaves Gov empty.
			sql = sql + " select b.Govabr+'政府' Gov,Convert(varchar(19),a.HandleDate,120) HandleDate,a.ListNo1+a.ListNo2+a.ListNo3+a.ListNo4+a.ListNo5 ListNo from List6App_1 a";
			sql = sql + " left join GOVT b on a.ListNo1=b.GOVNO";			
			sql = sql + " where ListNo1+ListNo2+ListNo3+ListNo4+ListNo5=@ListNo";
			System.Data.SqlClient.SqlDataAdapter myCommand		= new System.Data.SqlClient.SqlDataAdapter(sql, ToxicConn);		
			myCommand.SelectCommand.Parameters.AddWithValue("@ListNo", Request.QueryString["ListNo"].ToString());
			DataSet dsGrant=new DataSet();
			// Uses its own DataSet, so the shared ds keeps only the manifest tables.
			myCommand.Fill(dsGrant,"GrantData");

			// Uses the same more-than-10 threshold as the page split, so grant details go to the
			// continuation sheets only when a second sheet exists; all five are filled, even
			// hidden ones.
			if(ds.Tables["Data2"].Rows.Count > 10){
				mtS1.lbGoV.Text=dsGrant.Tables["GrantData"].Rows[0].ItemArray[0].ToString();						
				// The year minus 1911, then the month and day without padding, then TimeOfDay. For
				// example, 2010-03-05 14:20:00 gives 99年3月5日 14:20:00.
				mtS1.lbGrantDate.Text=(DateTime.Parse(dsGrant.Tables["GrantData"].Rows[0].ItemArray[1].ToString()).Year-1911).ToString() + "年" + DateTime.Parse(dsGrant.Tables["GrantData"].Rows[0].ItemArray[1].ToString()).Month.ToString() + "月" + DateTime.Parse(dsGrant.Tables["GrantData"].Rows[0].ItemArray[1].ToString()).Day.ToString() + "日 " +DateTime.Parse(dsGrant.Tables["GrantData"].Rows[0].ItemArray[1].ToString()).TimeOfDay.ToString();
				mtS1.lbGrantNo.Text=dsGrant.Tables["GrantData"].Rows[0].ItemArray[2].ToString();
				
				mtS2.lbGoV.Text=dsGrant.Tables["GrantData"].Rows[0].ItemArray[0].ToString();						
				mtS2.lbGrantDate.Text=(DateTime.Parse(dsGrant.Tables["GrantData"].Rows[0].ItemArray[1].ToString()).Year-1911).ToString() + "年" + DateTime.Parse(dsGrant.Tables["GrantData"].Rows[0].ItemArray[1].ToString()).Month.ToString() + "月" + DateTime.Parse(dsGrant.Tables["GrantData"].Rows[0].ItemArray[1].ToString()).Day.ToString() + "日 " +DateTime.Parse(dsGrant.Tables["GrantData"].Rows[0].ItemArray[1].ToString()).TimeOfDay.ToString();
				mtS2.lbGrantNo.Text=dsGrant.Tables["GrantData"].Rows[0].ItemArray[2].ToString();
				
				mtS3.lbGoV.Text=dsGrant.Tables["GrantData"].Rows[0].ItemArray[0].ToString();						
				mtS3.lbGrantDate.Text=(DateTime.Parse(dsGrant.Tables["GrantData"].Rows[0].ItemArray[1].ToString()).Year-1911).ToString() + "年" + DateTime.Parse(dsGrant.Tables["GrantData"].Rows[0].ItemArray[1].ToString()).Month.ToString() + "月" + DateTime.Parse(dsGrant.Tables["GrantData"].Rows[0].ItemArray[1].ToString()).Day.ToString() + "日 " +DateTime.Parse(dsGrant.Tables["GrantData"].Rows[0].ItemArray[1].ToString()).TimeOfDay.ToString();
				mtS3.lbGrantNo.Text=dsGrant.Tables["GrantData"].Rows[0].ItemArray[2].ToString();
					
				mtS4.lbGoV.Text=dsGrant.Tables["GrantData"].Rows[0].ItemArray[0].ToString();				
				mtS4.lbGrantDate.Text=(DateTime.Parse(dsGrant.Tables["GrantData"].Rows[0].ItemArray[1].ToString()).Year-1911).ToString() + "年" + DateTime.Parse(dsGrant.Tables["GrantData"].Rows[0].ItemArray[1].ToString()).Month.ToString() + "月" + DateTime.Parse(dsGrant.Tables["GrantData"].Rows[0].ItemArray[1].ToString()).Day.ToString() + "日 " +DateTime.Parse(dsGrant.Tables["GrantData"].Rows[0].ItemArray[1].ToString()).TimeOfDay.ToString();
				mtS4.lbGrantNo.Text=dsGrant.Tables["GrantData"].Rows[0].ItemArray[2].ToString();
				
				mtS5.lbGoV.Text=dsGrant.Tables["GrantData"].Rows[0].ItemArray[0].ToString();						
				mtS5.lbGrantDate.Text=(DateTime.Parse(dsGrant.Tables["GrantData"].Rows[0].ItemArray[1].ToString()).Year-1911).ToString() + "年" + DateTime.Parse(dsGrant.Tables["GrantData"].Rows[0].ItemArray[1].ToString()).Month.ToString() + "月" + DateTime.Parse(dsGrant.Tables["GrantData"].Rows[0].ItemArray[1].ToString()).Day.ToString() + "日 " +DateTime.Parse(dsGrant.Tables["GrantData"].Rows[0].ItemArray[1].ToString()).TimeOfDay.ToString();
				mtS5.lbGrantNo.Text=dsGrant.Tables["GrantData"].Rows[0].ItemArray[2].ToString();
			}
			mt.lbGoV.Text=dsGrant.Tables["GrantData"].Rows[0].ItemArray[0].ToString();			
			mt.lbGrantDate.Text=(DateTime.Parse(dsGrant.Tables["GrantData"].Rows[0].ItemArray[1].ToString()).Year-1911).ToString() + "年" + DateTime.Parse(dsGrant.Tables["GrantData"].Rows[0].ItemArray[1].ToString()).Month.ToString() + "月" + DateTime.Parse(dsGrant.Tables["GrantData"].Rows[0].ItemArray[1].ToString()).Day.ToString() + "日 " +DateTime.Parse(dsGrant.Tables["GrantData"].Rows[0].ItemArray[1].ToString()).TimeOfDay.ToString();
			mt.lbGrantNo.Text=dsGrant.Tables["GrantData"].Rows[0].ItemArray[2].ToString();
		}
		/// <summary>
		/// Each part is added only when non-empty. For example, ("07", "555", "12") gives
		/// "(07)555#12", and an empty area code drops the parentheses.
		/// </summary>
		private string ConnTel(string AreaNo,string TelNo,string TelExit) {
			string TelPhone="";
			if (AreaNo!="")	TelPhone += "(" + AreaNo + ")";
			if (TelNo!="") TelPhone += TelNo;
			if (TelExit!="") TelPhone += "#" + TelExit;
			return TelPhone;
			
		}
		/// <summary>
		/// Appends the non-empty parts in the order City, Town, Village, Road, adding unit suffixes
		/// to the numeric parts. For example, Neighbor "5", Lane "3" and No "10" add "5鄰3巷10號".
		/// </summary>
		private string Addr(string City,string Town,string Road,string Village,string Neighbor,string Lane,string No,string Floor,string Room ) {
			
			string Addr="";
			if (City!="") 		Addr += City;
			if (Town!="") 		Addr += Town;
			if (Village!="")  Addr += Village;
			if (Road!="") 		Addr += Road;
			if (Neighbor!="") Addr += Neighbor + "鄰";
			if (Lane!="") 		Addr += Lane + "巷";
			if (No!="") 			Addr += No + "號";
			if (Floor!="") 		Addr += Floor + "樓";
			if (Room!="") 		Addr += Room + "室";
			return Addr;
		}

		/// <summary>
		/// Builds GoodsName(含 name1，con1 unit、name2，con2 unit、…). The first chemical is always
		/// included; the second and third are added only when their concentration text is not
		/// exactly "0" or "0.000".
		/// </summary>
		private string ChemicalCont(){
			string TToxic="";
			TToxic = TToxic + ds.Tables["Data"].Rows[0].ItemArray[4].ToString() + "(含";
			TToxic = TToxic + Toxic(ds.Tables["Data"].Rows[0].ItemArray[6].ToString())+"，" + ds.Tables["Data"].Rows[0].ItemArray[7].ToString() + ds.Tables["Data"].Rows[0].ItemArray[5].ToString();
			// This is a string comparison, so a value such as "0.00" would still be appended.
			if(ds.Tables["Data"].Rows[0].ItemArray[9].ToString()!="0" && ds.Tables["Data"].Rows[0].ItemArray[9].ToString()!="0.000")
				TToxic = TToxic + "、"  + Toxic(ds.Tables["Data"].Rows[0].ItemArray[8].ToString())+"，" + ds.Tables["Data"].Rows[0].ItemArray[9].ToString() + ds.Tables["Data"].Rows[0].ItemArray[5].ToString();
			if(ds.Tables["Data"].Rows[0].ItemArray[11].ToString()!="0" && ds.Tables["Data"].Rows[0].ItemArray[11].ToString()!="0.000")
				TToxic = TToxic + "、"  + Toxic(ds.Tables["Data"].Rows[0].ItemArray[10].ToString())+"，" + ds.Tables["Data"].Rows[0].ItemArray[11].ToString() + ds.Tables["Data"].Rows[0].ItemArray[5].ToString();
			TToxic = TToxic + ")";
			return TToxic;
		}
		
		/// <summary>
		/// Runs one query per call, so ChemicalCont can issue up to three. The local ds shadows the
		/// field. A TOXIC_NO with no match makes Rows[0] throw.
		/// </summary>
		private string Toxic(string strToxicNo){			
			String sql="";
			sql = sql + " select CNAME_U as 'Tox' from C_TOXIC  where TOXIC_NO=@ToxicNo";
			System.Data.SqlClient.SqlDataAdapter myCommand		= new System.Data.SqlClient.SqlDataAdapter(sql, ToxicConn);		
			myCommand.SelectCommand.Parameters.AddWithValue("@ToxicNo", strToxicNo);
			DataSet ds=new DataSet();			
			myCommand.Fill(ds,"Tox");
			string TToxic=ds.Tables["Tox"].Rows[0].ItemArray[0].ToString();
			return TToxic;
		}
	}
}
