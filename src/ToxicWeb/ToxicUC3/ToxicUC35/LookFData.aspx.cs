/*
 * Builds a print view of records from List6App_3, joined twice to List6App_2 and once to GOVT,
 * chosen by the ListNo query value, and shows it in the PrintFList control with ID PrintFList1.
 * Page_Load sets session values and checks for a login in session. It echoes the LNo value as a
 * hidden input, then calls ListDataBind in either branch. ListDataBind picks one SQL statement by
 * whether LNo is G and by the Type value. It binds ListNo either as a single @ListNo or split on
 * commas into numbered parameters, fills the Data table of the shared ds field and binds it to the
 * control's rptTable. ChemicalCont reads columns of the first Data row by position and asks Toxic
 * for names from C_TOXIC, while ConnTel and Addr only join strings.
 */
using System;
using System.Data;
using System.Drawing;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using System.Configuration;

namespace ToxicWeb.ToxicUC3.ToxicUC35
{
	/// <summary>
	/// LookFData 的摘要描述。
	/// </summary>
	public class LookFData : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Panel Panel1;
		protected System.Web.UI.WebControls.Button btnPrint;
		protected System.Web.UI.WebControls.Label Label1;
		/// <summary>
		/// Replaced by the control that FindControl returns in ListDataBind, so the instance
		/// created here is never the one that gets bound.
		/// </summary>
		protected PrintFList uc=new PrintFList();
		/// <summary>
		/// Connection string comes from the "Toxic" app setting; the connection is shared by
		/// ListDataBind and Toxic, and SqlDataAdapter.Fill opens and closes it around each fill
		/// when it is closed.
		/// </summary>
		public SqlConnection ToxicConn=new SqlConnection(ConfigurationSettings.AppSettings["Toxic"]);
		/// <summary>
		/// Page-level result set: ListDataBind fills its "Data" table and ChemicalCont reads row 0
		/// of it, so ChemicalCont only works after ListDataBind has run.
		/// </summary>
		public DataSet ds=new DataSet();
	
		private void Page_Load(object sender, System.EventArgs e)
		{
            

			// Stored on every request before the login check, so it is set even when the user is
			// then sent to the login page.
			Session["PageAction"] = "ToxicUC3/ToxicUC35/DeliveQuery.aspx";

			// A login is taken to exist only when both CNO and CName are in session; if either is
			// missing, the user is sent to Login.aspx two levels up.
			if(Session["CNO"]==null || Session["CName"]==null)
			{
				this.RegisterStartupScript("Startup","<script>alert('您尚未登入!\n')</script>");
				Response.Redirect("../../Login.aspx");
			}

			// LNo is required: if the key is absent the indexer returns null and ToString throws a
			// NullReferenceException.
			string strPKind=Request.QueryString["LNo"].ToString();
			
			// Written straight into the response ahead of the page markup. The value is trimmed
			// and HTML-encoded, so quotes or angle brackets in LNo cannot break out of the value
			// attribute.
			Response.Write("<Input type=hidden name=strPKind value=\""+HttpUtility.HtmlEncode(strPKind.Trim())+"\">");

			// Session ListNo is only overwritten by a non-empty value, so an empty ListNo keeps
			// whatever an earlier request stored.
			if(Request["ListNo"]!=null && Request.QueryString["ListNo"].ToString()!="")
				Session["ListNo"]=Request.QueryString["ListNo"].ToString();
			
            // Both branches bind the same data; the only difference is the session Image flag, "1"
            // for kinds L, X and Q and "2" for every other kind.
            if (strPKind == "L" || strPKind == "X" || strPKind == "Q")
            {
                Session["Image"] = "1";
                ListDataBind();
            }
            else
            {
                Session["Image"] = "2";
                ListDataBind();
            }
		}


