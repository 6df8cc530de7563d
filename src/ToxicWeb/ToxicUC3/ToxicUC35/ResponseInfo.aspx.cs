/*
 * Shows the outcome page after a submission, driven entirely by query-string values. Page_Load
 * checks Lno: "F" shows the failure panel, and any other value calls ShowListNo. ShowListNo
 * branches on LnoType ("S", "N", "V", or any value starting with "F"). Each branch builds links to
 * the LookData, LookNData, LookVData or LookFData detail pages, fills the count label and decides
 * which print buttons are visible. The print handlers read the same query string again, plus the
 * lblListIENo text set during load, and redirect to the matching detail page with Lno=P (State
 * "G") or Lno=X. A missing Lno only registers an alert script.
 */
using System.Data.SqlClient;
using System.Web;

namespace ToxicWeb.ToxicUC3.ToxicUC35
{
	/// <summary>
	/// ResponseInfo 的摘要描述。
	/// </summary>
	public class ResponseInfo : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Panel pnlSuccess;
		protected System.Web.UI.WebControls.Label lblListNo;
		protected System.Web.UI.WebControls.Panel pnlFail;
		protected System.Web.UI.WebControls.Button btnBack;
		protected System.Web.UI.WebControls.Button btPrintVListNo;
		protected System.Web.UI.WebControls.Panel pnlVListNo;
		protected System.Web.UI.WebControls.Label lbListNoNum;
		protected System.Web.UI.WebControls.Panel pnlListNoList;
		protected System.Web.UI.WebControls.Label lblListIENo;
		protected System.Web.UI.WebControls.Panel Panel1;
		protected System.Web.UI.WebControls.Panel Panel2;
		protected System.Web.UI.WebControls.Button btPrintListNo;
		protected System.Web.UI.WebControls.Button btPrintFListNo;
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.HtmlControls.HtmlForm Form1;

