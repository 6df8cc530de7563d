/*
 * Sets up test logins. Each wired button writes a fixed set of session values (CNO, CName,
 * PlaceNo, PName, Power) and most then redirect to one of the delivery pages. Page_Load ends every
 * postback that does not come from the server itself, before any button handler gets to run. A
 * first visit from elsewhere still renders the page. The class inherits from eps_tra.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Configuration;

namespace ToxicWeb.ToxicUC3.ToxicUC35
{
	public class dor : eps_tra
	{
		public DataSet dsMod=new DataSet();
		public string FileListNo;
		public  System.Data.SqlClient.SqlConnection ToxicConn = new System.Data.SqlClient.SqlConnection(ConfigurationSettings.AppSettings["Toxic"]);
		
		protected System.Web.UI.HtmlControls.HtmlForm Form1;
		
		private void Page_Load(object sender, System.EventArgs e)
		{
			// Load runs before postback click events, so ending the response here keeps a remote
			// postback from reaching the session-writing handlers below.
			if (IsPostBack && !Request.IsLocal) Response.End();	//測試用按鈕（假登入）只在伺服器本機有效
		}

		protected override void OnInit(EventArgs e)
		{
			

			InitializeComponent();
			base.OnInit(e);
		}
		
		


		/// <summary>
		/// A button does nothing on click unless its handler is attached here.
		/// </summary>
		private void InitializeComponent()
		{    
			this.Button16.Click += new System.EventHandler(this.Button16_Click);
			this.Button15.Click += new System.EventHandler(this.Button15_Click);
			this.Button14.Click += new System.EventHandler(this.Button14_Click);
			this.Button10.Click += new System.EventHandler(this.Button10_Click);
			this.Button11.Click += new System.EventHandler(this.Button11_Click);
			this.Button12.Click += new System.EventHandler(this.Button12_Click);
			this.Button13.Click += new System.EventHandler(this.Button13_Click);
			this.Button1.Click += new System.EventHandler(this.Button1_Click);
			this.Button2.Click += new System.EventHandler(this.Button2_Click);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		protected System.Web.UI.WebControls.Button Button10;
		protected System.Web.UI.WebControls.Button Button11;
		protected System.Web.UI.WebControls.Button Button12;
		protected System.Web.UI.WebControls.Button Button13;
		protected System.Web.UI.WebControls.Button Button14;
		protected System.Web.UI.WebControls.Button Button15;
		protected System.Web.UI.WebControls.Button Button16;
		
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Button Button1;
		protected System.Web.UI.WebControls.Button Button2;
		
		private void Button1_Click(object sender, System.EventArgs e)
		{   
			// Button1 alone sets PName to the same value as CNO and Power to "M", then opens the
			// query page with Tms=A. The other handlers clear PName and Power.
			Session["CNO"]="A3800000";
			Session["CName"]="測試企業社";
			Session["PlaceNo"]="A3800000";
			Session["PName"]="A3800000";
			Session["Power"]="M";
			// Response.Redirect ends the response, so the new session values apply from the next
			// page onward.
			Response.Redirect("./DeliveQuery.aspx?Tms=A");

		}

		private void Button2_Click(object sender, System.EventArgs e)
		{   
			Session["CNO"]="A3800000";
			Session["CName"]="測試企業社";
			Session["PlaceNo"]="A3800000";
			Session["PName"]="";
			Session["Power"]="";
			Response.Redirect("../UC3-1.aspx");

		}

		private void Button3_Click(object sender, System.EventArgs e)
		{   
			Session["CNO"]="A3800000";
			Session["CName"]="測試企業社";
			Session["PlaceNo"]="A3800000";
			Session["PName"]="";
			Session["Power"]="";
		}

		private void Print_Click(object sender, System.EventArgs e)
		{   
		}

		private void Button5_Click(object sender, System.EventArgs e)
		{   
			Session["ChangeChk"]="0,";
			Session["PKIDS"]="2275";
			Session["kind"]="CHA";
		}
		
		private void Button7_Click(object sender, System.EventArgs e)
		{   
		}

		private void Button10_Click(object sender, System.EventArgs e)
		{   
			Session["CNO"]="A3800000";
			Session["CName"]="測試企業社";
			Session["PlaceNo"]="A3800000";
			Session["PName"]="";
			Session["Power"]="";
			// Button10 and Button12 differ only in the L value passed to Delive.aspx.
			Response.Redirect("../ToxicUC35/Delive.aspx?L=One");
		}

		private void Button11_Click(object sender, System.EventArgs e)
		{   
			// Button11 only sets the session and does not redirect, so the same page renders again
			// with these values.
			Session["CNO"]="A3800000";
			Session["CName"]="測試企業社";
			Session["PlaceNo"]="A3800000";
			Session["PName"]="";
			Session["Power"]="";
		}

		private void Button12_Click(object sender, System.EventArgs e)
		{  
			Session["CNO"]="A3800000";
			Session["CName"]="測試企業社";
			Session["PlaceNo"]="A3800000";
			Session["PName"]="";
			Session["Power"]="";
			Response.Redirect("../ToxicUC35/Delive.aspx?L=More");
	   
		}

		private void Button13_Click(object sender, System.EventArgs e)
		{   
			Session["CNO"]="A3800000";
			Session["CName"]="測試企業社";
			Session["PlaceNo"]="A3800000";
			Session["PName"]="";
			Session["Power"]="";
			// Button13 opens the delivery list page with no query string.
			Response.Redirect("../ToxicUC35/DeliveFList.aspx");
		}

		private void Button14_Click(object sender, System.EventArgs e)
		{   
			Session["CNO"]="A3800000";
			Session["CName"]="測試企業社";
			Session["PlaceNo"]="A3800000";
			Session["PName"]="";
			Session["Power"]="";
			// Button14, Button15 and Button16 differ only in the Tms value (F, N or S) sent to
			// DeliveQuery.aspx.
			Response.Redirect("../ToxicUC35/DeliveQuery.aspx?Tms=F");
		}

		private void Button15_Click(object sender, System.EventArgs e)
		{   
			Session["CNO"]="A3800000";
			Session["CName"]="測試企業社";
			Session["PlaceNo"]="A3800000";
			Session["PName"]="";
			Session["Power"]="";
			Response.Redirect("../ToxicUC35/DeliveQuery.aspx?Tms=N");
		}

		private void Button16_Click(object sender, System.EventArgs e)
		{   
			Session["CNO"]="A3800000";
			Session["CName"]="測試企業社";
			Session["PlaceNo"]="A3800000";
			Session["PName"]="";
			Session["Power"]="";
			Response.Redirect("../ToxicUC35/DeliveQuery.aspx?Tms=S");
		}

		private void TextBox3_TextChanged(object sender, System.EventArgs e)
		{   

		}

        
	}
}