		#region Web Form 設計師產生的程式碼
		/// <summary>
		/// InitializeComponent hooks Page_Load to the Load event here; without it, Page_Load would
		/// never run.
		/// </summary>
		override protected void OnInit(EventArgs e)
		{
			//
			// 含 ASP.NET Web Form 設計師所需的呼叫。
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// 此為設計師支援所必須的方法 - 請勿使用程式碼編輯器修改
		/// 這個方法的內容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		/// <summary>
		/// Composes the SQL statement in StrSql and fills the ds field's Data table, with any
		/// parameters collected on the shared cmd. It then binds the result to the PrintFList
		/// control.
		/// </summary>
		private void ListDataBind()
		{
			string StrSql="";
            string strListNo;
			// One command object carries the parameters added inside the branches and the @ListNo
			// added after them, so the parameter names in each SQL text must match what has been
			// added by then.
			SqlCommand cmd = new SqlCommand();
			// The G branch treats ListNo as a comma-separated list for the S and N types. Every
			// other LNo goes to the else branch.
			if(Request.QueryString["Lno"] == "G")
			{
				strListNo="";
                // "A1,B2" splits into two parts; an empty ListNo still gives one empty part, so
                // strListNo is never empty. A missing ListNo throws here.
                string[] S = Request.QueryString["ListNo"].ToString().Split(new char[] { ',' });
				for(int i=0;i<S.Length ;i++) 
				{
					// For two parts this builds "@GNo0,@GNo1,"; the trailing comma is cut off by
					// the Substring calls in the S and N statements.
					strListNo=strListNo+"@GNo"+i+",";
					cmd.Parameters.AddWithValue("@GNo"+i, S[i]);
				}

				// If no control with ID PrintFList1 exists, the cast yields null and the bind at
				// the end of the method throws.
				uc =	(PrintFList)this.FindControl("PrintFList1");

                // Request["Type"] searches query string, form, cookies and server variables, while
                // the S and N checks read only the query string.
                if (Request["Type"] != null && Request["Type"].ToString() == "V")
                {
                    // Rows of A whose listieno equals the whole ListNo string, with B matched on
                    // A's five concatenated list-number parts. C is matched either by A's FListNo
                    // or by B's onumber against C's autonumber, and B rows whose moditem contains
                    // '副聯變更' are dropped.
                    StrSql = " Select  d.GOVABR+'政府' [BGoV], a.ListNo1+a.ListNo2+a.ListNo3+a.ListNo4+a.ListNo5 [BGrantNo]";
                    // HandleDate 2023-05-07 14:30:15 becomes "112年05月07日  14:30:15": year minus
                    // 1911, month and day cut from style 111 (yyyy/mm/dd), and the last 9
                    // characters of style 120, which begin with a space. State 'W' shows '--'
                    // instead.
                    StrSql += " , Case When a.State ='W' Then '--' else Convert(varchar(3),Year(a.HandleDate)-1911)+'年'+substring(Convert(varchar(10),a.HandleDate,111),6,2)+'月'+substring(Convert(varchar(10),a.HandleDate,111),9,2)+'日 '+right(Convert(varchar(20),a.HandleDate,120),9) end [BGrantDate]";
                    // A FListNo of exactly 36 characters is replaced by C's concatenated list
                    // number; any other length is shown as stored.
                    StrSql += " , a.selfDesNo [BCSetNo],Convert(varchar(10),a.AppDate,111) [BAppDate], a.ApplyName [BKeyinName],case when len(a.FListNo)='36' then c.listno1+c.listno2+c.listno3+c.listno4+c.listno5 else a.flistno end [BOldAppNo], a.CName [BOCName], a.CMTel_Area [BMTelLNo], a.CMTel_No[BMTNo], A.CEc [BOEmConP], a. CETel_Area [BOTelLNo]";
                    StrSql += " , a. CETel_No [BOTLNo], a.CETel_Exit [BOTLExit], a.AppType [BAppType], Convert(varchar(10), c.MoveDate,111) [BMDate], ";
                    // The CASE trims trailing zero decimals from str(MoveWt,10,3): 12.345 keeps 3
                    // places, 12.340 keeps 2, and 12.500 keeps 1 ("      12.5"). 3.000 falls to
                    // str(...,10), giving "         3". The results stay right-aligned in 10
                    // characters.
                    StrSql += " convert(varchar(30),cast(c.MoveWt as float)) [BMoveW], c.WtUnit [BMUnit], Convert(varchar(10),b.MoveDate,111) [BMDateC], case when right(str(b.MoveWt,10,3),1) >0 then str(b.MoveWt,10,3)";
                    StrSql += " when right(str(b.MoveWt,10,3),2) >0 then str(b.MoveWt,10,2) when right(str(b.MoveWt,10,3),3) >0 then str(b.MoveWt,10,1)";
                    StrSql += " when right(str(b.MoveWt,10,3),3) <= 0 then str(b.MoveWt,10) end [BMoveWC], b.WtUnit [BMUnitC]";

                    StrSql += " from List6App_3 A";
                    StrSql += " left join List6App_2 B on ( a.ListNo1+a.ListNo2+a.ListNo3+a.ListNo4+a.ListNo5)=( b.ListNo1+b.ListNo2+b.ListNo3+b.ListNo4+b.ListNo5)";
                    StrSql += " left join List6App_2 C on a.flistno=(c.ListNo1+c.ListNo2+c.ListNo3+c.ListNo4+c.ListNo5) or convert(varchar(36),b.onumber)=convert(varchar(36),c.autonumber)";
                    StrSql += " left join GOVT D on a.ListNo1=d.GOVNO";
                    StrSql += " Where (a.listieno) = @ListNo and b.moditem not like '%副聯變更%'  ";
                }
                else if (Request.QueryString["Type"] == "S")
                {
                    // Only one row: the one with the highest BGrantNo among rows where C's
                    // concatenated list number is in the @GNo list, C shares B's onumber, and B's
                    // moditem contains '副聯變更'.
                    StrSql = " Select top 1 d.GOVABR+'政府' [BGoV], a.ListNo1+a.ListNo2+a.ListNo3+a.ListNo4+a.ListNo5 [BGrantNo]";
                    StrSql += " , Case When a.State ='W' Then '--' else Convert(varchar(3),Year(a.HandleDate)-1911)+'年'+substring(Convert(varchar(10),a.HandleDate,111),6,2)+'月'+substring(Convert(varchar(10),a.HandleDate,111),9,2)+'日 '+right(Convert(varchar(20),a.HandleDate,120),9) end [BGrantDate]";
                    StrSql += " , a.selfDesNo [BCSetNo],Convert(varchar(10),a.AppDate,111) [BAppDate], a.ApplyName [BKeyinName], a.FListNo [BOldAppNo], a.CName [BOCName], a.CMTel_Area [BMTelLNo], a.CMTel_No[BMTNo], A.CEc [BOEmConP], a. CETel_Area [BOTelLNo]";
                    StrSql += " , a. CETel_No [BOTLNo], a.CETel_Exit [BOTLExit], a.AppType [BAppType], Convert(varchar(10), c.MoveDate,111) [BMDate], ";
                    StrSql += " convert(varchar(30),cast(c.MoveWt as float)) [BMoveW], c.WtUnit [BMUnit], Convert(varchar(10),b.MoveDate,111) [BMDateC], case when right(str(b.MoveWt,10,3),1) >0 then str(b.MoveWt,10,3)";
                    StrSql += " when right(str(b.MoveWt,10,3),2) >0 then str(b.MoveWt,10,2) when right(str(b.MoveWt,10,3),3) >0 then str(b.MoveWt,10,1)";
                    StrSql += " when right(str(b.MoveWt,10,3),3) <= 0 then str(b.MoveWt,10) end [BMoveWC], b.WtUnit [BMUnitC]";

                    StrSql += " from List6App_3 A";
                    StrSql += " left join List6App_2 B on ( a.ListNo1+a.ListNo2+a.ListNo3+a.ListNo4+a.ListNo5)=( b.ListNo1+b.ListNo2+b.ListNo3+b.ListNo4+b.ListNo5)";
                    StrSql += " left join List6App_2 C on c.onumber=b.onumber";
                    StrSql += " left join GOVT D on a.ListNo1=d.GOVNO";
                    // Substring drops the trailing comma, turning "@GNo0,@GNo1," into
                    // "@GNo0,@GNo1" for the IN list.
                    StrSql += " Where (c.ListNo1+c.ListNo2+c.ListNo3+c.ListNo4+c.ListNo5) in (" + strListNo.Substring(0, strListNo.Length - 1) + ") and  (b.moditem like '%副聯變更%' ) order by bgrantno desc";

                }
                else if (Request.QueryString["Type"] == "N")
                {
                    // Same selection as the S type, except BMoveW is trimmed by the same
                    // trailing-zero CASE used for B instead of a float-to-varchar conversion.
                    StrSql = " Select top 1 d.GOVABR+'政府' [BGoV], a.ListNo1+a.ListNo2+a.ListNo3+a.ListNo4+a.ListNo5 [BGrantNo]";
                    StrSql += " , Case When a.State ='W' Then '--' else Convert(varchar(3),Year(a.HandleDate)-1911)+'年'+substring(Convert(varchar(10),a.HandleDate,111),6,2)+'月'+substring(Convert(varchar(10),a.HandleDate,111),9,2)+'日 '+right(Convert(varchar(20),a.HandleDate,120),9) end [BGrantDate]";
                    StrSql += " , a.selfDesNo [BCSetNo],Convert(varchar(10),a.AppDate,111) [BAppDate], a.ApplyName [BKeyinName], a.FListNo [BOldAppNo], a.CName [BOCName], a.CMTel_Area [BMTelLNo], a.CMTel_No[BMTNo], A.CEc [BOEmConP], a. CETel_Area [BOTelLNo]";
                    StrSql += " , a. CETel_No [BOTLNo], a.CETel_Exit [BOTLExit], a.AppType [BAppType], Convert(varchar(10), c.MoveDate,111) [BMDate], case when right(str(c.MoveWt,10,3),1) >0 then str(c.MoveWt,10,3)";
                    StrSql += " when right(str(c.MoveWt,10,3),2) >0 then str(c.MoveWt,10,2) when right(str(c.MoveWt,10,3),3) >0 then str(c.MoveWt,10,1)";
                    StrSql += " when right(str(c.MoveWt,10,3),3) <= 0 then str(c.MoveWt,10) end [BMoveW], c.WtUnit [BMUnit], Convert(varchar(10),b.MoveDate,111) [BMDateC], case when right(str(b.MoveWt,10,3),1) >0 then str(b.MoveWt,10,3)";
                    StrSql += " when right(str(b.MoveWt,10,3),2) >0 then str(b.MoveWt,10,2) when right(str(b.MoveWt,10,3),3) >0 then str(b.MoveWt,10,1)";
                    StrSql += " when right(str(b.MoveWt,10,3),3) <= 0 then str(b.MoveWt,10) end [BMoveWC], b.WtUnit [BMUnitC]";

                    StrSql += " from List6App_3 A";
                    StrSql += " left join List6App_2 B on ( a.ListNo1+a.ListNo2+a.ListNo3+a.ListNo4+a.ListNo5)=( b.ListNo1+b.ListNo2+b.ListNo3+b.ListNo4+b.ListNo5)";
                    StrSql += " left join List6App_2 C on c.onumber=b.onumber";
                    StrSql += " left join GOVT D on a.ListNo1=d.GOVNO";
                    StrSql += " Where (c.ListNo1+c.ListNo2+c.ListNo3+c.ListNo4+c.ListNo5) in (" + strListNo.Substring(0, strListNo.Length - 1) + ") and  (b.moditem like '%副聯變更%'   ) order by bgrantno desc";
                }
                else
                {
                    // Fallback for any other Type: one row matched by A's concatenated list number
                    // against @ListNo. Here C must have '副聯變更' in moditem, and the row with the
                    // highest C.ListNo5 is taken. Dates show only year, month and day in the
                    // year-minus-1911 form, and weights are plain floats.
                    StrSql += "Select" +
                        "	top 1 d.GOVABR+'政府' [BGoV], a.ListNo1+a.ListNo2+a.ListNo3+a.ListNo4+a.ListNo5 [BGrantNo]   ," +
                        "                  Case When a.State ='W' Then '--' else  " +
                        "		Convert(varchar(3),Year(a.HandleDate)-1911)+'年'+substring(Convert(varchar(10),a.HandleDate,111),6,2)+'月'+substring(Convert(varchar(10),a.HandleDate,111),9,2)+'日 '+right(Convert(varchar(20),a.HandleDate,120),9)  " +
                        "	 end [BGrantDate]   , a.selfDesNo [BCSetNo],Convert(varchar(3),Year(a.AppDate)-1911)+'年'+substring(Convert(varchar(10),a.AppDate,111),6,2)+'月'+substring(Convert(varchar(10),a.AppDate,111),9,2)+'日' [BAppDate]  ,   " +
                        "	A.ApplyName [BKeyinName], c.listno1+c.listno2+c.listno3+c.listno4+c.listno5 [BOldAppNo], a.CName [BOCName], a.CMTel_Area [BMTelLNo], a.CMTel_No[BMTNo],  " +
                        "	A.CEc [BOEmConP], a. CETel_Area [BOTelLNo]   , a. CETel_No [BOTLNo], a.CETel_Exit [BOTLExit], a.AppType [BAppType],     " +
                        "	Convert(varchar(3),Year(c.movedate)-1911)+'年'+substring(Convert(varchar(10),c.movedate,111),6,2)+'月'+substring(Convert(varchar(10),c.movedate,111),9,2)+'日' [BMDate]  ,   " +
                        "	cast(c.MoveWt as float) [BMoveW],  " +
                        "	 c.WtUnit [BMUnit],  Convert(varchar(3),Year(b.movedate)-1911)+'年'+substring(Convert(varchar(10),b.movedate,111),6,2)+'月'+substring(Convert(varchar(10),b.movedate,111),9,2)+'日' [BMDateC],  " +
                        "	 cast(b.MoveWt as float) [BMoveWC], b.WtUnit [BMUnitC]  from List6App_3 A    left join List6App_2 B on ( a.ListNo1+a.ListNo2+a.ListNo3+a.ListNo4+a.ListNo5)=( b.ListNo1+b.ListNo2+b.ListNo3+b.ListNo4+b.ListNo5)   left join List6App_2 C on convert(varchar(36),c.onumber)=convert(varchar(36),b.AUTONUMBER) or b.onumber=c.onumber and cast(C.ListNo5 as float)<cast(b.ListNo5 as  float)  or C.autonumber=b.onumber  left join GOVT D on a.ListNo1=d.GOVNO    Where (a.ListNo1+a.ListNo2+a.ListNo3+a.ListNo4+a.ListNo5)=@ListNo and c.moditem like '%副聯變更%' order by c.listno5 desc ";

                    

                }
			}
			else
			{
				// The same lookup as in the G branch; a missing control makes the final bind
				// throw.
				uc =	(PrintFList)this.FindControl("PrintFList1");
				if(Request["Type"]!=null && Request["Type"].ToString()=="V")
				{
					// ListNo must be at least 3 characters here, or Substring throws. The EPJ
					// prefix selects the same statement as the G branch with Type V.
					if(Request.QueryString["ListNo"].ToString().Substring(0,3)=="EPJ")
					{
						StrSql = " Select  d.GOVABR+'政府' [BGoV], a.ListNo1+a.ListNo2+a.ListNo3+a.ListNo4+a.ListNo5 [BGrantNo]";
						StrSql +=" , Case When a.State ='W' Then '--' else Convert(varchar(3),Year(a.HandleDate)-1911)+'年'+substring(Convert(varchar(10),a.HandleDate,111),6,2)+'月'+substring(Convert(varchar(10),a.HandleDate,111),9,2)+'日 '+right(Convert(varchar(20),a.HandleDate,120),9) end [BGrantDate]";
						StrSql +=" , a.selfDesNo [BCSetNo],Convert(varchar(10),a.AppDate,111) [BAppDate], a.ApplyName [BKeyinName],case when len(a.FListNo)='36' then c.listno1+c.listno2+c.listno3+c.listno4+c.listno5 else a.flistno end [BOldAppNo], a.CName [BOCName], a.CMTel_Area [BMTelLNo], a.CMTel_No[BMTNo], A.CEc [BOEmConP], a. CETel_Area [BOTelLNo]";
						StrSql +=" , a. CETel_No [BOTLNo], a.CETel_Exit [BOTLExit], a.AppType [BAppType], Convert(varchar(10), c.MoveDate,111) [BMDate], case when right(str(c.MoveWt,10,3),1) >0 then str(c.MoveWt,10,3)";
						StrSql +=" when right(str(c.MoveWt,10,3),2) >0 then str(c.MoveWt,10,2) when right(str(c.MoveWt,10,3),3) >0 then str(c.MoveWt,10,1)";
						StrSql +=" when right(str(c.MoveWt,10,3),3) <= 0 then str(c.MoveWt,10) end [BMoveW], c.WtUnit [BMUnit], Convert(varchar(10),b.MoveDate,111) [BMDateC], case when right(str(b.MoveWt,10,3),1) >0 then str(b.MoveWt,10,3)";
						StrSql +=" when right(str(b.MoveWt,10,3),2) >0 then str(b.MoveWt,10,2) when right(str(b.MoveWt,10,3),3) >0 then str(b.MoveWt,10,1)";
						StrSql +=" when right(str(b.MoveWt,10,3),3) <= 0 then str(b.MoveWt,10) end [BMoveWC], b.WtUnit [BMUnitC]";
						
						StrSql +=" from List6App_3 A";
						StrSql +=" left join List6App_2 B on ( a.ListNo1+a.ListNo2+a.ListNo3+a.ListNo4+a.ListNo5)=( b.ListNo1+b.ListNo2+b.ListNo3+b.ListNo4+b.ListNo5)";
						StrSql +=" left join List6App_2 C on a.flistno=(c.ListNo1+c.ListNo2+c.ListNo3+c.ListNo4+c.ListNo5) or convert(varchar(36),b.onumber)=convert(varchar(36),c.autonumber)";
						StrSql +=" left join GOVT D on a.ListNo1=d.GOVNO";
						StrSql +=" Where (a.listieno) = @ListNo and b.moditem not like '%副聯變更%' ";

					}
					else
					{   
						// "A,B" yields @Chk0 and @Chk1, and the comma is placed before every name
						// but the first, giving "@Chk0,@Chk1" with no trimming needed.
						string[] chkNos=Request.QueryString["ListNo"].ToString().Split(',');
						string strListNochk="";
						for(int j=0;j<chkNos.Length;j++)
						{
							strListNochk=strListNochk+(j>0 ? "," : "")+"@Chk"+j;
							cmd.Parameters.AddWithValue("@Chk"+j, chkNos[j]);
						}
						// Lists every A row whose concatenated five-part list number is in the
						// @Chk list, with no TOP and no moditem filter.
						StrSql += " Select  d.GOVABR+'政府' [BGoV], a.ListNo1+a.ListNo2+a.ListNo3+a.ListNo4+a.ListNo5 [BGrantNo] " +
							" , Case When a.State ='W' Then '--' else Convert(varchar(3),Year(a.HandleDate)-1911)+'年'+substring(Convert(varchar(10),a.HandleDate,111),6,2)+'月'+substring(Convert(varchar(10),a.HandleDate,111),9,2)+'日 '+right(Convert(varchar(20),a.HandleDate,120),9) end [BGrantDate] " +
							" , a.selfDesNo [BCSetNo],Convert(varchar(10),a.AppDate,111) [BAppDate], a.ApplyName [BKeyinName],case when len(a.FListNo)='36' then c.listno1+c.listno2+c.listno3+c.listno4+c.listno5 else a.flistno end [BOldAppNo], a.CName [BOCName], a.CMTel_Area [BMTelLNo], a.CMTel_No[BMTNo], A.CEc [BOEmConP], a. CETel_Area [BOTelLNo] " +
							" , a. CETel_No [BOTLNo], a.CETel_Exit [BOTLExit], a.AppType [BAppType], Convert(varchar(10), c.MoveDate,111) [BMDate], case when right(str(c.MoveWt,10,3),1) >0 then str(c.MoveWt,10,3) when right(str(c.MoveWt,10,3),2) >0 then str(c.MoveWt,10,2) when right(str(c.MoveWt,10,3),3) >0 then str(c.MoveWt,10,1) when right(str(c.MoveWt,10,3),3) <= 0 then str(c.MoveWt,10) end [BMoveW], c.WtUnit [BMUnit], Convert(varchar(10),b.MoveDate,111) [BMDateC], case when right(str(b.MoveWt,10,3),1) >0 then str(b.MoveWt,10,3) when right(str(b.MoveWt,10,3),2) >0 then str(b.MoveWt,10,2) when right(str(b.MoveWt,10,3),3) >0 then str(b.MoveWt,10,1) when right(str(b.MoveWt,10,3),3) <= 0 then str(b.MoveWt,10) end [BMoveWC], b.WtUnit [BMUnitC]  from List6App_3 A left join List6App_2 B  on ( a.ListNo1+a.ListNo2+a.ListNo3+a.ListNo4+a.ListNo5)=( b.ListNo1+b.ListNo2+b.ListNo3+b.ListNo4+b.ListNo5)  left join List6App_2 C on a.flistno=(c.ListNo1+c.ListNo2+c.ListNo3+c.ListNo4+c.ListNo5) or   convert(varchar(36),b.onumber)=convert(varchar(36),c.autonumber)   left join GOVT D  on a.ListNo1=d.GOVNO Where   (a.listno1+a.listno2+a.listno3+a.listno4+a.listno5) in ("+strListNochk+" ) ";
					}
				}

				
				else if(Request.QueryString["Type"] == "S")
				{
					// Selects rows where C, joined by A's FListNo or B's onumber, has a
					// concatenated list number equal to @ListNo, and B's moditem lacks '副聯變更'.
					StrSql += " Select  d.GOVABR+'政府' [BGoV], a.ListNo1+a.ListNo2+a.ListNo3+a.ListNo4+a.ListNo5 [BGrantNo] "+
						" , Case When a.State ='W' Then '--' else Convert(varchar(3),Year(a.HandleDate)-1911)+'年'+substring(Convert(varchar(10),a.HandleDate,111),6,2)+'月'+substring(Convert(varchar(10),a.HandleDate,111),9,2)+'日 '+right(Convert(varchar(20),a.HandleDate,120),9) end [BGrantDate] "+
						" , a.selfDesNo [BCSetNo],Convert(varchar(10),a.AppDate,111) [BAppDate], a.ApplyName [BKeyinName],case when len(a.FListNo)='36' then c.listno1+c.listno2+c.listno3+c.listno4+c.listno5 else a.flistno end [BOldAppNo], a.CName [BOCName], a.CMTel_Area [BMTelLNo], a.CMTel_No[BMTNo], A.CEc [BOEmConP], a. CETel_Area [BOTelLNo] "+
						" , a. CETel_No [BOTLNo], a.CETel_Exit [BOTLExit], a.AppType [BAppType], Convert(varchar(10), c.MoveDate,111) [BMDate], case when right(str(c.MoveWt,10,3),1) >0 then str(c.MoveWt,10,3) when right(str(c.MoveWt,10,3),2) >0 then str(c.MoveWt,10,2) when right(str(c.MoveWt,10,3),3) >0 then str(c.MoveWt,10,1) when right(str(c.MoveWt,10,3),3) <= 0 then str(c.MoveWt,10) end [BMoveW], c.WtUnit [BMUnit], Convert(varchar(10),b.MoveDate,111) [BMDateC], case when right(str(b.MoveWt,10,3),1) >0 then str(b.MoveWt,10,3) when right(str(b.MoveWt,10,3),2) >0 then str(b.MoveWt,10,2) when right(str(b.MoveWt,10,3),3) >0 then str(b.MoveWt,10,1) when right(str(b.MoveWt,10,3),3) <= 0 then str(b.MoveWt,10) end [BMoveWC], b.WtUnit [BMUnitC]  from List6App_3 A left join List6App_2 B on ( a.ListNo1+a.ListNo2+a.ListNo3+a.ListNo4+a.ListNo5)=( b.ListNo1+b.ListNo2+b.ListNo3+b.ListNo4+b.ListNo5)  left join List6App_2 C on a.flistno=(c.ListNo1+c.ListNo2+c.ListNo3+c.ListNo4+c.ListNo5) or convert(varchar(36),b.onumber)=convert(varchar(36),c.autonumber)  left join GOVT D on a.ListNo1=d.GOVNO Where (c.listno1+c.listno2+c.listno3+c.listno4+c.listno5) = @ListNo  and b.moditem not like '%副聯變更%'  ";
				}
				else if(Request.QueryString["Type"] == "N")
				{
					// Unlike the S type, C is joined only through B's onumber matching C's
					// autonumber, and BOldAppNo is always C's concatenated number.
					StrSql = "  Select  d.GOVABR+'政府' [BGoV], a.ListNo1+a.ListNo2+a.ListNo3+a.ListNo4+a.ListNo5 [BGrantNo] "+
						" , Case When a.State ='W' Then '--' else Convert(varchar(3),Year(a.HandleDate)-1911)+'年'+substring(Convert(varchar(10),a.HandleDate,111),6,2)+'月'+substring(Convert(varchar(10),a.HandleDate,111),9,2)+'日 '+right(Convert(varchar(20),a.HandleDate,120),9) end [BGrantDate] "+
						" , a.selfDesNo [BCSetNo],Convert(varchar(10),a.AppDate,111) [BAppDate], a.ApplyName [BKeyinName], c.listno1+c.listno2+c.listno3+c.listno4+c.listno5 [BOldAppNo], a.CName [BOCName], a.CMTel_Area [BMTelLNo], a.CMTel_No[BMTNo], A.CEc [BOEmConP], a. CETel_Area [BOTelLNo] "+
						" , a. CETel_No [BOTLNo], a.CETel_Exit [BOTLExit], a.AppType [BAppType], Convert(varchar(10), c.MoveDate,111) [BMDate], case when right(str(c.MoveWt,10,3),1) >0 then str(c.MoveWt,10,3) when right(str(c.MoveWt,10,3),2) >0 then str(c.MoveWt,10,2) when right(str(c.MoveWt,10,3),3) >0 then str(c.MoveWt,10,1) when right(str(c.MoveWt,10,3),3) <= 0 then str(c.MoveWt,10) end [BMoveW], c.WtUnit [BMUnit], Convert(varchar(10),b.MoveDate,111) [BMDateC], case when right(str(b.MoveWt,10,3),1) >0 then str(b.MoveWt,10,3) when right(str(b.MoveWt,10,3),2) >0 then str(b.MoveWt,10,2) when right(str(b.MoveWt,10,3),3) >0 then str(b.MoveWt,10,1) when right(str(b.MoveWt,10,3),3) <= 0 then str(b.MoveWt,10) end [BMoveWC], b.WtUnit [BMUnitC]  from List6App_3 A left join List6App_2 B on ( a.ListNo1+a.ListNo2+a.ListNo3+a.ListNo4+a.ListNo5)=( b.ListNo1+b.ListNo2+b.ListNo3+b.ListNo4+b.ListNo5)  left join List6App_2 C on convert(varchar(36),b.onumber)=convert(varchar(36),c.AUTONUMBER)  left join GOVT D on a.ListNo1=d.GOVNO  Where (c.ListNo1+c.ListNo2+c.ListNo3+c.ListNo4+c.ListNo5)=@ListNo  and b.moditem not like '%副聯變更%'   ";
				}
				else
				{
                    // Same fallback statement as in the G branch; it relies on @ListNo, which is
                    // bound only when ListNo is present.
                    StrSql += "Select" +
                        "	top 1 d.GOVABR+'政府' [BGoV], a.ListNo1+a.ListNo2+a.ListNo3+a.ListNo4+a.ListNo5 [BGrantNo]   ," +
                        "                  Case When a.State ='W' Then '--' else  " +
                        "		Convert(varchar(3),Year(a.HandleDate)-1911)+'年'+substring(Convert(varchar(10),a.HandleDate,111),6,2)+'月'+substring(Convert(varchar(10),a.HandleDate,111),9,2)+'日 '+right(Convert(varchar(20),a.HandleDate,120),9)  " +
                        "	 end [BGrantDate]   , a.selfDesNo [BCSetNo],Convert(varchar(3),Year(a.AppDate)-1911)+'年'+substring(Convert(varchar(10),a.AppDate,111),6,2)+'月'+substring(Convert(varchar(10),a.AppDate,111),9,2)+'日' [BAppDate]  ,   " +
                        "	A.ApplyName [BKeyinName], c.listno1+c.listno2+c.listno3+c.listno4+c.listno5 [BOldAppNo], a.CName [BOCName], a.CMTel_Area [BMTelLNo], a.CMTel_No[BMTNo],  " +
                        "	A.CEc [BOEmConP], a. CETel_Area [BOTelLNo]   , a. CETel_No [BOTLNo], a.CETel_Exit [BOTLExit], a.AppType [BAppType],     " +
                        "	Convert(varchar(3),Year(c.movedate)-1911)+'年'+substring(Convert(varchar(10),c.movedate,111),6,2)+'月'+substring(Convert(varchar(10),c.movedate,111),9,2)+'日' [BMDate]  ,   " +
                        "	cast(c.MoveWt as float) [BMoveW],  " +
                        "	 c.WtUnit [BMUnit],  Convert(varchar(3),Year(b.movedate)-1911)+'年'+substring(Convert(varchar(10),b.movedate,111),6,2)+'月'+substring(Convert(varchar(10),b.movedate,111),9,2)+'日' [BMDateC],  " +
                        "	 cast(b.MoveWt as float) [BMoveWC], b.WtUnit [BMUnitC]  from List6App_3 A    left join List6App_2 B on ( a.ListNo1+a.ListNo2+a.ListNo3+a.ListNo4+a.ListNo5)=( b.ListNo1+b.ListNo2+b.ListNo3+b.ListNo4+b.ListNo5)   left join List6App_2 C on convert(varchar(36),c.onumber)=convert(varchar(36),b.AUTONUMBER) or b.onumber=c.onumber and cast(C.ListNo5 as float)<cast(b.ListNo5 as  float)  or C.autonumber=b.onumber  left join GOVT D on a.ListNo1=d.GOVNO    Where (a.ListNo1+a.ListNo2+a.ListNo3+a.ListNo4+a.ListNo5)=@ListNo and c.moditem like '%副聯變更%' order by c.listno5 desc ";
				}
			}
			
			// Puts the composed SQL text into Label1.
			Label1.Text = StrSql;
			// @ListNo always carries the whole raw ListNo string, commas included, whether or not
			// the chosen statement refers to it.
			if (Request.QueryString["ListNo"] != null)
				cmd.Parameters.AddWithValue("@ListNo", Request.QueryString["ListNo"].ToString());
			cmd.CommandText = StrSql;
			cmd.Connection = ToxicConn;
			SqlDataAdapter da = new SqlDataAdapter ( cmd );
            // Fill adds rows to the field's Data table; if the statement matches nothing, the
            // table is empty and the control binds zero rows.
            da.Fill(ds, "Data");

            // The control is made visible only after a fill that did not throw.
            uc.rptTable.DataSource = ds.Tables["Data"];
            uc.rptTable.DataBind();
            uc.Visible = true;
           
            
		}

		/// <summary>
		/// ("02", "1234567", "89") gives "(02)1234567#89". An empty area omits the parentheses, and
		/// a null argument is not equal to "", so a null area gives "()".
		/// </summary>
		private string ConnTel(string AreaNo , string TelNo , string TelExit)
		{
			string Tel="";
			if(AreaNo !="")  Tel="("+AreaNo+")";	
			if(TelNo != "") Tel = Tel + TelNo ;
			if(TelExit !="") Tel = Tel+"#"+TelExit;
			return Tel ;
		}

		/// <summary>
		/// Parts are appended in the order city, town, village, road, which differs from the
		/// parameter order. Neighbor, lane, number, floor and room get the suffixes 鄰, 巷, 號, 樓 and
		/// 室, so an empty part also drops its suffix.
		/// </summary>
		private string Addr (string City , string Town , string Road,string Village,string Neighbor,string Lane , string No , string Floor , string Room)
		{
			string Addr = "";
			if (City != "") Addr = Addr + City;
			if (Town != "") Addr = Addr + Town;
			if (Village != "") Addr = Addr + Village ;
			if (Road != "") Addr = Addr + Road;
			if (Neighbor != "") Addr = Addr + Neighbor + "鄰";
			if (Lane != "") Addr = Addr + Lane + "巷" ;
			if (No != "") Addr = Addr + No +"號" ;
			if (Floor != "") Addr = Addr + Floor + "樓" ;
			if (Room != "") Addr = Addr + Room + "室" ;
			return Addr ;
		}

		#region 傳入內容
		/// <summary>
		/// Reads row 0 of Data by column position and throws if the table is empty. Column 4 is
		/// followed by "(含", then Toxic's name for column 6 with amount 7 and unit 5. The pairs 8/9
		/// and 10/11 are appended with "、" only when their amount is neither "0" nor "0.000", and
		/// ")" closes the text.
		/// </summary>
		private string  ChemicalCont ()
		{

			string temp="";
			temp = temp + ds.Tables["Data"].Rows[0].ItemArray[4].ToString()+"(含";
			temp = temp + Toxic(ds.Tables["Data"].Rows[0].ItemArray[6].ToString())+"，"+ds.Tables["Data"].Rows[0].ItemArray[7].ToString()+ds.Tables["Data"].Rows[0].ItemArray[5].ToString();

			// An amount of "0.00" or an empty value is not caught by these two comparisons, so
			// that entry is still appended.
			if(ds.Tables["Data"].Rows[0].ItemArray[9].ToString()!="0" && ds.Tables["Data"].Rows[0].ItemArray[9].ToString()!="0.000")
			{
				temp = temp +"、"+Toxic(ds.Tables["Data"].Rows[0].ItemArray[8].ToString())+"，"+ds.Tables["Data"].Rows[0].ItemArray[9].ToString()+ds.Tables["Data"].Rows[0].ItemArray[5].ToString();
			}

			if(ds.Tables["Data"].Rows[0].ItemArray[11].ToString()!="0" && ds.Tables["Data"].Rows[0].ItemArray[11].ToString()!="0.000")
			{
                temp = temp + "、" + Toxic(ds.Tables["Data"].Rows[0].ItemArray[10].ToString()) + "，" + ds.Tables["Data"].Rows[0].ItemArray[11].ToString() + ds.Tables["Data"].Rows[0].ItemArray[5].ToString();
			}

			temp = temp + ")";

			return temp;
		}
		#endregion

		#region 得到毒化物編碼
		/// <summary>
		/// Looks up CNAME_U in C_TOXIC for the given TOXIC_NO and returns the first row's first
		/// column. A code with no match throws on Rows[0].
		/// </summary>
		private string Toxic (string strToxicNo)
		{

			string StrSql = "";
			StrSql = StrSql + " select CNAME_U as 'Tox' from C_TOXIC  where TOXIC_NO=@ToxicNo";
			SqlDataAdapter da = new SqlDataAdapter ( StrSql , ToxicConn);
			// A null code is sent as an empty string instead of null.
			da.SelectCommand.Parameters.AddWithValue("@ToxicNo", strToxicNo ?? "");
			// This local ds shadows the page's ds field, so the lookup never touches the Data
			// table.
			DataSet ds = new DataSet();
			da.Fill(ds , "Tox");

            return ds.Tables["Tox"].Rows[0].ItemArray[0].ToString();
		}
		#endregion
	}
}