		/// <summary>
		/// There is no IsPostBack check, so every request runs this, including postbacks from the
		/// print buttons. That matters because the LiteralControl links added in ShowListNo are
		/// dynamic and must be rebuilt on each request.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			string strLno="";
			if(Request.QueryString["Lno"]!=null)
			{
				strLno=Request.QueryString["Lno"].ToString();
				// Only the exact value "F" counts as failure. Any other Lno, even an empty string,
				// is treated as list numbers.
				switch(strLno)
				{
					case "F":
						pnlSuccess.Visible=false;
						pnlFail.Visible=true;
						break;
					default:
						ShowListNo();
						pnlSuccess.Visible=true;
						pnlFail.Visible=false;
						break;
				}
			}
			else
				RegisterStartupScript("X","<script>alert('聯單單號不存在');</script>");
		}

		#region Web Form 設計工具產生的程式碼
		override protected void OnInit(System.EventArgs e)
		{
			InitializeComponent();
			base.OnInit(e);
		}
		
		private void InitializeComponent()
		{    
			this.btPrintListNo.Click += new System.EventHandler(this.btPrintListNo_Click);
			this.btPrintFListNo.Click += new System.EventHandler(this.btPrintFListNo_Click);
			this.btPrintVListNo.Click += new System.EventHandler(this.btPrintVListNo_Click);
			this.btnBack.Click += new System.EventHandler(this.btnBack_Click);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		private void ShowListNo()
		{
			// Every branch below reads State without a null check, so State must be present
			// whenever LnoType matches. State "G" puts Lno=G in the links and hides Label1; any
			// other State uses Lno=Q and shows Label1.
			if(Request.QueryString["LnoType"]!=null && Request.QueryString["LnoType"].ToString()=="S")
			{
				btPrintFListNo.Visible=false;
				btPrintListNo.Visible=false;
				if(Request.QueryString["State"].ToString()=="G")
				{
					// The Label renders Text as raw markup, so Lno is URL-encoded inside the href
					// and HTML-encoded as the visible text.
					lblListNo.Text="<A href=\"LookData.aspx?Lno=G&Type=S&ListNo="+HttpUtility.UrlEncode(Request.QueryString["Lno"].ToString().Trim())+"\">"+HttpUtility.HtmlEncode(Request.QueryString["Lno"].ToString().Trim())+"</A>";
					Label1.Visible=false;
				}
				else
				{
					lblListNo.Text="<A href=\"LookData.aspx?Lno=Q&Type=S&ListNo="+HttpUtility.UrlEncode(Request.QueryString["Lno"].ToString().Trim())+"\">"+HttpUtility.HtmlEncode(Request.QueryString["Lno"].ToString().Trim())+"</A>";
					Label1.Visible=true;
				}
				// This makes btPrintListNo visible again after the hide above, so in the "S"
				// branch it shows and btPrintFListNo stays hidden.
				btPrintListNo.Visible=true;
			}
			else if(Request.QueryString["LnoType"]!=null && Request.QueryString["LnoType"].ToString()=="N")
			{
				btPrintFListNo.Visible=false;
				lblListNo.Visible=false;
				pnlVListNo.Visible=false;
				pnlListNoList.Visible=true;
				btPrintListNo.Visible=true;
				string strLink="";
				// Lno holds comma-separated numbers, e.g. "A1,A2" gives two links and a count of
				// 2. Split keeps empty entries, so each empty entry also gets a link and is
				// counted.
				string[] arrListNo=Request.QueryString["Lno"].ToString().Split(',');
				for(int i=0;i<arrListNo.Length;i++)
				{
					if(Request.QueryString["State"].ToString()=="G")
					{
						strLink="<A href=\"LookNData.aspx?Lno=G&Type=N&ListNo="+HttpUtility.UrlEncode(arrListNo[i])+"\">"+HttpUtility.HtmlEncode(arrListNo[i])+"</A><BR>";
						Label1.Visible=false;
					}
					else
					{
						strLink="<A href=\"LookNData.aspx?Lno=Q&Type=N&ListNo="+HttpUtility.UrlEncode(arrListNo[i])+"\">"+HttpUtility.HtmlEncode(arrListNo[i])+"</A><BR>";
						Label1.Visible=true;
					}
					// Links are appended to the panel in list order, one per entry, each followed
					// by a line break.
					pnlListNoList.Controls.Add(new System.Web.UI.LiteralControl(strLink));
				}
				lbListNoNum.Visible=true;
				lbListNoNum.Text="本次網路申報共"+arrListNo.Length.ToString()+"張，";
			}
			else if(Request.QueryString["LnoType"]!=null && Request.QueryString["LnoType"].ToString()=="V")
			{
				btPrintFListNo.Visible=false;
				btPrintListNo.Visible=true;
				lblListNo.Visible=false;
				pnlVListNo.Visible=true;
				pnlListNoList.Visible=true;
				string strLink="";
				string[] arrListNo=Request.QueryString["Lno"].ToString().Split(',');
				lblListIENo.Visible=true;
				// The encoded Lieno value stored here is what btPrintVListNo_Click later reads
				// back from lblListIENo.Text to build its redirect.
				lblListIENo.Text=HttpUtility.HtmlEncode(Request.QueryString["Lieno"].ToString());
				// Links are built and lbListNoNum shown only when the Lieno value starts with
				// "EPJ". Otherwise the list panel stays empty, but the count text below is still
				// set.
				if(lblListIENo.Text.Substring(0,3)=="EPJ")
				{
					for(int i=0;i<arrListNo.Length;i++)
					{
						if(Request.QueryString["State"].ToString()=="G")
						{
							strLink="<A href=\"LookVData.aspx?Lno=G&Type=V&ListNo="+HttpUtility.UrlEncode(arrListNo[i])+"\">"+HttpUtility.HtmlEncode(arrListNo[i].Trim())+"</A><BR>";
							Label1.Visible=false;
						}
						else
						{
							strLink="<A href=\"LookVData.aspx?Lno=Q&Type=V&ListNo="+HttpUtility.UrlEncode(arrListNo[i])+"\">"+HttpUtility.HtmlEncode(arrListNo[i].Trim())+"</A><BR>";
							Label1.Visible=true;
						}
						pnlListNoList.Controls.Add(new System.Web.UI.LiteralControl(strLink));
					}
					lbListNoNum.Visible=true;
				}
				// This branch counts one less than the number of split entries, e.g. Lno
				// "A1,A2,A3" yields 2.
				lbListNoNum.Text="本次網路申報共"+(arrListNo.Length-1).ToString()+"張，";
			}
			else if(Request.QueryString["LnoType"]!=null && Request.QueryString["LnoType"].ToString().Substring(0,1)=="F")
			{
				Label1.Visible=false;
				btPrintFListNo.Visible=true;
				btPrintListNo.Visible=false;
				pnlVListNo.Visible=false;
				pnlListNoList.Visible=true;
				lblListIENo.Visible=true;
				string SQLStr="";
				string strLink="";
				// For an "EPJ" Lno, that Lno is itself shown as the IE number. In both
				// sub-branches the link list comes from the query value "o", not from Lno.
				if(Request.QueryString["Lno"].Substring(0,3)=="EPJ")
				{
					string[] arrListNo=Request.QueryString["o"].ToString().Split(',');
					lblListIENo.Text=HttpUtility.HtmlEncode(Request.QueryString["Lno"].ToString());
					for(int i=0;i<arrListNo.Length;i++)
					{
						strLink="<A href=\"LookFData.aspx?Lno=G&Type=F&ListNo="+HttpUtility.UrlEncode(arrListNo[i])+"\">"+HttpUtility.HtmlEncode(arrListNo[i])+"</A><BR>";
						pnlListNoList.Controls.Add(new System.Web.UI.LiteralControl(strLink));
					}
					lbListNoNum.Visible=true;
					lbListNoNum.Text="本次網路申報共"+arrListNo.Length.ToString()+"張，";
				}
				else
				{
					// Looks up the IE number by joining the two tables on their five concatenated
					// list-number columns and filtering on Lno, with single quotes doubled inside
					// the literal. If several rows return, the label keeps the last row's value;
					// if none return, it keeps its earlier text.
					SQLStr=" Select (a.listno1+a.listno2+a.listno3+a.listno4+a.listno5) listno,(b.Listieno1+b.listieno2+b.listieno3) ListieNo from List6App_2 a left join list6app_1 b  on b.listno1+b.listno2+b.listno3+b.listno4+b.listno5=a.listno1+a.listno2+a.listno3+a.listno4+a.listno5 where b.listno1+b.listno2+b.listno3+b.listno4+b.listno5='"+Request.QueryString["Lno"].ToString().Replace("'","''")+"'";
					SqlDataReader drListIENo=Public.DataRd(SQLStr);
					while(drListIENo.Read())
						lblListIENo.Text=drListIENo["Listieno"].ToString();
					if(Request.QueryString["LnoType"].ToString().Substring(1,1)=="V")
						lblListIENo.Visible=true;
					string[] arrListNo=Request.QueryString["o"].ToString().Split(',');
					for(int i=0;i<arrListNo.Length;i++)
					{
						strLink="<A href=\"LookFData.aspx?Lno=G&Type=F&ListNo="+HttpUtility.UrlEncode(arrListNo[i])+"\">"+HttpUtility.HtmlEncode(arrListNo[i])+"</A><BR>";
						pnlListNoList.Controls.Add(new System.Web.UI.LiteralControl(strLink));
					}
					lbListNoNum.Visible=true;
					lbListNoNum.Text="本次網路申報共"+arrListNo.Length.ToString()+"張，";
				}
			}
		}

		/// <summary>
		/// Passing false lets the page finish its lifecycle instead of ending the response at once.
		/// </summary>
		private void btnBack_Click(object sender, System.EventArgs e)
		{
			Response.Redirect("../UC3-1.aspx",false);
		}

		/// <summary>
		/// Response.Redirect(url) ends the response, so only the first matching redirect runs.
		/// LnoType "V" goes to Type=FV with the label text before the later State check is reached.
		/// Other non-"F" types go to Type=V with the raw Lno. "F" types go to Type=FV with the
		/// label text.
		/// </summary>
		private void btPrintVListNo_Click(object sender, System.EventArgs e)
		{
			if(Request.QueryString["LnoType"]!=null && Request.QueryString["LnoType"].ToString().Substring(0,1)!="F")
			{
				if(Request.QueryString["LnoType"].ToString()=="V")
				{
					if(Request.QueryString["State"].ToString()=="G")
						Response.Redirect("LookVData.aspx?Lno=P&Type=FV&ListNo="+lblListIENo.Text);
					else
						Response.Redirect("LookVData.aspx?Lno=X&Type=FV&ListNo="+lblListIENo.Text);
				}
				if(Request.QueryString["State"].ToString()=="G")
					Response.Redirect("LookVData.aspx?Lno=P&Type=V&ListNo="+Request.QueryString["Lno"].ToString());
				else
					Response.Redirect("LookVData.aspx?Lno=X&Type=V&ListNo="+Request.QueryString["Lno"].ToString());
			}
			else
			{
				if(Request.QueryString["State"].ToString()=="G")
					Response.Redirect("LookVData.aspx?Lno=P&Type=FV&ListNo="+lblListIENo.Text);
				else
					Response.Redirect("LookVData.aspx?Lno=X&Type=FV&ListNo="+lblListIENo.Text);
			}
		}

		/// <summary>
		/// Expects LnoType to be present. Only "V", "N" and "S" redirect; "V" uses Lieno as ListNo
		/// and the others use Lno. Any other value, including "F…" types, falls through and the
		/// page re-renders.
		/// </summary>
		private void btPrintListNo_Click(object sender, System.EventArgs e)
		{
			if(Request.QueryString["LnoType"].ToString()=="V")
			{
				if(Request.QueryString["State"].ToString()=="G")
					Response.Redirect("LookVData.aspx?Lno=P&Type=V&ListNo="+Request.QueryString["Lieno"].ToString());
				else
					Response.Redirect("LookVData.aspx?Lno=X&Type=V&ListNo="+Request.QueryString["Lieno"].ToString());
			}
			else if(Request.QueryString["LnoType"].ToString()=="N")
			{
				if(Request.QueryString["State"].ToString()=="G")
					Response.Redirect("LookNData.aspx?Lno=P&Type=N&ListNo="+Request.QueryString["Lno"].ToString());
				else
					Response.Redirect("LookNData.aspx?Lno=X&Type=N&ListNo="+Request.QueryString["Lno"].ToString());
			}
			else if(Request.QueryString["LnoType"].ToString()=="S")
			{
				if(Request.QueryString["State"].ToString()=="G")
					Response.Redirect("LookData.aspx?Lno=P&Type=S&ListNo="+Request.QueryString["Lno"].ToString());
				else
					Response.Redirect("LookData.aspx?Lno=X&Type=S&ListNo="+Request.QueryString["Lno"].ToString());
			}
		}

		/// <summary>
		/// The second character of LnoType becomes Type. "V" sends the "o" list as ListNo, while
		/// "S" and "N" send Lno. Each redirect ends the response, so at most one fires.
		/// </summary>
		private void btPrintFListNo_Click(object sender, System.EventArgs e)
		{
			if(Request.QueryString["LnoType"].ToString().Substring(1,1)=="V")
				Response.Redirect("LookFData.aspx?Lno=P&Type="+Request.QueryString["LnoType"].ToString().Substring(1,1)+"&ListNo="+Request.QueryString["o"].ToString());
			if(Request.QueryString["LnoType"].ToString().Substring(1,1)=="S")
				Response.Redirect("LookFData.aspx?Lno=P&Type="+Request.QueryString["LnoType"].ToString().Substring(1,1)+"&ListNo="+Request.QueryString["Lno"].ToString());
			if(Request.QueryString["LnoType"].ToString().Substring(1,1)=="N")
				Response.Redirect("LookFData.aspx?Lno=P&Type="+Request.QueryString["LnoType"].ToString().Substring(1,1)+"&ListNo="+Request.QueryString["Lno"].ToString());
		}
	}
}
