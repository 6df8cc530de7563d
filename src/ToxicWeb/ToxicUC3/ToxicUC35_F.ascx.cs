/*
 * PrintFList drives the Repeater rptTable and shows or hides four images and three labels in its
 * rows according to the Session value Image. OnInit wires rptTable's ItemDataBound and the
 * control's Load. On each bind event the handler looks up those seven controls by ID, shows them
 * all when the value is "2" and hides them all when it is "1".
 */
using System;
using System.Drawing;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace ToxicWeb.ToxicUC3.ToxicUC35
{
	/// <summary>
	///		PrintFList 的摘要描述。
	///  【列印廢棄物申報聯單 水洗車】
	/// </summary>
	public  class PrintFList : System.Web.UI.UserControl
	{		
		public System.Web.UI.WebControls.Repeater rptTable;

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
			this.rptTable.ItemDataBound += new System.Web.UI.WebControls.RepeaterItemEventHandler(this.rptTable_ItemDataBound);
			this.Load += new System.EventHandler(this.Page_Load);
		}

		/// <summary>
		/// The handler works on the last entry of rptTable.Items rather than on e.Item and does
		/// nothing while Items is empty; each later bind event sets that entry's visibility again.
		/// </summary>
		private void rptTable_ItemDataBound(object sender, System.Web.UI.WebControls.RepeaterItemEventArgs e)
		{
			if(this.rptTable.Items.Count >0)
			{
				System.Web.UI.WebControls.Image Rpt_Image1=null;
				System.Web.UI.WebControls.Image Rpt_Image2=null;
				System.Web.UI.WebControls.Image Rpt_Image3=null;
				System.Web.UI.WebControls.Image Rpt_Image4=null;

				System.Web.UI.WebControls.Label lbGoV = null;		//核發機關
				System.Web.UI.WebControls.Label lbGrantNo = null;	//核發字號
				System.Web.UI.WebControls.Label lbGrantDate = null;	//核發日

				
				// FindControl returns null when the row has no control with that ID, so all seven
				// IDs must exist in the item template before the Visible assignments below can
				// succeed.
				Rpt_Image1 = (System.Web.UI.WebControls.Image)this.rptTable.Items[this.rptTable.Items.Count-1].FindControl("Image1");
				Rpt_Image2 = (System.Web.UI.WebControls.Image)this.rptTable.Items[this.rptTable.Items.Count-1].FindControl("Image2");
				Rpt_Image3 = (System.Web.UI.WebControls.Image)this.rptTable.Items[this.rptTable.Items.Count-1].FindControl("Image3");
				Rpt_Image4 = (System.Web.UI.WebControls.Image)this.rptTable.Items[this.rptTable.Items.Count-1].FindControl("Image4");

                
				lbGoV = (System.Web.UI.WebControls.Label)this.rptTable.Items[this.rptTable.Items.Count-1].FindControl("lbGoV");
				lbGrantNo = (System.Web.UI.WebControls.Label)this.rptTable.Items[this.rptTable.Items.Count-1].FindControl("lbGrantNo");
				lbGrantDate = (System.Web.UI.WebControls.Label)this.rptTable.Items[this.rptTable.Items.Count-1].FindControl("lbGrantDate");


				// Session["Image"] must be set before binding, because ToString is called on it
				// directly; any value other than "1" or "2", such as "3", leaves the current
				// visibility unchanged.
				switch (this.Session["Image"].ToString()) 
				{

					case "1":
                        
						Rpt_Image1.Visible= false; 
						Rpt_Image2.Visible= false; 
						Rpt_Image3.Visible= false; 
						Rpt_Image4.Visible= false; 

						lbGoV.Visible= false; 
						lbGrantNo.Visible= false; 
						lbGrantDate.Visible= false; 
						break;
					
					case "2":
						Rpt_Image1.Visible= true; 
						Rpt_Image2.Visible= true; 
						Rpt_Image3.Visible= true; 
						Rpt_Image4.Visible= true; 
						
						lbGoV.Visible= true; 
						lbGrantNo.Visible= true; 
						lbGrantDate.Visible= true; 
						break;
				}
			}
		}

	}
}
