/*
 * PrintVSList binds rows through the Repeater rpsSLnoList and decides for each row whether four
 * images and three labels are shown, based on the request value Lno. OnInit wires the repeater's
 * ItemDataBound and ItemCommand events and the control's Load. During binding, each data row looks
 * up its own copies of those controls by ID. It hides them all when Lno is Q or X and shows them
 * all for any other value.
 */
using System;
using System.Drawing;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;

namespace ToxicWeb.ToxicUC3.ToxicUC35
{
	/// <summary>
	///		PrintVSList 的摘要描述。
	///  【列印公告副聯表_水洗車】
	/// </summary>
	public  class PrintVSList : System.Web.UI.UserControl
	{
		
		/// <summary>
		/// These Image fields belong to the control itself; the per-row images with the same IDs
		/// sit inside repeater items and are reached only through FindControl on each item.
		/// </summary>
		public System.Web.UI.WebControls.Repeater rpsSLnoList;
		public System.Web.UI.WebControls.Image Image1;
		public System.Web.UI.WebControls.Image Image2;
		public System.Web.UI.WebControls.Image Image3;
		public System.Web.UI.WebControls.Image Image4;
		private void Page_Load(object sender, System.EventArgs e)
		{
		}

		override protected void OnInit(EventArgs e) 
		{  
	
			//CODEGEN: 此為 ASP.NET Web表單設計工具所需的呼叫。
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		///		此為設計工具支援所必須的方法 - 請勿使用程式碼編輯器
		///		修改這個方法的內容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.rpsSLnoList.ItemDataBound += new System.Web.UI.WebControls.RepeaterItemEventHandler(this.rpsSLnoList_ItemDataBound);
			this.rpsSLnoList.ItemCommand += new System.Web.UI.WebControls.RepeaterCommandEventHandler(this.rpsSLnoList_ItemCommand);
			this.Load += new System.EventHandler(this.Page_Load);

		}

		/// <summary>
		/// Receives commands bubbled up from buttons inside repeater rows; e.CommandName and e.Item
		/// identify the command and the row it came from.
		/// </summary>
		private void rpsSLnoList_ItemCommand(object source, RepeaterCommandEventArgs e)
		{

		}

		private void rpsSLnoList_ItemDataBound(object sender, System.Web.UI.WebControls.RepeaterItemEventArgs e)
		{
			// Only Item and AlternatingItem rows reach the lookup; header, footer and separator
			// templates are bound without changes, so they need not contain these controls.
			switch(e.Item.ItemType)
			{	
					case ListItemType.AlternatingItem:
					case ListItemType.Item :
						// Request["Lno"] searches the query string, form, cookies and server
						// variables, and it must be present because ToString is called on it. With
						// Lno=Q or Lno=X the row's images and labels are hidden; with Lno=A they
						// are shown.
						if (this.Page.Request["Lno"].ToString()=="Q" || this.Page.Request["Lno"].ToString()=="X") 
						{
							System.Web.UI.WebControls.Image Rpt_Image1;
							System.Web.UI.WebControls.Image Rpt_Image2;
							System.Web.UI.WebControls.Image Rpt_Image3;
							System.Web.UI.WebControls.Image Rpt_Image4;

							System.Web.UI.WebControls.Label lbGoV;
							System.Web.UI.WebControls.Label lbGrantDate;
							System.Web.UI.WebControls.Label lbGrantNo;

					
							
						
							// Each FindControl searches only this row, so every data row's
							// template must contain all seven IDs, or the Visible assignment below
							// throws.
							Rpt_Image1 = (System.Web.UI.WebControls.Image)e.Item.FindControl("Image1");
							Rpt_Image2 = (System.Web.UI.WebControls.Image)e.Item.FindControl("Image2");
							Rpt_Image3 = (System.Web.UI.WebControls.Image)e.Item.FindControl("Image3");
							Rpt_Image4 = (System.Web.UI.WebControls.Image)e.Item.FindControl("Image4");
                            
							lbGoV = (System.Web.UI.WebControls.Label)e.Item.FindControl("lbGoV");
							lbGrantDate = (System.Web.UI.WebControls.Label)e.Item.FindControl("lbGrantDate");
							lbGrantNo = (System.Web.UI.WebControls.Label)e.Item.FindControl("lbGrantNo");

							Rpt_Image1.Visible= false; 
							Rpt_Image2.Visible= false; 
							Rpt_Image3.Visible= false; 
							Rpt_Image4.Visible= false; 

							lbGoV.Visible= false; 
							lbGrantDate.Visible= false; 
							lbGrantNo.Visible= false; 
                        
						}
						else
						{
							System.Web.UI.WebControls.Image Rpt_Image1;
							System.Web.UI.WebControls.Image Rpt_Image2;
							System.Web.UI.WebControls.Image Rpt_Image3;
							System.Web.UI.WebControls.Image Rpt_Image4;

							System.Web.UI.WebControls.Label lbGoV;
							System.Web.UI.WebControls.Label lbGrantDate;
							System.Web.UI.WebControls.Label lbGrantNo;

					
							
						
							Rpt_Image1 = (System.Web.UI.WebControls.Image)e.Item.FindControl("Image1");
							Rpt_Image2 = (System.Web.UI.WebControls.Image)e.Item.FindControl("Image2");
							Rpt_Image3 = (System.Web.UI.WebControls.Image)e.Item.FindControl("Image3");
							Rpt_Image4 = (System.Web.UI.WebControls.Image)e.Item.FindControl("Image4");
                            
							lbGoV = (System.Web.UI.WebControls.Label)e.Item.FindControl("lbGoV");
							lbGrantDate = (System.Web.UI.WebControls.Label)e.Item.FindControl("lbGrantDate");
							lbGrantNo = (System.Web.UI.WebControls.Label)e.Item.FindControl("lbGrantNo");

							Rpt_Image1.Visible= true; 
							Rpt_Image2.Visible= true; 
							Rpt_Image3.Visible= true; 
							Rpt_Image4.Visible= true; 

							lbGoV.Visible= true; 
							lbGrantDate.Visible= true; 
							lbGrantNo.Visible= true; 
						}
						break;
			}
		}
	}
}
