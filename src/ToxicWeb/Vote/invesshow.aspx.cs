/*
 * Shows one questionnaire and records a visitor's answers. Every request loads the title,
 * description and memberonly flag, then looks for an earlier answer: by session User_Name when the
 * questionnaire is member-only, otherwise by client IP. A match writes an alert script and ends
 * the response. The first request binds the questions to Repeater1, and each item is filled by
 * BindData1 with radio options, checkboxes or a text box. A postback walks the questions again in
 * qnum order, reads each answer from its posted field name, inserts invesdata rows and redirects
 * to the results page.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using System.Configuration;

namespace vote
{
	/// <summary>
	/// invesshow 的摘要描述。
	/// </summary>
	public class invesshow : System.Web.UI.Page
	{
		/// <summary>
		/// CMD runs the reads in Page_Load and BindData1, CMD1 runs each insert, and CMD2 reads a
		/// multi-choice question's options while CMD's question reader is still open.
		/// </summary>
		protected SqlCommand CMD = new SqlCommand();
		protected SqlCommand CMD1 = new SqlCommand();
		protected SqlCommand CMD2 = new SqlCommand();
		protected System.Data.SqlClient.SqlConnection DbConn;
		protected System.Data.SqlClient.SqlConnection DbConn1;
		protected System.Data.SqlClient.SqlConnection DbConn2;
		protected System.Data.SqlClient.SqlDataAdapter DbDA;
		protected System.Data.DataSet dataSet1;
		string SQL;
		protected System.Data.SqlClient.SqlDataReader ObjReader;
		protected System.Data.SqlClient.SqlDataReader ObjReader1;
		protected System.Data.SqlClient.SqlDataReader ObjReader2;
		protected System.Web.UI.WebControls.RadioButtonList RadioButtonList1;
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.Label Ldes;
		protected System.Web.UI.WebControls.Label Ltitle;
		protected System.Web.UI.WebControls.CheckBoxList CheckBoxList1;
		protected System.Web.UI.WebControls.TextBox TextBox1;
		protected System.Web.UI.HtmlControls.HtmlInputButton submit;
		protected System.Web.UI.WebControls.Repeater Repeater1;
		
		private void Page_Load(object sender, System.EventArgs e)
		{
			string MemberOnly;
			MemberOnly="";
			SqlConnection DbConn = new SqlConnection(ConfigurationSettings.AppSettings["tox_99"]);
		
			CMD.CommandText = "SELECT * from investitle where invesid=@invesid";
			CMD.Parameters.Clear();
			CMD.Parameters.Add(new SqlParameter("@invesid", Request["invesid"].Trim()));
			CMD.Connection = DbConn; 
			CMD.Connection.Open();
			ObjReader = CMD.ExecuteReader(CommandBehavior.CloseConnection);
			if (ObjReader.Read())
			{
				Ltitle.Text=ObjReader["title"].ToString();
				// Line breaks in the stored description are turned into HTML breaks for display.
				Ldes.Text=ObjReader["description"].ToString().Replace("\n","<br>");
				MemberOnly=ObjReader["memberonly"].ToString();
			}
			CMD.Connection.Close();
			
			//check inputer 
			SqlConnection DbConn1 = new SqlConnection(ConfigurationSettings.AppSettings["tox_99"]);
			// A SqlConnection carries only one open reader at a time by default, so inserts on
			// DbConn1 and option reads on DbConn2 need their own connections while CMD's reader
			// over the questions is still open on DbConn.
			SqlConnection DbConn2 = new SqlConnection(ConfigurationSettings.AppSettings["tox_99"]);
			CMD.Parameters.Clear();
			// Member-only with a session user checks by username; member-only without one runs a
			// query that matches no row; any other questionnaire checks by client IP.
			if (MemberOnly=="Y")
				if (Session["User_Name"] !=null)
				{
					CMD.CommandText = "SELECT TOP 1 * from invesdata where invesid=@invesid and username=@username";
					CMD.Parameters.Add(new SqlParameter("@invesid", Request["invesid"].Trim()));
					CMD.Parameters.Add(new SqlParameter("@username", Session["User_Name"].ToString()));
				}
				else
				{
					// 1=2 is never true, so this check never finds an earlier answer.
					CMD.CommandText="SELECT TOP 1 * from invesdata where 1=2";
				}

			else
			{
				CMD.CommandText = "SELECT TOP 1 * from invesdata where invesid=@invesid and ip=@ip";
				CMD.Parameters.Add(new SqlParameter("@invesid", Request["invesid"].Trim()));
				CMD.Parameters.Add(new SqlParameter("@ip", Request.UserHostAddress.ToString()));
			}
			CMD.Connection = DbConn; 
			CMD.Connection.Open();
			ObjReader = CMD.ExecuteReader(CommandBehavior.CloseConnection);
			// Any existing row counts as already answered: the script alerts and steps the browser
			// back, and Response.End stops the rest of the page.
			if (ObjReader.Read())
			{
				Response.Write("<SCRIPT LANGUAGE=\"JavaScript\"> alert(\"您已經填寫過此問卷了\");\nhistory.go(-1);</Script>");
				Response.End();

			}

			CMD.Connection.Close();


			// Each posted answer field is named "Repeater1$ctlNN$…", where NN is i as two digits,
			// starting at 01 for the first question. This counting must follow the same qnum order
			// that BindData used for the repeater, or answers land on the wrong questions.
			if (IsPostBack)
			{
				//check required 
				CMD.CommandText= "SELECT * from invesquestion where invesid=@invesid order by qnum" ;
				CMD.Parameters.Clear();
				CMD.Parameters.Add(new SqlParameter("@invesid", Request["invesid"].Trim()));
				CMD.Connection = DbConn; 
				CMD.Connection.Open();
				ObjReader = CMD.ExecuteReader(CommandBehavior.CloseConnection);
				int i = 1;
				int j = 0;
				string questionid;
				string alertstring;
				alertstring="";
				while (ObjReader.Read())
				{
					questionid=ObjReader["questionid"].ToString();
					
					if (ObjReader["qtype"].ToString()=="s")
					{
						// A radio list posts nothing when no option is picked, so a missing field
						// marks question i as unanswered.
						if (Request["Repeater1$ctl" + i.ToString("00") + "$Radiobuttonlist1"]==null)
							alertstring=alertstring + "第" + i.ToString() + "筆資料未填寫\\n";
					}
					else if (ObjReader["qtype"].ToString()=="m")
					{
						// Multi-choice questions are not checked here, but i still advances so
						// later field names stay in step.
						i++;
						continue ;
					}
					else if (Request["Repeater1$ctl" + i.ToString("00") + "$TextBox1"]==null || Request["Repeater1$ctl" + i.ToString("00") + "$TextBox1"].Trim()=="")
						alertstring=alertstring + "第" + i.ToString() + "筆資料未填寫\\n";
						
					i++;
				}
				CMD.Connection.Close();
				
				//insert
				CMD.CommandText= "SELECT * from invesquestion where invesid=@invesid order by qnum";
				CMD.Parameters.Clear();
				CMD.Parameters.Add(new SqlParameter("@invesid", Request["invesid"].Trim()));
				CMD.Connection = DbConn; 
				CMD.Connection.Open();
				ObjReader = CMD.ExecuteReader(CommandBehavior.CloseConnection);
				// The insert pass restarts the counters and walks the same question order as the
				// check above.
				i = 1;
				j = 0;
				while (ObjReader.Read())
				{
					questionid=ObjReader["questionid"].ToString();

					// The posted radio value is the optionid that BindData1 put in each item, so
					// it is stored directly as optionid.
					if (ObjReader["qtype"].ToString()=="s" && Request["Repeater1$ctl" + i.ToString("00") + "$Radiobuttonlist1"] !=null)					
					{
						try
						{
							CMD1.CommandText = "insert into invesdata(invesid,questionid,optionid,username,ip) values(@invesid,@questionid,@optionid,@username,@ip)"; 
							CMD1.Parameters.Clear();
							CMD1.Parameters.Add(new SqlParameter("@invesid", Request["invesid"].Trim()));
							CMD1.Parameters.Add(new SqlParameter("@questionid", questionid));
							CMD1.Parameters.Add(new SqlParameter("@optionid", Request["Repeater1$ctl" + i.ToString("00") + "$Radiobuttonlist1"].Trim()));
							// Session User_name is required here; without it ToString throws, and
							// that exception is not caught by the SqlException handler.
							CMD1.Parameters.Add(new SqlParameter("@username", Session["User_name"].ToString()));
							CMD1.Parameters.Add(new SqlParameter("@ip", Request.UserHostAddress.ToString()));
							CMD1.Connection = DbConn1; 
							CMD1.Connection.Open();
							CMD1.ExecuteNonQuery();
							CMD1.Connection.Close();
						}
						catch (SqlException lasterr)
						{
							// A failed insert is reported in an alert and as plain text, and the
							// loop goes on with the next question.
							Response.Write("<script>alert('資料讀取失敗。代碼：" + lasterr.Number.ToString() + "  " + lasterr.Message.ToString() + "');</script>");
							Response.Write(lasterr.Message.ToString());
						}						

					}
					else if (ObjReader["qtype"].ToString()=="m")
					{
						// j is the option's position in this read and must match the order in
						// which BindData1 added the checkboxes, because a checked box posts under
						// "…$CheckBoxList1$j".
						CMD2.CommandText= "select * from invesoption where questionid=@questionid" ;
						CMD2.Parameters.Clear();
						CMD2.Parameters.Add(new SqlParameter("@questionid", questionid));
						CMD2.Connection = DbConn2; 
						CMD2.Connection.Open();
						ObjReader2 = CMD2.ExecuteReader(CommandBehavior.CloseConnection);
						j=0;
						while (ObjReader2.Read())
						{
							try
							{
								// Clearing the text first means an unchecked option opens and
								// closes the connection but runs no insert.
								CMD1.CommandText="";
								CMD1.Parameters.Clear();
								if (Request["Repeater1$ctl" + i.ToString("00") + "$CheckBoxList1$" + j]!=null)
								{
									CMD1.CommandText = "insert into invesdata(invesid,questionid,optionid,username,ip) values(@invesid,@questionid,@optionid,@username,@ip)"; 
									CMD1.Parameters.Add(new SqlParameter("@invesid", Request["invesid"].Trim()));
									CMD1.Parameters.Add(new SqlParameter("@questionid", questionid));
									CMD1.Parameters.Add(new SqlParameter("@optionid", ObjReader2["optionid"].ToString()));
									CMD1.Parameters.Add(new SqlParameter("@username", Session["User_name"].ToString()));
									CMD1.Parameters.Add(new SqlParameter("@ip", Request.UserHostAddress.ToString()));
								}
								CMD1.Connection = DbConn1; 
								CMD1.Connection.Open();
								if (CMD1.CommandText !="")
									CMD1.ExecuteNonQuery();
								CMD1.Connection.Close();
							}
							catch (SqlException lasterr)
							{
								Response.Write("<script>alert('資料讀取失敗。代碼：" + lasterr.Number.ToString() + "  " + lasterr.Message.ToString() + "');</script>");
								Response.Write(lasterr.Message.ToString());
							}							
							j++;
						
						}
						CMD2.Connection.Close();

					}
					else if (Request["Repeater1$ctl" + i.ToString("00") + "$TextBox1"] !=null)
					{
						try
						{
							CMD1.CommandText = "insert into invesdata(invesid,questionid,notes,username,ip) values(@invesid,@questionid,@notes,@username,@ip)"; 
							CMD1.Parameters.Clear();
							CMD1.Parameters.Add(new SqlParameter("@invesid", Request["invesid"].Trim()));
							CMD1.Parameters.Add(new SqlParameter("@questionid", questionid));
							CMD1.Parameters.Add(new SqlParameter("@notes", Request["Repeater1$ctl" + i.ToString("00") + "$TextBox1"].Trim()));
							CMD1.Parameters.Add(new SqlParameter("@username", Session["User_name"].ToString()));
							CMD1.Parameters.Add(new SqlParameter("@ip", Request.UserHostAddress.ToString()));
							CMD1.Connection = DbConn1; 
							CMD1.Connection.Open();
							CMD1.ExecuteNonQuery();
							CMD1.Connection.Close();
						}
						catch (SqlException lasterr)
						{
							Response.Write("<script>alert('資料讀取失敗。代碼：" + lasterr.Number.ToString() + "  " + lasterr.Message.ToString() + "');</script>");
							Response.Write(lasterr.Message.ToString());
						}						
					}
					i++;
					
				}
				CMD.Connection.Close();
				// Runs after all inserts; passing true ends the request, so the repeater is not
				// rebound on a postback.
				Response.Redirect("invesresult.aspx?invesid=" + Request["invesid"].Trim() ,true);
			}

			if (!IsPostBack)
				BindData();

		}

		#region Web Form Designer generated code
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 此為 ASP.NET Web Form 設計工具所需的呼叫。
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
			this.Repeater1.ItemDataBound += new System.Web.UI.WebControls.RepeaterItemEventHandler(this.Repeater1_ItemDataBound);
			this.Repeater1.ItemCommand += new RepeaterCommandEventHandler(this.Repeater1_ItemCommand);
			this.submit.ServerClick += new System.EventHandler(this.submit_ServerClick);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		/// <summary>
		/// Orders questions by qnum, the order the postback loops assume when they map repeater
		/// positions to questions.
		/// </summary>
		private void BindData()
		{
			SQL= "SELECT * from invesquestion where invesid=@invesid order by qnum" ;
			SqlConnection DbConn = new SqlConnection(ConfigurationSettings.AppSettings["tox_99"]);
			SqlDataAdapter DbDA =new SqlDataAdapter(SQL,DbConn);
			DbDA.SelectCommand.Parameters.Add(new SqlParameter("@invesid", Request["invesid"].Trim()));
			DataSet ds = new DataSet();
			DbDA.Fill(ds);
			Repeater1.DataSource = ds;
			Repeater1.DataBind();
			DbConn.Close();

		}
		/// <summary>
		/// Fills one repeater item's controls for question qid. Each option row adds an item to the
		/// radio list for type "s" or to the checkbox list for type "m" and hides the text box, and
		/// any other type shows the box. The WHERE on a.questionid keeps only rows that have an
		/// option, so a question without options adds nothing and leaves the box's visibility
		/// unchanged.
		/// </summary>
		private void BindData1(RadioButtonList rblOption,CheckBoxList cblOption,TextBox tbNotes,string qid)
		{
			SqlConnection DbConn = new SqlConnection(ConfigurationSettings.AppSettings["tox_99"]);
		
			CMD.CommandText = "SELECT * from invesoption a right join invesquestion b on a.questionid=b.questionid where a.questionid=@qid ORDER BY qnum" ;
			CMD.Parameters.Clear();
			CMD.Parameters.Add(new SqlParameter("@qid", qid));
			CMD.Connection = DbConn; 
			CMD.Connection.Open();
			ObjReader = CMD.ExecuteReader(CommandBehavior.CloseConnection);
			while (ObjReader.Read())
			{
				if (ObjReader["qtype"].ToString()=="s")
				{
					// The item value is the optionid, which the postback stores for single-choice
					// answers.
					rblOption.Items.Add(new ListItem(ObjReader["optiontext"].ToString(),ObjReader["optionid"].ToString()));
					tbNotes.Visible=false;
				}
				else if (ObjReader["qtype"].ToString()=="m")
				{
					cblOption.Items.Add(new ListItem(ObjReader["optiontext"].ToString(),ObjReader["optionid"].ToString()));
					tbNotes.Visible=false;
				}
				else 
					tbNotes.Visible=true;
				
			}
			CMD.Connection.Close();
		
			DbConn.Close();

		}


		private void Repeater1_ItemDataBound(object sender, RepeaterItemEventArgs e)
		{
			// Only data items hold these controls; header, footer and separator items are skipped.
			if(e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
			{
				// The text of Label3 in the item is passed on as the question id whose options are
				// loaded.
				this.BindData1( (RadioButtonList)e.Item.FindControl("RadioButtonList1"),(CheckBoxList)e.Item.FindControl("CheckBoxList1"),(TextBox)e.Item.FindControl("TextBox1"),((Label)e.Item.FindControl("Label3")).Text);		
				
			}
		}

		private void submit_ServerClick(object sender, System.EventArgs e)
		{
			
		}

		private void Repeater1_ItemCommand(object source, System.Web.UI.WebControls.RepeaterCommandEventArgs e)
		{
		}

	}
}
