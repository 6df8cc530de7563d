/*
 * Lets a logged-in company choose a reporting year and period for one toxic substance and permit
 * set. It shows that period's stored monthly operation rows from T_R_SUMMARY_NEW as an HTML grid,
 * with edit buttons leading to UC31-12.aspx. It can also file a "no change" report: one
 * T_R_HANDLE_NEW header row plus one summary row per month. Page_Load fills the labels from the
 * query string ("app" mode) or from a stored header row ("mod" mode), then DateCtrl builds the
 * year and period lists and AddToxicCtr preloads concentration, state and unit. DataShow turns the
 * labels, radio buttons and text boxes into query filters and has strTable emit table fragments
 * into panData; buQ_Click and buNoOP_Click both finish by calling it. State carries between
 * requests through session values, posted dropdown values and the controls' own contents.
 */
using System;
using System.Configuration;
using System.Data.SqlClient;
using System.Drawing;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace ToxicWeb.ToxicUC3.ToxicUC31
{
	/// <summary>
	/// UC31_11 的摘要描述。
	/// </summary>
	public class UC31_11 : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Panel PanApply1;
		protected System.Web.UI.WebControls.DropDownList dlYear;
		protected System.Web.UI.WebControls.DropDownList dlMoth;
		protected System.Web.UI.WebControls.Label labCNO;
		protected System.Web.UI.WebControls.Label labCName;
		protected System.Web.UI.WebControls.Label labAddr;
		protected System.Web.UI.WebControls.Label labTel;
		/// <summary>
		/// Holds the HTML-encoded Aplace text. Later code takes its first 8 characters as the place
		/// number and the text from index 11 onward as the place name, so it must be at least 11
		/// characters long.
		/// </summary>
		protected System.Web.UI.WebControls.Label labPlace;
		/// <summary>
		/// Comma-separated permit numbers. Every consumer sorts its pieces by form: containing "字第"
		/// after the first character, exactly 12 characters, exactly 14 characters, or anything
		/// else. In "mod" mode each number is followed by a comma, so the last split piece is
		/// empty.
		/// </summary>
		protected System.Web.UI.WebControls.Label labPerNo;
		protected System.Web.UI.WebControls.TextBox txtToxicN;
		protected System.Web.UI.WebControls.RadioButton rdoUnitW;
		protected System.Web.UI.WebControls.RadioButton rdoS21;
		protected System.Web.UI.WebControls.RadioButton rdoS22;
		protected System.Web.UI.WebControls.RadioButton rdoS23;
		protected System.Web.UI.WebControls.RadioButton rdoU21;
		protected System.Web.UI.WebControls.RadioButton rdoU22;
		protected System.Web.UI.WebControls.RadioButton rdoU23;
		protected System.Web.UI.WebControls.Button buPrint;
		protected System.Web.UI.WebControls.Panel panData;
		protected System.Web.UI.WebControls.Button buQ;
		protected System.Web.UI.WebControls.Button buNoOP;
		/// <summary>
		/// Pkid of the T_R_HANDLE_NEW row found by DataShow; it is passed to the print redirect and
		/// put into the edit links.
		/// </summary>
		protected System.Web.UI.WebControls.Label labPkid;
		protected System.Web.UI.WebControls.RadioButton rdoUnitV;
		protected System.Web.UI.WebControls.Label labSeason;
		protected System.Web.UI.WebControls.Label labYear;
		/// <summary>
		/// The "app" path uses only the first 5 characters as the toxic number; the "mod" path uses
		/// the whole text.
		/// </summary>
		protected System.Web.UI.WebControls.Label labToxicNO;
		protected System.Web.UI.WebControls.TextBox txtToxicN1;
		protected System.Web.UI.WebControls.TextBox txtToxicN2;
		protected System.Web.UI.WebControls.TextBox txtToxicN3;
		protected System.Web.UI.WebControls.TextBox txtToxicN4;
		/// <summary>
		/// TextBox holding the previous balance. buNoOP_Click parses it as a float, and LastQty and
		/// AddToxicCtr overwrite it.
		/// </summary>
		protected System.Web.UI.WebControls.TextBox labLastQty;
		protected System.Web.UI.WebControls.Label labBoss;
		protected System.Web.UI.WebControls.Label labAppName;
		protected System.Web.UI.WebControls.Label labUnit;
		protected System.Web.UI.WebControls.Panel PanApply2;
	
		/// <summary>
		/// On every request it first checks the session login and redirects when CNO or CName is
		/// missing. The first request fills the form according to Mode, while postbacks only
		/// reselect the posted dropdown values. Client click handlers are attached on every pass.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			Session["PageAction"]="ToxicUC3/ToxicUC31/UC31-1.aspx";

			//若是session="",則判斷登入程序
			if (Session["CNO"] == null ||Session["CName"] == null)
			{
				RegisterStartupScript("Startup","<script>alert('您尚未登入!\n')</script>");
				Response.Redirect("../../Login.aspx");
				return;
			}
		
			if (!IsPostBack)
			{
				// The reader's first row, for the session company and place, supplies address and
				// telephone; it is closed once the labels are filled.
				SqlDataReader dr=Public.DropDownListData(Session["CNO"].ToString(),Session["PlaceNo"].ToString(),"21");
				if ( dr.Read() )
				{
					labAddr.Text=dr["add3"].ToString();
					labTel.Text=dr["contact_tel"].ToString();
				}
			
				labCNO.Text=Session["CNO"].ToString();
				labCName.Text=Session["CName"].ToString();		
				// Encoded because the label renders as HTML. strTable decodes it again before
				// putting the place name into a URL.
				labPlace.Text=Server.HtmlEncode(Request["Aplace"].ToString().Trim());		
				dr.Close();

				// "app" starts a new filing from query-string values, and "mod" reloads a stored
				// header row by Pkid. Any other Mode leaves only the company labels filled.
				switch(Request["Mode"])
				{
					case	"app":
						buQ.Visible=true;
						buQ.Text="確認申報";
						buQ.Attributes.Add("OnClick","return chkInput1()");

						labPerNo.Text=Server.HtmlEncode(Request["Aper_no"].ToString().Trim());

						labToxicNO.Text=Server.HtmlEncode(Request["TNO"].ToString().Trim());
						// Besides the encoded display text, the label gets a value attribute
						// carrying the unencoded TNO.
						labToxicNO.Attributes.Add("value",Request["TNO"].ToString().Trim());
						labBoss.Text=Server.HtmlEncode(Request["TBoss"].ToString().Trim());
						labAppName.Text=Server.HtmlEncode(Request["TAppName"].ToString().Trim());

						// Only a permit text exactly equal to "第四類" sets ToxicKind; any other text
						// clears it.
						if ( labPerNo.Text.Trim()=="第四類" )
							Session["ToxicKind"]="第四類";
						else
							Session["ToxicKind"]="";

						// DateCtrl classifies labPerNo, so it must run after labPerNo is assigned
						// above.
						DateCtrl(1,Request["Aper_no"]);
						AddToxicCtr(1,null);
						break;
					case	"mod":
						buQ.Visible=true;
						buQ.Text="確認修改";
						buQ.Attributes.Add("OnClick","return chkInput2()");

						// The Pkid from the query string selects the header row whose columns
						// repopulate the form.
						SqlConnection cnt=new SqlConnection(ConfigurationSettings.AppSettings["tox_99"]);
						SqlCommand cmd=new SqlCommand();
						cmd.Connection = cnt;
						cmd.Connection.Open();
						cmd.CommandText="Select * From t_r_handle_new where pkid=@pkid";
						cmd.Parameters.Add(new SqlParameter("@pkid",Request["Pkid"]));
						SqlDataReader dr1=cmd.ExecuteReader();
						if ( dr1.Read() )
						{
							// Each non-empty permit column is appended with a trailing comma, and
							// Kind 4 adds "第四類" at the end. For example, per_no P and use_no U
							// give "P,U,", or "P,U,第四類" for Kind 4.
							if ( dr1["per_no"].ToString()!="" )
								labPerNo.Text=labPerNo.Text+dr1["per_no"].ToString()+",";

							if ( dr1["per_no_1"].ToString()!="" )
								labPerNo.Text=labPerNo.Text+dr1["per_no_1"].ToString()+",";

							if ( dr1["per_no1"].ToString()!="" )
								labPerNo.Text=labPerNo.Text+dr1["per_no1"].ToString()+",";
						
							if ( dr1["per_no1_1"].ToString()!="" )
								labPerNo.Text=labPerNo.Text+dr1["per_no1_1"].ToString()+",";

							if ( dr1["use_no"].ToString()!="" )
								labPerNo.Text=labPerNo.Text+dr1["use_no"].ToString()+",";
						
							if ( dr1["Kind"].ToString()=="4" )
								labPerNo.Text=labPerNo.Text+"第四類";

							labToxicNO.Text=dr1["toxic_no"].ToString();
							labBoss.Text=Server.HtmlEncode(dr1["Boss"].ToString());
							labAppName.Text=Server.HtmlEncode(dr1["wname"].ToString());

							// AddToxicCtr must run before DataShow. DataShow reads the radios,
							// text boxes and labYear/labSeason that AddToxicCtr fills from this
							// row.
							DateCtrl(1,labPerNo.Text);
							AddToxicCtr(1,dr1);

							// The confirm button is hidden because the grid is drawn at once for a
							// stored filing.
							buQ.Visible=false;
							panData.Visible=true;
							DataShow();

						}
						
						dr1.Close();

						break;
					default:
						;
						break;
				}

				
			}
			else
			{
				// On postback the items added on the first request are expected to still be in the
				// lists; DateCtrl(2) only reselects the posted values. AddToxicCtr(2,null) changes
				// nothing because it acts only on a reader.
				DateCtrl(2,Request["Aper_no"]);
				AddToxicCtr(2,null);
			}

			// The argument names the concentration form being typed. txtToxicN3 and txtToxicN4
			// share '4' because they are the lower and upper bounds of one range.
			txtToxicN.Attributes.Add("OnClick","clearToxC('1')");
			txtToxicN1.Attributes.Add("OnClick","clearToxC('2')");
			txtToxicN2.Attributes.Add("OnClick","clearToxC('3')");
			txtToxicN3.Attributes.Add("OnClick","clearToxC('4')");
			txtToxicN4.Attributes.Add("OnClick","clearToxC('4')");
			// buNoOP posts back only when chkNoOP returns true.
			buNoOP.Attributes.Add("OnClick","return chkNoOP()");

		}

		#region Web Form 設計工具產生的程式碼
		override protected void OnInit(EventArgs e)
		{
			//
			// 設計工具支援所必須的
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// 此為設計工具支援所必須的方法 - 請勿使用程式碼編輯器修改
		/// 這個方法的內容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.buPrint.Click += new System.EventHandler(this.buPrint_Click);
			this.buQ.Click += new System.EventHandler(this.buQ_Click);
			this.buNoOP.Click += new System.EventHandler(this.buNoOP_Click);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		/// <summary>
		/// Classifies the permit list in labPerNo. With getth 1 it fills dlYear and dlMoth with the
		/// years and periods open for filing and selects the first item; with any other getth it
		/// only reselects the posted values.
		/// </summary>
		private void DateCtrl(int getth,string per_no)
		{

			string	strK="",x2,x3;
			string [] s=null;
			string cc=labPerNo.Text.Trim();
			
			s=cc.Split(new Char[]{','});
			// Every branch breaks, so only the first piece decides strK. It is "1" for a 字第
			// number, "2" for 12 characters, "3" for 14, and "4" otherwise, including an empty
			// labPerNo, which splits into one empty piece.
			for (int i=0;i<s.Length;i++)
			{
				if ( s[i].Trim().IndexOf("字第")>0 )
				{
					strK="1";
					break;
				}
				else
				if ( s[i].Trim().Length==12 )
				{
					strK="2";
					break;
				}
				else
				if ( s[i].Trim().Length==14 )
				{
					strK="3";
					break;
				}
				else
				{
					strK="4";
					break;
				}
			}
			if (getth==1)
			{
				// Session Flag "1" opens four recent years and all periods through fullSeason. The
				// Flag entry must exist, or ToString throws NullReferenceException.
				if ( Session["Flag"].ToString()=="1")
					fullSeason(strK);
				else
				{
					// Converts to the Taiwan (Minguo) calendar year and keeps three digits. In
					// 2024, x2 is "0112" trimmed to "112" (last year) and x3 is "113" (this year);
					// a two-digit result such as 99 stays "099".
					x2="0"+(DateTime.Now.Year-1912);
					x3="0"+(DateTime.Now.Year-1911);
					if ( x2.Length>3 )
						x2=x2.Substring(x2.Length-3,3);
					if ( x3.Length>3 )
						x3=x3.Substring(x3.Length-3,3);

					// Kinds 1 and 2 file quarterly. The window containing today picks the single
					// quarter offered; each window starts just after one SelSeason boundary and
					// includes the next. The last window, from the previous year's Oct 11 boundary
					// to this year's Jan 10 boundary, offers quarter 4 of the previous year (x2).
					if ( strK=="1" || strK=="2" )
					{
						if ( DateTime.Now.Date > Public.SelSeason(DateTime.Now.Year.ToString()+"/01/10") && DateTime.Now.Date <= Public.SelSeason(DateTime.Now.Year.ToString()+"/04/10"))
							seaAdd(x2,x3,strK,"1","1");
						else
						if ( DateTime.Now.Date > Public.SelSeason(DateTime.Now.Year.ToString()+"/04/10") && DateTime.Now.Date <= Public.SelSeason(DateTime.Now.Year.ToString()+"/07/10"))
							seaAdd(x2,x3,strK,"2","1");
						else
						if ( DateTime.Now.Date > Public.SelSeason(DateTime.Now.Year.ToString()+"/07/10") && DateTime.Now.Date <= Public.SelSeason(DateTime.Now.Year.ToString()+"/10/11"))
							seaAdd(x2,x3,strK,"3","1");
						else
						if ( DateTime.Now.Date > Public.SelSeason(DateTime.Now.Year.ToString()+"/10/11") && DateTime.Now.Date <= Public.SelSeason(DateTime.Now.Year.ToString()+"/12/31"))
							seaAdd(x2,x3,strK,"4","1");
						else
						if ( DateTime.Now.Date > Public.SelSeason(DateTime.Now.AddYears(-1).Year.ToString()+"/10/11") && DateTime.Now.Date <= Public.SelSeason(DateTime.Now.Year.ToString()+"/01/10") )
							seaAdd(x2,x3,strK,"4","2");

						// Looks for the session company or the Aplace place among companies with
						// ctype 2 and places whose ctype is not 3, with a null ctype counting as
						// 3. Quotes are doubled because the values are concatenated into the SQL
						// text.
						string strT="select * from (select c_no from op_company where ctype='2' union  select place_no from op_place where isnull(ctype,'3')<>'3' ) A  where c_no in ('";
						strT=strT+Session["CNO"].ToString().Replace("'","''")+"','";
						strT=strT+Request["Aplace"].ToString().Trim().Replace("'","''")+"') ";

						SqlDataReader dr=Public.DataRd(strT);
						// A match also offers the annual period. seaAdd with selK "0" adds its
						// year only when it differs from the year already at index 1.
						if ( dr.Read() )
						{
							if ( DateTime.Now.Date > Public.SelSeason(DateTime.Now.Year.ToString()+"/01/15") && DateTime.Now.Date <= Public.SelSeason(DateTime.Now.Year.ToString()+"/12/31") )
								seaAdd(x3,x3,strK,"5","0");
							else
							if ( DateTime.Now.Date > Public.SelSeason(DateTime.Now.AddYears(-1).Year.ToString()+"/01/15") && DateTime.Now.Date <= Public.SelSeason(DateTime.Now.Year.ToString()+"/01/15") )
								seaAdd(x2,x2,strK,"5","0");
						}
						dr.Close();
					}
					else
					{
						// Kinds 3 and 4 file only annually. After this year's Jan 15 boundary the
						// current year x3 is offered; otherwise the previous year x2.
						if ( DateTime.Now.Date > Public.SelSeason(DateTime.Now.Year.ToString()+"/01/15") && DateTime.Now.Date <= Public.SelSeason(DateTime.Now.Year.ToString()+"/12/31") )
							seaAdd(x2,x3,strK,"5","1");
						else
						if ( DateTime.Now.Date > Public.SelSeason(DateTime.Now.AddYears(-1).Year.ToString()+"/01/15") && DateTime.Now.Date <= Public.SelSeason(DateTime.Now.Year.ToString()+"/01/15") )
							seaAdd(x2,x2,strK,"5","2");
					}
				}

				// Index 0 is the list's initial item. seaAdd and fullSeason place their items from
				// index 1, which assumes each list starts with exactly one item.
				dlYear.SelectedIndex=0;
				dlMoth.SelectedIndex=0;
			}
			else
			{
				// The posted values are read from Request by control name.
				dlYear.SelectedValue=Request["dlYear"];
				dlMoth.SelectedValue=Request["dlMoth"];
			}
		}

		/// <summary>
		/// Appends one year to dlYear and one period to dlMoth. For the year, selK "1" adds strY2
		/// at index 1, "2" adds strY1 at index 1, and "0" adds strY1 at index 2 unless it equals
		/// the year at index 1, which must already exist. For the period, kinds 1 and 2 add the
		/// quarter named by Season at index 1 (Season "5" adds none), and with selK "0" the annual
		/// entry with value "5" at index 2; other kinds add only the annual entry at index 1.
		/// </summary>
		private void seaAdd(string strY1,string strY2,string strKind,string Season,string selK)
		{
			if ( selK=="1" )
			{
				dlYear.Items.Add(strY2);
				dlYear.Items[1].Value=strY2;

			}
			else
			if ( selK=="2" )
			{
				dlYear.Items.Add(strY1);
				dlYear.Items[1].Value=strY1;
			}
			else
			if ( selK=="0")
			{
				// Suppose today is between the Jan 10 and Jan 15 boundaries: index 1 holds x3 for
				// quarter 1, and the annual call passes x2, so x2 is added at index 2. After Jan
				// 15 the annual call passes x3, which matches index 1 and is skipped.
				if ( strY1!=dlYear.Items [1].Value )
				{
					dlYear.Items.Add(strY1);
					dlYear.Items[2].Value=strY1;
				}
			}
	
			if ( strKind=="1" || strKind=="2" )
			{				
				switch(Season)
				{
					case	"1":
						dlMoth.Items.Add("第一季");
						dlMoth.Items[1].Value="1";
						break;
					case	"2":
						dlMoth.Items.Add("第二季");
						dlMoth.Items[1].Value="2";
						break;
					case	"3":
						dlMoth.Items.Add("第三季");
						dlMoth.Items[1].Value="3";
						break;
					case	"4":
						dlMoth.Items.Add("第四季");
						dlMoth.Items[1].Value="4";
						break;
					default:
						;
						break;
				}
				// Writing index 2 assumes the quarter switch above already put a quarter at index
				// 1.
				if ( selK=="0" )
				{
					dlMoth.Items.Add("年報");
					dlMoth.Items[2].Value="5";
				}
			}
			else
			{
				dlMoth.Items.Add("年報");
				dlMoth.Items[1].Value="5";
			}
		}
		/// <summary>
		/// Adds the current Minguo year and the three before it at indices 1 to 4; in 2024 these
		/// are 113, 112, 111 and 110. Kinds 1 and 2 then get all four quarters. Other kinds get one
		/// entry "第五季" whose value "5" is the code the other methods use for the annual period.
		/// </summary>
		private void fullSeason(string strKind)
		{
			
			int i;
			string x1="";

			for (i=0;i<=3;i++)
			{
				x1="0"+(DateTime.Now.Year-(1911+i));
				if ( x1.Length>3 )
					x1=x1.Substring(x1.Length-3,3);
				dlYear.Items.Add(x1);
				dlYear.Items[i+1].Value=x1;
			}
			if ( strKind=="1" || strKind=="2" )
			{
				dlMoth.Items.Add("第一季");
				dlMoth.Items[1].Value="1";
				dlMoth.Items.Add("第二季");
				dlMoth.Items[2].Value="2";
				dlMoth.Items.Add("第三季");
				dlMoth.Items[3].Value="3";
				dlMoth.Items.Add("第四季");
				dlMoth.Items[4].Value="4";
			}
			else
			{
				dlMoth.Items.Add("第五季");
				dlMoth.Items[1].Value="5";
			}
		}
		/// <summary>
		/// Acts only when given a T_R_HANDLE_NEW reader, which happens on the "mod" path. It copies
		/// state, unit, concentration and previous balance into the inputs, then replaces the year
		/// and period dropdowns with labels.
		/// </summary>
		private void AddToxicCtr(int getth,SqlDataReader dr)
		{
			if ( dr!=null )
			{
				// Any stored text other than the three listed leaves all state radios unchecked;
				// the unit switch below behaves the same way.
				switch ( dr["Status"].ToString().Trim())
				{
					case "固態":
						rdoS21.Checked=true;
						break;
					case "液態":
						rdoS22.Checked=true;
						break;
					case "氣態":
						rdoS23.Checked=true;
						break;
					default:
						break;
				}

				switch ( dr["last_unit"].ToString().Trim())
				{
					case "公噸":
						rdoU21.Checked=true;
						break;
					case "公斤":
						rdoU22.Checked=true;
						break;
					case "公克":
						rdoU23.Checked=true;
						break;
					default:
						break;
				}
				int iToW;
				string strUpperW;
				int iToV;
				string strUpperV;
				// Splits consistenc back into the four concentration boxes, reversing how LastQty,
				// DataShow and buNoOP_Click compose it. For example, "5以上%W/W" puts "5" in
				// txtToxicN1, "10至20%V/V" puts "10" and "20" in txtToxicN3 and txtToxicN4, and
				// "3%W/W" puts "3" in txtToxicN. IndexOf > 0 means a marker at the first character
				// does not count.
				if ( dr["consistenc"].ToString().Trim()!="")
				{
					if ( dr["consistenc"].ToString().Trim().IndexOf ("%W/W") >0 || dr["consistenc"].ToString().Trim().IndexOf ("%w/w") >0 )
					{
						if ( dr["consistenc"].ToString().Trim().IndexOf ("以上") >0 )
							txtToxicN1.Text=dr["consistenc"].ToString().Replace("以上%W/W","").Replace("以上%w/w","");
						else
						if ( dr["consistenc"].ToString().Trim().IndexOf ("以下") >0 )
							txtToxicN2.Text=dr["consistenc"].ToString().Replace("以下%W/W","").Replace("以下%w/w","");
						else
						if ( dr["consistenc"].ToString().Trim().IndexOf ("至") >0 )
						{
							// The lower bound is the text before 至. The upper bound is what
							// remains after removing "lower至" and the unit suffix.
							iToW=dr["consistenc"].ToString().Trim().IndexOf ("至");
							txtToxicN3.Text=dr["consistenc"].ToString().Substring(0,iToW);
							strUpperW=dr["consistenc"].ToString().Trim().Replace(txtToxicN3.Text+"至","");
							txtToxicN4.Text=strUpperW.Replace("%W/W","").Replace("%w/w","");
						}
						else
							txtToxicN.Text=dr["consistenc"].ToString().Replace("%W/W","").Replace("%w/w","");
						rdoUnitW.Checked=true;
					}
					else
					if ( dr["consistenc"].ToString().Trim().IndexOf ("%V/V") >0 || dr["consistenc"].ToString().Trim().IndexOf ("%v/v") >0 )
					{
						if ( dr["consistenc"].ToString().Trim().IndexOf ("以上") >0 )
							txtToxicN1.Text=dr["consistenc"].ToString().Replace("以上%V/V","").Replace("以上%v/v","");
						else
						if ( dr["consistenc"].ToString().Trim().IndexOf ("以下") >0 )
							txtToxicN2.Text=dr["consistenc"].ToString().Replace("以下%V/V","").Replace("以下%v/v","");
						else
						if ( dr["consistenc"].ToString().Trim().IndexOf ("至") >0 )
						{
							iToV=dr["consistenc"].ToString().Trim().IndexOf ("至");
							txtToxicN3.Text=dr["consistenc"].ToString().Substring(0,iToV);
							strUpperV=dr["consistenc"].ToString().Trim().Replace(txtToxicN3.Text+"至","");
							txtToxicN4.Text=strUpperV.Replace("%V/V","").Replace("%v/v","");
						}
						else
							txtToxicN.Text=dr["consistenc"].ToString().Replace("%V/V","").Replace("%v/v","");
						rdoUnitV.Checked=true;
					}
					else
						txtToxicN.Text=dr["consistenc"].ToString().Trim();
				}

				labLastQty.Text=dr["LAST_QTY"].ToString().Trim();
		
				// After this labYear is non-empty, which DataShow and strTable use to tell the
				// "mod" path from the "app" path.
				dlYear.Visible=false;
				dlMoth.Visible=false;
				labToxicNO.Visible=true;
				labYear.Visible=true;
				labSeason.Visible=true;

				labYear.Text=dr["year"].ToString().Trim();
				// Season codes 1 to 5 become display labels. DataShow and strTable map these exact
				// texts back to codes, so they must stay identical.
				switch ( dr["Season"].ToString().Trim())
				{
					case "1":
						labSeason.Text="第一季";
						break;
					case "2":
						labSeason.Text="第二季";
						break;
					case "3":
						labSeason.Text="第三季";
						break;
					case "4":
						labSeason.Text="第四季";
						break;
					case "5":
						labSeason.Text="年報";
						break;
					default:
						break;
				}
				labToxicNO.Text=dr["toxic_NO"].ToString().Trim();
			}
		}

		/// <summary>
		/// Finds the most recent stored balance (store_qty) in T_R_Summary_New before the selected
		/// period, for this company, place, toxic number, permit, concentration and state. It puts
		/// the balance in labLastQty, or "0" when no row matches, and writes it into two hidden
		/// inputs.
		/// </summary>
		private void LastQty()
		{
			string strSQL;
			string strTemp="";
			string strTemp1="";
			string strStatus="";
			int tempYear=0;
			string strTempYear="";

			tempYear=int.Parse (dlYear.SelectedValue)-1;
			strTempYear="00"+tempYear.ToString();
			if ( strTempYear.Length >3)
				strTempYear=strTempYear.Substring(strTempYear.Length-3,3);

		
			// Rows are grouped by store_qty and sorted by their highest year, season, month and
			// serial number, so TOP 1 picks the balance whose newest row is latest. The period
			// filter requires both year ≤ selected year and season < selected season.
			strSQL="Select top 1 store_qty,max(serial_no) No,max(Year) Y,Max(Month) M,Max(Season) S from T_R_Summary_New "+
					" Where c_no=@c_no "+
					" and place_no=@place_no "+
					" and toxic_no=@toxic_no"+
					" and store_qty is not null "+
					" and (year<=@year And Season<@season) ";

			
			
			// Here the whole labPerNo text, not a split piece, is classified and compared. Text
			// matching none of the three forms adds no permit filter.
			if (labPerNo.Text.Trim().IndexOf ("字第") >0 )
				strSQL=strSQL+" and (HD_PER_NO=@per_no or HD_PER_NO_1=@per_no) ";
			else
			if ( labPerNo.Text.Trim().Length==12 )
				strSQL=strSQL+" and (HD_PER1_NO=@per_no or HD_PER1_NO_1=@per_no) ";
			else
			if ( labPerNo.Text.Trim().Length==14 )
				strSQL=strSQL+" and (HD_USE_NO=@per_no) ";


			// Later boxes override earlier ones. With txtToxicN1 "5" and a range 10/20 both
			// filled, the text is "10至20". The unit suffix is added, and consistenc filtered, only
			// when a unit radio is checked.
			if ( txtToxicN.Text.Trim()!="" )
				strTemp=txtToxicN.Text.Trim();
			if ( txtToxicN1.Text.Trim()!="" )
				strTemp=txtToxicN1.Text.Trim()+"以上";
			if ( txtToxicN2.Text.Trim()!="" )
				strTemp=txtToxicN2.Text.Trim()+"以下";
			if ( txtToxicN3.Text.Trim()!="" && txtToxicN4.Text.Trim()!="" )
				strTemp=txtToxicN3.Text.Trim()+"至"+txtToxicN4.Text.Trim();
			if ( rdoUnitW.Checked==true )
				strTemp1=strTemp+"%W/W";
			else
			if ( rdoUnitV.Checked==true )
				strTemp1=strTemp+"%V/V";
			if ( strTemp1!="" )
				strSQL=strSQL+" And consistenc=@consistenc ";


			if ( rdoS21.Checked ==true )
				strStatus="固態";
			else
			if ( rdoS22.Checked ==true )
				strStatus="液態";
			else
			if ( rdoS23.Checked ==true )
				strStatus="氣態";

			if ( strStatus!="")
				strSQL=strSQL+" And Status=@status ";

			strSQL=strSQL+"   Group by store_qty order by Y desc ,S desc ,M desc ,NO desc  ";

			SqlConnection cnt=new SqlConnection(ConfigurationSettings.AppSettings["tox_99"]);
			SqlCommand cmd=new SqlCommand();
			cmd.Connection = cnt;
			cmd.Connection.Open();

			cmd.CommandText=strSQL;
			cmd.Parameters.Add(new SqlParameter("@c_no",labCNO.Text));
			// Takes the first 8 characters of the place label and the first 5 of the toxic label,
			// so both labels must be at least that long.
			cmd.Parameters.Add(new SqlParameter("@place_no",labPlace.Text.Substring(0,8)));
			cmd.Parameters.Add(new SqlParameter("@toxic_no",labToxicNO.Text.Substring(0,5)));
			cmd.Parameters.Add(new SqlParameter("@year",dlYear.SelectedValue));
			cmd.Parameters.Add(new SqlParameter("@season",dlMoth.SelectedValue));
			cmd.Parameters.Add(new SqlParameter("@per_no",labPerNo.Text.Trim()));
			// Every parameter is added even when its clause was not appended to the SQL.
			cmd.Parameters.Add(new SqlParameter("@consistenc",strTemp1));
			cmd.Parameters.Add(new SqlParameter("@status",strStatus));
			SqlDataReader dr=cmd.ExecuteReader();

			if ( dr.Read() )
				labLastQty.Text=dr["store_qty"].ToString();
			else
				labLastQty.Text="0";

			dr.Close();
			cmd.Dispose();
			cnt.Close();

			// Both hidden fields carry the same value, concatenated into the markup without
			// quotes.
			Response.Write("<input type=hidden name=LastQty value="+labLastQty.Text+" >");
			Response.Write("<input type=hidden name=LastMQty value="+labLastQty.Text+" >");

		}
		/// <summary>
		/// Renders the period's grid into panData. It builds one WHERE clause for T_R_SUMMARY_NEW
		/// using the HD_ permit columns (strSQL) and a matching one for T_R_HANDLE_NEW (strSQL1).
		/// If a header row exists it lists the stored rows month by month and locks the inputs;
		/// otherwise it draws an empty row with an edit button for each month of the period.
		/// </summary>
		private void DataShow()
		{
			string strSQL="";
			string strSQL1="";
			string strSQL2="";

			string Y="";
			string S="";
			string t1="";
			string tmpA1="";
			string tmpA2="";
			string tmpA3="";
			string tmpA4="";
			string strToxic="";
			string strStatus="";
			string strU;
			int nowM;
			string strAbstract="";
			string [] s1=null;
			int i2=1;


			// Two connections are opened because the per-month reader on cmd stays open while cmd1
			// reads each month's rows. A SqlConnection without multiple active result sets allows
			// only one open reader at a time.
			SqlConnection cnt=new SqlConnection(ConfigurationSettings.AppSettings["tox_99"]);
			SqlConnection cnt1=new SqlConnection(ConfigurationSettings.AppSettings["tox_99"]);
			SqlCommand cmd=new SqlCommand();
			SqlCommand cmd1=new SqlCommand();
			cmd.Connection = cnt;
			cmd.Connection.Open();
			cmd1.Connection = cnt1;
			cmd1.Connection.Open();

			int ss=0;
			int ee=0;

			// ss..ee is the month range of the posted period. Quarter n covers months 3n−2 to 3n,
			// so "2" gives 4 to 6, and "5" (annual) gives 1 to 12. The labSeason switch below
			// overrides this when labSeason holds a known label.
			switch(Request["dlMoth"])
			{
				case "1":
					ss=1;
					ee=3;
					break;
				case "2":
					ss=4;
					ee=6;
					break;
				case "3":
					ss=7;
					ee=9;
					break;
				case "4":
					ss=10;
					ee=12;
					break;
				case "5":
					ss=1;
					ee=12;
					break;
			}
			// A filled labYear marks the "mod" path, which uses the stored year and full toxic
			// number. Otherwise the dropdown year and the first 5 characters are used.
			if ( labYear.Text!="" )
			{
				Y=labYear.Text.Trim();
				t1=labToxicNO.Text.Trim();
			}
			else
			{
				Y=dlYear.SelectedValue;
				t1=labToxicNO.Text.Substring(0,5);
			}
				
			switch (labSeason.Text)
			{
				case "第一季":
					S="1";
					ss=1;
					ee=3;
					break;
				case "第二季":
					S="2";
					ss=4;
					ee=6;
					break;
				case "第三季":
					S="3";
					ss=7;
					ee=9;
					break;
				case "第四季":
					S="4";
					ss=10;
					ee=12;
					break;
				case "年報":
					S="5";
					ss=1;
					ee=12;
					break;
				default:
					// When labSeason holds none of the labels, S comes from dlMoth and ss/ee stay
					// as set from the posted dlMoth.
					S=dlMoth.SelectedValue;
					break;
			}

			strSQL=" Where c_no=@c_no and place_no=@place_no    and Year=@year and season=@season    And toxic_no=@toxic_no " ;
			strSQL1="Select * from t_r_handle_new "+strSQL;
				
			// The first two 字第 numbers go to tmpA1 and tmpA2, the first two 12-character numbers
			// to tmpA3 and tmpA4, and the first 14-character number to strAbstract. Further
			// numbers, "第四類" and the trailing empty piece are ignored. For example,
			// "X字第1號,123456789012,第四類" gives tmpA1 "X字第1號" and tmpA3 "123456789012".
			s1=labPerNo.Text.Trim().Split(new Char[]{','});
			for (int i=0;i<s1.Length;i++)
				if ( s1[i].Trim().IndexOf ("字第") >0 )
				{
					if ( tmpA1=="" )
						tmpA1=s1[i].Trim();
					else
					if ( tmpA2=="" )
						tmpA2=s1[i].Trim();
				}
				else
				if ( s1[i].Trim().Length==12 )
				{
					if ( tmpA3=="" )
						tmpA3=s1[i].Trim();
					else
					if ( tmpA4=="" )
						tmpA4=s1[i].Trim();
				}
				else
				if ( s1[i].Trim().Length==14 )
				{
					if ( strAbstract=="" )
						strAbstract=s1[i].Trim();
				}	

			// Each number found adds the same condition to both queries: HD_ columns for the
			// summary table, per_/use_ columns for the header table. A 12-character number may sit
			// in either of its two slots.
			if ( tmpA1!="" )
			{
				strSQL=strSQL+" and HD_PER_NO=@per_no ";
				strSQL1=strSQL1+" and per_no=@per_no  ";
			}
			if ( tmpA2!="" )
			{
				strSQL=strSQL+" and HD_PER_NO_1=@per_no_1 ";
				strSQL1=strSQL1+" and per_no_1=@per_no_1  ";
			}

			if ( tmpA3!="" )
			{
				strSQL=strSQL+" and (HD_PER1_NO=@per_no1 or HD_PER1_NO_1=@per_no1) "; 
				strSQL1=strSQL1+" and (per_no1=@per_no1 or per_no1_1=@per_no1) ";
			}
			if ( tmpA4!="" )
			{
				strSQL=strSQL+" and (HD_PER1_NO_1=@per_no1_1 or HD_PER1_NO=@per_no1_1) ";
				strSQL1=strSQL1+" and (per_no1_1=@per_no1_1 or per_no1=@per_no1_1)  ";
			}
			if ( strAbstract !="" )
			{
				strSQL=strSQL+" and HD_USE_NO=@use_no ";
				strSQL1=strSQL1+" and USE_NO=@use_no  ";
			}

			// Composed as in LastQty: later boxes win, and consistenc is filtered only when a unit
			// radio gives a suffix, so strToxic+strU is compared with the stored text.
			if ( txtToxicN.Text.Trim()!="" )
				strToxic=txtToxicN.Text.Trim();
			if ( txtToxicN1.Text.Trim()!="" )
				strToxic=txtToxicN1.Text.Trim()+"以上";
			if ( txtToxicN2.Text.Trim()!="" )
				strToxic=txtToxicN2.Text.Trim()+"以下";
			if ( txtToxicN3.Text.Trim()!="" && txtToxicN4.Text.Trim()!="" )
				strToxic=txtToxicN3.Text.Trim()+"至"+txtToxicN4.Text.Trim();
			if ( rdoUnitW.Checked==true )
				strU="%W/W";
			else
			if ( rdoUnitV.Checked==true )
				strU="%V/V";
			else
				strU="";

			if ( rdoS21.Checked ==true )
				strStatus="固態";
			else
			if ( rdoS22.Checked ==true )
				strStatus="液態";
			else
			if ( rdoS23.Checked ==true )
				strStatus="氣態";
			else
				strStatus="";

			if ( strU!="" )
			{
				strSQL=strSQL+" And consistenc=@consistenc ";
				strSQL1=strSQL1+" and consistenc=@consistenc  ";
			}
			if ( strStatus!="" )
			{
				strSQL=strSQL+" And Status=@status ";
				strSQL1=strSQL1+" and Status=@status  ";
			}

			// Counts the rows in each month; strTable uses the count C as the row span of that
			// month's first row.
			strSQL2=" Select month,count(*) C from t_r_summary_new "+strSQL+" Group by Month Order by Month ";

			// Both commands get identical parameters, so either SQL text can run on either
			// command. @month starts empty and is set on cmd1 for each month.
			SqlCommand [] cmds=new SqlCommand[]{cmd,cmd1};
			for (int k=0;k<cmds.Length;k++)
			{
				cmds[k].Parameters.Add(new SqlParameter("@c_no",labCNO.Text));
				cmds[k].Parameters.Add(new SqlParameter("@place_no",labPlace.Text.Substring(0,8)));
				cmds[k].Parameters.Add(new SqlParameter("@year",Y));
				cmds[k].Parameters.Add(new SqlParameter("@season",S));
				cmds[k].Parameters.Add(new SqlParameter("@toxic_no",t1));
				cmds[k].Parameters.Add(new SqlParameter("@per_no",tmpA1));
				cmds[k].Parameters.Add(new SqlParameter("@per_no_1",tmpA2));
				cmds[k].Parameters.Add(new SqlParameter("@per_no1",tmpA3));
				cmds[k].Parameters.Add(new SqlParameter("@per_no1_1",tmpA4));
				cmds[k].Parameters.Add(new SqlParameter("@use_no",strAbstract));
				cmds[k].Parameters.Add(new SqlParameter("@consistenc",strToxic+strU));
				cmds[k].Parameters.Add(new SqlParameter("@status",strStatus));
				cmds[k].Parameters.Add(new SqlParameter("@month",""));
			}

			cmd.CommandText=strSQL1;
			SqlDataReader dr=cmd.ExecuteReader();
			// A header row means the period is already filed: its pkid is kept, printing is
			// offered, "no change" is hidden and every input is locked.
			if ( dr.Read() )
			{
				nowM=0;
				labPkid.Text=dr["Pkid"].ToString();
				buPrint.Visible=true;
				buNoOP.Visible=false;

				txtToxicN.BackColor=Color.Gray;
				txtToxicN.ReadOnly=true;
				txtToxicN1.BackColor=Color.Gray;
				txtToxicN1.ReadOnly=true;
				txtToxicN2.BackColor=Color.Gray;
				txtToxicN2.ReadOnly=true;
				txtToxicN3.BackColor=Color.Gray;
				txtToxicN3.ReadOnly=true;
				txtToxicN4.BackColor=Color.Gray;
				txtToxicN4.ReadOnly=true;
				labLastQty.BackColor=Color.Gray;
				labLastQty.ReadOnly=true;
				rdoUnitW.Enabled=false;
				rdoUnitV.Enabled=false;
				rdoU21.Enabled=false;
				rdoU22.Enabled=false;
				rdoU23.Enabled=false;
				rdoS21.Enabled=false;
				rdoS22.Enabled=false;
				rdoS23.Enabled=false;

				// strTable kinds: 1 is the header, 2 an empty month row, 3 the closing tag, 4 a
				// month's first stored row and 5 its later rows.
				panData.Controls.Add(new LiteralControl(strTable("1","",null,Y,S)));
				dr.Close();

				// The header reader must be closed before cmd runs again, since its connection
				// holds only one open reader.
				cmd.CommandText=strSQL2;
				dr=cmd.ExecuteReader();
				while (dr.Read())
				{
					nowM=int.Parse(dr["Month"].ToString());
					// In each month the first row uses kind 4 with the month's count as row span;
					// later rows use kind 5, numbered from 2. A month with C = 3 gives one
					// spanning row, then rows numbered 2 and 3.
					strSQL2=" Select * from t_r_summary_new "+strSQL+" And Month=@month Order by year,season,month,serial_no ";
					cmd1.CommandText=strSQL2;
					cmd1.Parameters["@month"].Value=dr["Month"].ToString();

					SqlDataReader dr1=cmd1.ExecuteReader();
					i2=1;
					while (dr1.Read())
					{
						if ( i2==1 )
						{
							panData.Controls.Add(new LiteralControl(strTable("4",dr["C"].ToString(),dr1,Y,S)));
							i2=i2+1;
						}
						else
						{
							panData.Controls.Add(new LiteralControl(strTable("5",i2.ToString(),dr1,Y,S)));
							i2=i2+1;
						}
					}
					dr1.Close();
					cmd1.Dispose();
				}
				// Months after the last month that returned rows, up to ee, get empty rows.
				// Quarter 2 with rows only in month 4 adds empty rows for months 5 and 6.
				if ( nowM<ee)
				{
					for (int i=nowM+1;i<=ee;i++)
						panData.Controls.Add(new LiteralControl(strTable("2",i.ToString(),null,Y,S)));
				}
				cmd.Dispose();
				panData.Controls.Add(new LiteralControl(strTable("3","",null,Y,S)));
			}
			else
			{
				buPrint.Visible=false;
				buNoOP.Visible=true;
				panData.Controls.Add(new LiteralControl(strTable("1","",null,Y,S)));
				
				// With no header row, every month ss..ee gets an empty row whose edit button opens
				// that month.
				for (int i=ss;i<=ee;i++)
					panData.Controls.Add(new LiteralControl(strTable("2",i.ToString(),null,Y,S)));
				
				panData.Controls.Add(new LiteralControl(strTable("3","",null,Y,S)));

				buPrint.Visible=false;

			}
			dr.Close();
			cnt.Close();
			cnt1.Close();
		}

		/// <summary>
		/// Returns one HTML fragment chosen by Kind. M is the month for kind 2, the row span for
		/// kind 4 and the row number for kind 5. dr is the current T_R_SUMMARY_NEW row for kinds 4
		/// and 5, and HY/HS are the year and season put into kind 2 links.
		/// </summary>
		private string strTable(string Kind,string M,SqlDataReader dr,string HY,string HS)
		{

			string strTBL="";

			string No="";
			string NoChange="";
			string Manu="";
			string Imp="";
			string Exp="";
			string Buy="";
			string Sell="";
			string useX="";
			string Save="";
			string Pick="";
			string Junk="";
			string AllotIn="";
			string AllotOut="";
			string TransIn="";
			string TransOut="";
			string Other="";
			string Other1="";

			string tmp2="";
			string strU="";
			string [] strT=new string[4];


			// strT[1] holds the concentration, strT[2] the state and strT[3] the unit, built the
			// same way as in DataShow; the edit page receives them in the query string. strU holds
			// the unit suffix.
			if (txtToxicN.Text.Trim()!="" )
				strT[1]=txtToxicN.Text.Trim();
			if (txtToxicN1.Text.Trim()!="" )
				strT[1]=txtToxicN1.Text.Trim()+"以上";
			if (txtToxicN2.Text.Trim()!="" )
				strT[1]=txtToxicN2.Text.Trim()+"以下";
			if ( txtToxicN3.Text.Trim()!="" && txtToxicN4.Text.Trim()!="" )
				strT[1]=txtToxicN3.Text.Trim()+"至"+txtToxicN4.Text.Trim();
			if ( rdoUnitW.Checked == true )
				strU="%W/W";
			if ( rdoUnitV.Checked == true )
				strU="%V/V";
			
			if ( rdoS21.Checked == true )
				strT[2]="固態";
			else
			if ( rdoS22.Checked == true )
				strT[2]="液態";
			else
			if ( rdoS23.Checked == true )
				strT[2]="氣態";
	
			if ( rdoU21.Checked == true )
				strT[3]="公噸";
			else
			if ( rdoU22.Checked == true )
				strT[3]="公斤";
			else
			if ( rdoU23.Checked == true )
				strT[3]="公克";
			
			#region "csDom"

			switch (Kind)
			{
				case "1":
					strTBL=" <table borderColor=#eef7ff height=0% cellSpacing=0 cellPadding=0 width=100% border=1> \n"+
						" <tr vAlign=middle align=center> \n" +
						"    <td width=16 rowSpan=5 bgColor=#c0e0e0>月份</td> \n" +
						"    <td width=16 rowSpan=5 bgColor=#c0e0e0>列號</td> \n" +
						"    <td bgColor=#c0e0e0 colSpan=16 height=10>運作 </td> \n" +
						"    <td bgColor=#c0e0e0>結餘量</td> \n" +
						"    <td bgColor=#c0e0e0 colSpan=2>毒化物來源或去向 <a id=Hyperlink2 href=\"../../IncFile/OPHelpFlow.htm\" target=blank style=color:red;width:24px;>說明</a></td> \n" +
						"    <td width=82 rowSpan=5 bgColor=#c0e0e0><p>備註</p> \n" +
						"        <p class=style7 align=justify>若您輸入之結餘量與系統計算值不符，請填寫說明。</p></td> \n" +
						"    <td width=74 rowSpan=5 align=center bgColor=#e2c7c7>&nbsp;</td> \n" +
						"  </tr> \n" +
						"  <tr> \n" +
						"    <td align=center bgColor=#c1ffc1 colSpan=15 height=10%>行為 <a id=HyperLink1 href=\"../../IncFile/OPHelp.htm\" target=blank style=color:red;width:24px;>說明</a></td> \n" +
						"    <td align=center width=45 bgColor=#ffff99 rowSpan=4>重量<br> \n" +"    </td> \n" +
						"    <td align=center width=45 bgColor=#c1e0ff rowSpan=4>重量<br> \n" +"    </td> \n" +
						"    <td align=center width=140 bgColor=#ffe8f3 rowSpan=4>流向公司<br>名稱</td> \n" +
						"    <td align=center width=140 bgColor=#ffe8f3 rowSpan=4>許可證字號/<br> \n" +"      登記備查號碼/<br> \n" +
							"      核可號碼/<br> \n" +
							"      地址</td> \n" +
						"  </tr> \n" +
						"  <tr> \n" +
						"    <td width=26 rowspan=3 align=center bgColor=#ffcc99>運作<br>(量)<br>無變動</td> \n" +
						"    <td width=13 rowspan=3 align=center bgColor=#ffcc99>製造</td> \n" +
						"    <td width=15 rowspan=3 align=center bgColor=#ffcc99>輸入</td> \n" +
						"    <td width=17 rowspan=3 align=center bgColor=#ffcc99>輸出</td> \n" +
						"    <td colSpan=2 rowspan=2 align=center bgColor=#ff9966>買賣</td> \n" +
						"    <td width=13 rowspan=3 align=center bgColor=#ffcc99>使用</td> \n" +
						"    <td colSpan=2 rowspan=2 align=center bgColor=#ff9966>倉貯</td> \n" +
						"    <td width=19 rowspan=3 align=center bgColor=#ffcc99>廢棄</td> \n" +
						"    <td height=10% colSpan=5 align=center bgColor=#ffcc99>其他</td> \n" +
						"  </tr> \n" +
						"  <tr> \n" +
						"    <td height=10% colSpan=2 align=center bgColor=#ff9966 >調撥</td> \n" +
						"    <td align=center bgColor=#ff9966 colSpan=2>轉讓</td> \n" +
						"    <td align=center width=39 bgColor=#ffcc99 rowSpan=2>除前述行為外的作為</td> \n" +
						"  </tr> \n" +
						"  <tr> \n" +
						"    <td align=center width=34 bgColor=#ffcc99 height=53%>其他(購買)</td> \n" +
						"    <td align=center width=32 bgColor=#ffcc99>販賣(賣出)</td> \n" +
						"    <td align=center width=30 bgColor=#ffcc99 >貯存(寄倉)</td> \n" +
						"    <td align=center width=29 bgColor=#ffcc99 >其他(提貨)</td> \n" +
						"    <td align=center width=17 bgColor=#ffcc99>撥入</td> \n" +
						"    <td align=center width=20 bgColor=#ffcc99 >撥出</td> \n" +
						"    <td align=center width=13 bgColor=#ffcc99>轉入</td> \n" +
						"    <td align=center width=16 bgColor=#ffcc99>轉出</td> \n" +
						"  </tr> \n";

					break;
				case "2":

					string button;
					// Builds the edit link to UC31-12.aspx. Place name, boss and applicant are
					// HTML-decoded, because the labels hold encoded text, and then URL-encoded.
					// The &#39; entities quote the URL inside the unquoted OnClick attribute. The
					// "mod" path sends the full toxic number, the other path its first 5
					// characters.
					if (labYear.Text!="")
						button="location.href=&#39;UC31-12.aspx?Pkid="+labPkid.Text+"&Year="+Server.UrlEncode(HY)+"&Season="+Server.UrlEncode(HS)+"&Month="+Server.UrlEncode(M.Trim())+"&ToxicNo="+Server.UrlEncode(labToxicNO.Text)+"&CNo="+Server.UrlEncode(labCNO.Text)+"&PlaceNo="+Server.UrlEncode(labPlace.Text.Substring(0,8))+"&PName="+Server.UrlEncode(HttpUtility.HtmlDecode(labPlace.Text.Substring(11,labPlace.Text.Length-11)))+"&PerNO="+Server.UrlEncode(labPerNo.Text)+"&toxicC="+Server.UrlEncode(strT[1]+strU)+"&Status="+Server.UrlEncode(strT[2])+"&Unit="+Server.UrlEncode(strT[3])+"&TBoss="+Server.UrlEncode(HttpUtility.HtmlDecode(labBoss.Text.Trim()))+"&TAppName="+Server.UrlEncode(HttpUtility.HtmlDecode(labAppName.Text.Trim()))+"&LQty="+Server.UrlEncode(labLastQty.Text)+"&#39;" ;
					else
						button="location.href=&#39;UC31-12.aspx?Pkid="+labPkid.Text+"&Year="+Server.UrlEncode(HY)+"&Season="+Server.UrlEncode(HS)+"&Month="+Server.UrlEncode(M.Trim())+"&ToxicNo="+Server.UrlEncode(labToxicNO.Text.Substring(0,5))+"&CNo="+Server.UrlEncode(labCNO.Text)+"&PlaceNo="+Server.UrlEncode(labPlace.Text.Substring(0,8))+"&PName="+Server.UrlEncode(HttpUtility.HtmlDecode(labPlace.Text.Substring(11,labPlace.Text.Length-11)))+"&PerNO="+Server.UrlEncode(labPerNo.Text)+"&toxicC="+Server.UrlEncode(strT[1]+strU)+"&Status="+Server.UrlEncode(strT[2])+"&Unit="+Server.UrlEncode(strT[3])+"&TBoss="+Server.UrlEncode(HttpUtility.HtmlDecode(labBoss.Text.Trim()))+"&TAppName="+Server.UrlEncode(HttpUtility.HtmlDecode(labAppName.Text.Trim()))+"&LQty="+Server.UrlEncode(labLastQty.Text)+"&#39;" ;

					strTBL=" <TR vAlign=center align=middle> \n"+ 


						" <TD vAlign=center align=middle bgColor=#c0e0e0>"+M +"</TD>\n "+ 
						" <TD vAlign=center align=middle bgColor=#c0e0e0>&nbsp;</TD>\n "+
						" <TD vAlign=center align=middle bgColor=#ffcc99>&nbsp;</TD>   \n"+
						" <TD vAlign=center align=middle bgColor=#ffcc99>&nbsp;</TD>\n "+
						" <TD vAlign=center align=middle bgColor=#ffcc99>&nbsp;</TD>   \n"+ 
						" <TD vAlign=center align=middle bgColor=#ffcc99>&nbsp;</TD>\n "+
						" <TD vAlign=center align=middle bgColor=#ffcc99>&nbsp;</TD>\n "+ 
						" <TD vAlign=center align=middle bgColor=#ffcc99>&nbsp;</TD>\n "+ 
						" <TD vAlign=center align=middle bgColor=#ffcc99>&nbsp;</TD>\n "+ 
						" <TD vAlign=center align=middle bgColor=#ffcc99>&nbsp;</TD>\n "+ 
						" <TD vAlign=center align=middle bgColor=#ffcc99>&nbsp;</TD>   \n"+ 
						" <TD vAlign=center align=middle bgColor=#ffcc99>&nbsp;</TD>  \n "+ 
						" <TD vAlign=center align=middle bgColor=#ffcc99>&nbsp;</TD>   "+
						" <TD vAlign=center align=middle bgColor=#ffcc99>&nbsp;</TD>  \n "+ 
						" <TD vAlign=center align=middle bgColor=#ffcc99>&nbsp;</TD>   "+
						" <TD vAlign=center align=middle bgColor=#ffcc99>&nbsp;</TD>   "+
						" <TD vAlign=center align=middle bgColor=#ffcc99>&nbsp;</TD>   "+
						" <TD vAlign=center align=middle bgColor=#ffff99>&nbsp;</TD>   "+ 
						" <TD vAlign=center align=middle bgColor=#c1e0ff>&nbsp;</TD>   "+ 
						" <TD vAlign=center align=middle bgColor=#ffe8f3>&nbsp;</TD>   \n "+
						" <TD vAlign=center align=middle bgColor=#ffe8f3>&nbsp;</TD>   \n "+ 
						" <TD vAlign=center align=middle bgColor=#c0e0e0>&nbsp;</TD>   \n "+ 
						" <TD vAlign=center align=middle bgColor=#e2c7c7><INPUT name=Edit"+M.Trim()+" type=button value=編輯 OnClick="+button.Trim()+"></TD></TR>\n" ;
					break;
				case "3":
					strTBL="</table>\n";
					break;
				case "4":

					// other_desc selects which mark column gets the check mark "ˇ". The four
					// free-form kinds also show their text under the mark; unknown text marks
					// nothing.
					Other=dr["other_desc"].ToString().Trim();
					switch (Other)
					{
						case	"運作量無變動":
							NoChange="ˇ";
							break;
						case	"購買":
						case	"購入":
							Buy="ˇ";
							break;
						case	"提貨":
							Pick="ˇ";
							break;
						case	"撥入":
							AllotIn="ˇ";
							break;
						case	"撥出":
							AllotOut="ˇ";
							break;
						case	"轉入":
							TransIn="ˇ";
							break;
						case	"轉出":
							TransOut="ˇ";
							break;
						case	"運送損失":
							Other1="ˇ<BR>運送損失";
							break;
						case	"退貨":
							Other1="ˇ<BR>退貨";
							break;
						case	"盤點":
							Other1="ˇ<BR>盤點";
							break;
						case	"其他":
							Other1="ˇ<BR>其他";
							break;
						default:
							break;
					}

					// A quantity column is marked when its text is non-empty. DBNull.ToString()
					// returns "", so null columns stay unmarked.
					if ( dr["MAKE_QTY"].ToString()!="" )
						Manu="ˇ";
					if ( dr["import_qty"].ToString()!="" )
						Imp="ˇ";
					if ( dr["export_qty"].ToString()!="" )
						Exp="ˇ";
					if ( dr["sell_qty"].ToString()!="" )
						Sell="ˇ";
					if ( dr["use_qty"].ToString()!="" )
						useX="ˇ";
					if ( dr["save_qty"].ToString()!="" )
						Save="ˇ";
					if ( dr["junk_qty"].ToString()!="" )
						Junk="ˇ";

					// The weight cell joins eight quantities with commas in a fixed order, and
					// empty ones keep their slots: only use_qty 5 gives ",,,,5,,,".
					No=dr["MAKE_QTY"].ToString().Trim()+","+
						dr["import_qty"].ToString().Trim()+","+
						dr["export_qty"].ToString().Trim()+","+
						dr["sell_qty"].ToString().Trim()+","+
						dr["use_qty"].ToString().Trim()+","+
						dr["save_qty"].ToString().Trim()+","+
						dr["junk_qty"].ToString().Trim()+","+
						dr["other_qty"].ToString().Trim();

					// Underscores in stored permit fields become spaces, or " ," for per_no_mak.
					// The fields are joined by commas and HTML-encoded when written into the cell.
					tmp2=dr["per_no_mak"].ToString().Trim().Replace("_"," ,")+","+
						dr["per_no_imp"].ToString().Trim().Replace("_"," ")+","+
						dr["per_no_sel"].ToString().Trim().Replace("_"," ")+","+
						dr["use_goal_c"].ToString().Trim().Replace("_"," ")+","+
						dr["per_no_exp"].ToString().Trim().Replace("_"," ")+","+
						dr["per_no_sav"].ToString().Trim().Replace("_"," ")+","+
						dr["per_no_oth"].ToString().Trim().Replace("_"," ");


					// The "mod" path turns the season label back into its code through the Replace
					// chain. The other path takes year and season from the dropdowns.
					if ( labYear.Text!="")
						button="location.href=&#39;UC31-12.aspx?Pkid="+labPkid.Text+"&Year="+labYear.Text+"&Season="+Server.UrlEncode(labSeason.Text
							.Replace("第一季","1")
							.Replace("第二季","2")
							.Replace("第三季","3")
							.Replace("第四季","4")
							.Replace("年報","5"))
							+"&Month="+dr["Month"].ToString().Trim()+"&ToxicNo="+Server.UrlEncode(labToxicNO.Text)+"&CNo="+Server.UrlEncode(labCNO.Text)+"&PlaceNo="+Server.UrlEncode(labPlace.Text.Substring(0,8))+"&PName="+Server.UrlEncode(HttpUtility.HtmlDecode(labPlace.Text.Substring(11,labPlace.Text.Length-11)))+"&PerNO="+Server.UrlEncode(labPerNo.Text)+"&toxicC="+Server.UrlEncode(strT[1]+strU)+"&Status="+Server.UrlEncode(strT[2])+"&Unit="+Server.UrlEncode(strT[3])+"&TBoss="+Server.UrlEncode(HttpUtility.HtmlDecode(labBoss.Text.Trim()))+"&TAppName="+Server.UrlEncode(HttpUtility.HtmlDecode(labAppName.Text.Trim()))+"&LQty="+Server.UrlEncode(labLastQty.Text)+"&#39;" ;
					else
						button="location.href=&#39;UC31-12.aspx?Pkid="+labPkid.Text+"&Year="+Server.UrlEncode(dlYear.SelectedValue)+"&Season="+Server.UrlEncode(dlMoth.SelectedValue)+"&Month="+Server.UrlEncode(dr["Month"].ToString().Trim())+"&ToxicNo="+Server.UrlEncode(labToxicNO.Text.Substring(0,5))+"&CNo="+Server.UrlEncode(labCNO.Text)+"&PlaceNo="+Server.UrlEncode(labPlace.Text.Substring(0,8))+"&PName="+Server.UrlEncode(HttpUtility.HtmlDecode(labPlace.Text.Substring(11,labPlace.Text.Length-11)))+"&PerNO="+Server.UrlEncode(labPerNo.Text)+"&toxicC="+Server.UrlEncode(strT[1]+strU)+"&Status="+Server.UrlEncode(strT[2])+"&Unit="+Server.UrlEncode(strT[3])+"&TBoss="+Server.UrlEncode(HttpUtility.HtmlDecode(labBoss.Text.Trim()))+"&TAppName="+Server.UrlEncode(HttpUtility.HtmlDecode(labAppName.Text.Trim()))+"&LQty="+Server.UrlEncode(labLastQty.Text)+"&#39;" ;
 
					// The month cell and the edit cell span M rows, so the kind 5 rows for the
					// same month sit beside them.
					strTBL=" <TR vAlign=center align=middle>\n"+
						"   <TD rowspan="+M+" align=middle vAlign=center bgColor=#c0e0e0>"+dr["Month"].ToString()+"</TD>   \n"+
						"   <TD vAlign=center align=middle bgColor=#c0e0e0>1</TD>\n"+
						"   <TD vAlign=center align=middle bgColor=#ffcc99>"+NoChange+"&nbsp;</TD>\n"+
						"   <TD vAlign=center align=middle bgColor=#ffcc99>"+Manu+"&nbsp;</TD>\n"+
						"   <TD vAlign=center align=middle bgColor=#ffcc99>"+Imp+"&nbsp;</TD>\n"+
						"   <TD vAlign=center align=middle bgColor=#ffcc99>"+Exp+"&nbsp;</TD>\n"+
						"   <TD vAlign=center align=middle bgColor=#ffcc99>"+Buy+"&nbsp;</TD>\n"+
						"   <TD vAlign=center align=middle bgColor=#ffcc99>"+Sell+"&nbsp;</TD>\n"+
						"   <TD vAlign=center align=middle bgColor=#ffcc99>"+useX+"&nbsp;</TD>\n"+ 
						"   <TD vAlign=center align=middle bgColor=#ffcc99>"+Save+"&nbsp;</TD>\n"+
						"   <TD vAlign=center align=middle bgColor=#ffcc99>"+Pick+"&nbsp;</TD>\n"+
						"   <TD vAlign=center align=middle bgColor=#ffcc99>"+Junk+"&nbsp;</TD>\n"+
						"   <TD vAlign=center align=middle bgColor=#ffcc99>"+AllotIn+"&nbsp;</TD>\n"+
						"   <TD vAlign=center align=middle bgColor=#ffcc99>"+AllotOut+"&nbsp;</TD>\n"+
						"   <TD vAlign=center align=middle bgColor=#ffcc99>"+TransIn+"&nbsp;</TD>\n"+
						"   <TD vAlign=center align=middle bgColor=#ffcc99>"+TransOut+"&nbsp;</TD>\n"+
						"   <TD vAlign=center align=middle bgColor=#ffcc99>"+Other1+"&nbsp;</TD>\n"+
						"   <TD vAlign=center align=middle bgColor=#ffff99>"+No+"&nbsp;</TD>\n"+
						"   <TD vAlign=center align=middle bgColor=#c1e0ff>"+dr["store_qty"].ToString()+"&nbsp;</TD>\n"+
						"   <TD vAlign=center align=middle bgColor=#ffe8f3>"+HttpUtility.HtmlEncode(dr["targetplace"].ToString())+"&nbsp;</TD>\n"+ 
						"   <TD vAlign=center align=middle bgColor=#ffe8f3>"+HttpUtility.HtmlEncode(tmp2)+"&nbsp;</TD>\n"+
						"   <TD vAlign=center align=middle bgColor=#c0e0e0>"+HttpUtility.HtmlEncode(dr["notes"].ToString().Trim())+"&nbsp;</TD>\n"+
						"   <TD rowspan="+M+" align=middle vAlign=center bgColor=#e2c7c7><INPUT name=Edit"+dr["Month"].ToString().Trim()+" type=button value=編輯 OnClick="+button.Trim()+"></TD>\n"+
						"   </TR>\n";
					break;
				case "5":
					// Same marks and columns as kind 4, but without the spanned month and edit
					// cells. M fills the row-number cell, and use_desc is appended to the permit
					// text.
					Other=dr["other_desc"].ToString().Trim();
					switch (Other)
					{
						case	"運作量無變動":
							NoChange="ˇ";
							break;
						case	"購買":
							Buy="ˇ";
							break;
						case	"提貨":
							Pick="ˇ";
							break;
						case	"撥入":
							AllotIn="ˇ";
							break;
						case	"撥出":
							AllotOut="ˇ";
							break;
						case	"轉入":
							TransIn="ˇ";
							break;
						case	"轉出":
							TransOut="ˇ";
							break;
						case	"運送損失":
							Other1="ˇ<BR>運送損失";
							break;
						case	"退貨":
							Other1="ˇ<BR>退貨";
							break;
						case	"盤點":
							Other1="ˇ<BR>盤點";
							break;
						case	"其他":
							Other1="ˇ<BR>其他";
							break;
						default:
							break;

					}

					if ( dr["MAKE_QTY"].ToString()!="" )
						Manu="ˇ";
					if ( dr["import_qty"].ToString()!="" )
						Imp="ˇ";
					if ( dr["export_qty"].ToString()!="" )
						Exp="ˇ";
					if ( dr["sell_qty"].ToString()!="" )
						Sell="ˇ";
					if ( dr["use_qty"].ToString()!="" )
						useX="ˇ";
					if ( dr["save_qty"].ToString()!="" )
						Save="ˇ";
					if ( dr["junk_qty"].ToString()!="" )
						Junk="ˇ";

					No=dr["MAKE_QTY"].ToString().Trim()+","+
						dr["import_qty"].ToString().Trim()+","+
						dr["export_qty"].ToString().Trim()+","+
						dr["sell_qty"].ToString().Trim()+","+
						dr["use_qty"].ToString().Trim()+","+
						dr["save_qty"].ToString().Trim()+","+
						dr["junk_qty"].ToString().Trim()+","+
						dr["other_qty"].ToString().Trim();

					tmp2=dr["per_no_mak"].ToString().Trim().Replace("_"," ,")+","+
						dr["per_no_imp"].ToString().Trim().Replace("_"," ")+","+
						dr["per_no_sel"].ToString().Trim().Replace("_"," ")+","+
						dr["use_goal_c"].ToString().Trim().Replace("_"," ")+","+
						dr["per_no_exp"].ToString().Trim().Replace("_"," ")+","+
						dr["per_no_sav"].ToString().Trim().Replace("_"," ")+","+
						dr["per_no_oth"].ToString().Trim().Replace("_"," ")+","+
						dr["use_desc"].ToString().Trim().Replace("_"," ");

					strTBL=" <TR vAlign=center align=middle>\n"+
						"   <TD vAlign=center align=middle bgColor=#c0e0e0>"+M+"</TD>\n"+
						"   <TD vAlign=center align=middle bgColor=#ffcc99>"+NoChange+"&nbsp;</TD>\n"+
						"   <TD vAlign=center align=middle bgColor=#ffcc99>"+Manu+"&nbsp;</TD>\n"+
						"   <TD vAlign=center align=middle bgColor=#ffcc99>"+Imp+"&nbsp;</TD>\n"+
						"   <TD vAlign=center align=middle bgColor=#ffcc99>"+Exp+"&nbsp;</TD>\n"+
						"   <TD vAlign=center align=middle bgColor=#ffcc99>"+Buy+"&nbsp;</TD>\n"+
						"   <TD vAlign=center align=middle bgColor=#ffcc99>"+Sell+"&nbsp;</TD>\n"+
						"   <TD vAlign=center align=middle bgColor=#ffcc99>"+useX+"&nbsp;</TD>\n"+
						"   <TD vAlign=center align=middle bgColor=#ffcc99>"+Save+"&nbsp;</TD>\n"+
						"   <TD vAlign=center align=middle bgColor=#ffcc99>"+Pick+"&nbsp;</TD>\n"+
						"   <TD vAlign=center align=middle bgColor=#ffcc99>"+Junk+"&nbsp;</TD>\n"+
						"   <TD vAlign=center align=middle bgColor=#ffcc99>"+AllotIn+"&nbsp;</TD>\n"+
						"   <TD vAlign=center align=middle bgColor=#ffcc99>"+AllotOut+"&nbsp;</TD>\n"+
						"   <TD vAlign=center align=middle bgColor=#ffcc99>"+TransIn+"&nbsp;</TD>\n"+
						"   <TD vAlign=center align=middle bgColor=#ffcc99>"+TransOut+"&nbsp;</TD>\n"+
						"   <TD vAlign=center align=middle bgColor=#ffcc99>"+Other1+"&nbsp;</TD>\n"+
						"   <TD vAlign=center align=middle bgColor=#ffff99>"+No+"&nbsp;</TD>\n"+
						"   <TD vAlign=center align=middle bgColor=#c1e0ff>"+dr["store_qty"].ToString()+"&nbsp;</TD>\n"+
						"   <TD vAlign=center align=middle bgColor=#ffe8f3>"+HttpUtility.HtmlEncode(dr["targetplace"].ToString())+"&nbsp;</TD>\n"+
						"   <TD vAlign=center align=middle bgColor=#ffe8f3>"+HttpUtility.HtmlEncode(tmp2)+"&nbsp;</TD>\n"+
						"   <TD vAlign=center align=middle bgColor=#c0e0e0>"+HttpUtility.HtmlEncode(dr["notes"].ToString().Trim())+"&nbsp;</TD>\n"+
						"   </TR>\n";    
					break;
				default:
					;
					break;
			}
			#endregion

			return	strTBL;
		}

		/// <summary>
		/// Opens the print page for the header row whose pkid DataShow stored.
		/// </summary>
		private void buPrint_Click(object sender, System.EventArgs e)
		{
			Response.Redirect("UC31-Print.aspx?Pkid="+labPkid.Text);
		}

		/// <summary>
		/// Shows the grid for the chosen period; DataShow reads the posted dropdowns and inputs.
		/// </summary>
		private void buQ_Click(object sender, System.EventArgs e)
		{
			if ( !IsPostBack ) 
				LastQty();

			buQ.Visible=false;
			panData.Visible=true;
			DataShow();
		}

		/// <summary>
		/// Files a "no change" report: one T_R_HANDLE_NEW row, plus one T_R_SUMMARY_NEW row per
		/// month of the period with other_desc "運作量無變動" and store_qty equal to the previous
		/// balance. It then redraws the grid.
		/// </summary>
		private void buNoOP_Click(object sender, System.EventArgs e)
		{
			int ss=0;
			int ee=0;
			string	u1,v1,w1,w,p,s1,strU="",strT="",s,strStatus="",strK="";
			string A="",B="",C="",D="",E="",F="";
			string	strH="";
			string strLastM="";
			// float.Parse throws FormatException for empty or non-numeric text, before anything is
			// written.
			float  lastQ=float.Parse(labLastQty.Text);
			string [] ss1=null;

			// strLastM is the month before the period: 12 for quarter 1 and the annual period,
			// otherwise 3, 6 or 9. ss..ee are the months to insert.
			switch(Request["dlMoth"])
			{
				case "1":
					ss=1;
					ee=3;
					strLastM="12";
					break;
				case "2":
					ss=4;
					ee=6;
					strLastM="3";
					break;
				case "3":
					ss=7;
					ee=9;
					strLastM="6";
					break;
				case "4":
					ss=10;
					ee=12;
					strLastM="9";
					break;
				case "5":
					ss=1;
					ee=12;
					strLastM="12";
					break;
			}

			w=HttpUtility.HtmlDecode(labBoss.Text.Trim());
			p=HttpUtility.HtmlDecode(labAppName.Text.Trim());

			// The company's boss and contact name fill w and p only when the labels are empty.
			SqlDataReader dr=Public.DropDownListData(Session["CNO"].ToString(),"","2");
			if ( dr.Read() )
			{
				if ( w=="")
					w=dr["boss"].ToString();
				if ( p=="")
					p=dr["contact_name"].ToString();
				dr.Close();
			}

			// A and B take the first two 字第 numbers, D and E the first two 12-character numbers, F
			// the first 14-character number. C records the form of the first piece as "1" to "4",
			// so labPerNo "第四類" gives C "4" with every permit parameter empty.
			ss1=labPerNo.Text.Trim().Split(new Char[]{','});
			for(int i=0;i<ss1.Length;i++)
				if ( ss1[i].Trim().IndexOf ("字第") >0  )
				{
					if ( A=="") 
						A=ss1[i].Trim() ;
					else 
					if ( B=="") 
						B=ss1[i].Trim() ;
					
					if ( C=="") 
						C="1";
				}
				else
				if ( ss1[i].Trim().Length==12 )
				{
					if ( D=="") 
						D=ss1[i].Trim() ;
					else 
					if ( E=="") 
						E=ss1[i].Trim() ;
					
					if ( C=="") 
						C="2";
				}
				else
				if ( ss1[i].Trim().Length==14 )
				{
					if ( F=="") 
						F=ss1[i].Trim() ;
					if ( C=="") 
						C="3";
				}
				else
				if ( C=="")
					C="4";


			// app_date is the Minguo date as yyyMMdd; 5 March 2024 gives "113"+"03"+"05" =
			// "1130305". Month 12 becomes "012", trimmed to "12".
			u1=string.Concat("0",(DateTime.Now.Year-1911));
			if ( u1.Length >3)
				u1=u1.Substring(u1.Length-3,3);

			v1=string.Concat("0",DateTime.Now.Month);
			if ( v1.Length >2)
				v1=v1.Substring(v1.Length-2,2);

			w1=string.Concat("0",DateTime.Now.Day);
			if ( w1.Length >2)
				w1=w1.Substring(w1.Length-2,2);
			s1=u1+v1+w1;


			if ( rdoU21.Checked ==true )
				strK="公噸";
			else
			if ( rdoU22.Checked ==true )
				strK="公斤";
			else
			if ( rdoU23.Checked ==true )
				strK="公克";
			

			if ( txtToxicN.Text.Trim()!="" )
				strU=txtToxicN.Text.Trim();
			if ( txtToxicN1.Text.Trim()!="" )
				strU=txtToxicN1.Text.Trim()+"以上";
			if ( txtToxicN2.Text.Trim()!="" )
				strU=txtToxicN2.Text.Trim()+"以下";
			if ( txtToxicN3.Text.Trim()!="" && txtToxicN4.Text.Trim()!="" )
				strU=txtToxicN3.Text.Trim()+"至"+txtToxicN4.Text.Trim();

			if ( rdoUnitW.Checked == true )
				strT=strU+"%W/W";
			else
			if ( rdoUnitV.Checked == true )
				strT=strU+"%V/V";


			if ( rdoS21.Checked ==true )
				strStatus="固態";
			else
			if ( rdoS22.Checked ==true )
				strStatus="液態";
			else
			if ( rdoS23.Checked ==true )
				strStatus="氣態";
	
			// Keyin_name is filled from @wname too, so both columns get the applicant name p.
			s="INSERT INTO T_R_HANDLE_NEW(C_NO, PLACE_NO, TOXIC_NO, YEAR, SEASON, PER_NO, PER_NO_1, PER_NO1, PER_NO1_1, USE_NO, "+
				" APP_DATE,LAST_MONTH,LAST_QTY,wname,last_unit,consistenc,Keyin_name,Keyin_date,Status,Kind,Boss) VALUES"+
				"(@c_no,@place_no,@toxic_no,@year,@season,@per_no,@per_no_1,@per_no1,@per_no1_1,@use_no,"+
				" @app_date,@last_month,@last_qty,@wname,@last_unit,@consistenc,@wname,@keyin_date,@status,@kind,@boss) ";


			// Appends one INSERT per month ss..ee to the same batch, with the month written as a
			// literal, serial number 1, other_qty 0 and fixed text in per_no_oth and targetplace.
			// Quarter 3 adds rows for months 7, 8 and 9.
			for (int i=ss;i<=ee;i++)
				strH=strH+" INSERT INTO T_R_SUMMARY_NEW(C_NO,PLACE_NO,TOXIC_NO,YEAR,SEASON,MONTH,SERIAL_NO, "+
					" PER_NO_OTH,OTHER_QTY,OTHER_DESC,STORE_QTY,HD_PER_NO, HD_PER_NO_1, HD_PER1_NO, HD_PER1_NO_1, HD_USE_NO,  "+
					" consistenc,targetplace,kind,Status) VALUES( "+
					" @c_no,@place_no,@toxic_no,@year,@season,'"+i.ToString()+"','1','此欄位免填',0,'運作量無變動',@last_qty,"+
					" @per_no,@per_no_1,@per_no1,@per_no1_1,@use_no,@consistenc,'此欄位免填',@kind,@status)" ;

			
			SqlConnection cnt=new SqlConnection(ConfigurationSettings.AppSettings["tox_99"]);
			SqlCommand cmd=new SqlCommand();
			cmd.Connection = cnt;
			cmd.Connection.Open();

			cmd.CommandText=s+strH;
			cmd.Parameters.Add(new SqlParameter("@c_no",labCNO.Text.ToUpper()));
			// The place number is upper-cased and cut to its first 8 characters.
			cmd.Parameters.Add(new SqlParameter("@place_no",labPlace.Text.ToUpper().Substring(0,8)));
			cmd.Parameters.Add(new SqlParameter("@toxic_no",labToxicNO.Text.Substring(0,5)));
			cmd.Parameters.Add(new SqlParameter("@year",dlYear.SelectedValue));
			cmd.Parameters.Add(new SqlParameter("@season",dlMoth.SelectedValue));
			cmd.Parameters.Add(new SqlParameter("@per_no",A));
			cmd.Parameters.Add(new SqlParameter("@per_no_1",B));
			cmd.Parameters.Add(new SqlParameter("@per_no1",D));
			cmd.Parameters.Add(new SqlParameter("@per_no1_1",E));
			cmd.Parameters.Add(new SqlParameter("@use_no",F));
			cmd.Parameters.Add(new SqlParameter("@app_date",s1));
			cmd.Parameters.Add(new SqlParameter("@last_month",strLastM));
			cmd.Parameters.Add(new SqlParameter("@last_qty",lastQ));
			cmd.Parameters.Add(new SqlParameter("@wname",p));
			cmd.Parameters.Add(new SqlParameter("@last_unit",strK));
			cmd.Parameters.Add(new SqlParameter("@consistenc",strT));
			// The key-in time is not zero-padded: 5 March 2024 at 09:07:02 gives "2024/3/5 9:7:2".
			cmd.Parameters.Add(new SqlParameter("@keyin_date",DateTime.Now.Year.ToString()+"/"+DateTime.Now.Month.ToString()+"/"+DateTime.Now.Day.ToString()+" "+DateTime.Now.Hour.ToString()+":"+DateTime.Now.Minute.ToString()+":"+DateTime.Now.Second.ToString()));
			cmd.Parameters.Add(new SqlParameter("@status",strStatus));
			cmd.Parameters.Add(new SqlParameter("@kind",C));
			cmd.Parameters.Add(new SqlParameter("@boss",w));
			cmd.ExecuteNonQuery();
			cmd.Dispose();
			cnt.Close();

			// The redraw uses the same labels and inputs as the insert, so a header row written
			// with the same values is found and the grid appears locked with printing offered.
			DataShow();
		}

	}
}
