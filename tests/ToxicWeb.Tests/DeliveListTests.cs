/*
 * Tests for the UC35 transport-declaration pages. Each test logs in as its own company, writes
 * manifests straight into List6App_1 (header) and List6App_2 (one row per trip), and then drives
 * the query, print and sub-copy change pages. Link locates the grid row by list number and returns
 * the postback target of one of its links, and the test then checks the page URL, its HTML and the
 * rows written. Agency 9H is seeded with FList '1' and 9I with '0': a change filed under 9H is
 * stored approved (State G), while one under 9I waits with State W and no HandleDate.
 */
using System;
using System.Globalization;
using System.IO;
using System.Net;
using System.Text.RegularExpressions;
using Xunit;

namespace ToxicWeb.Tests
{
	/// <summary>Transport declarations (UC35): query and print them, apply for a sub-copy change, the old menu, the test door and xml.aspx.</summary>
	[Collection("site")]
	public class DeliveListTests
	{
		readonly Site site;
		/// <summary>
		/// The seed inserts have no existence check, so a static flag set under a lock makes them
		/// run once per test process, even though xUnit builds the class for each test.
		/// </summary>
		static bool seeded;
		/// <summary>
		/// The ROC year is the Gregorian year minus 1911. It is fixed once, when the type is first
		/// used.
		/// </summary>
		static readonly string Year = (DateTime.Now.Year - 1911).ToString();

		public DeliveListTests(Site site)
		{
			this.site = site;
			lock (typeof(DeliveListTests))
				if (!seeded)
				{
					site.Sql("insert into GOVT (GOVNO, GOVNAME, GOVABR) values ('9H', N'測試縣政府環境保護局', N'測試縣'); insert into GOVT (GOVNO, GOVNAME, GOVABR) values ('9I', N'審核縣政府環境保護局', N'審核縣');"
						+ " insert into List6GPSet (GovNo, FList) values ('9H', '1'); insert into List6GPSet (GovNo, FList) values ('9I', '0');"
						+ " insert into C_toxic (toxic_no, cname, cname_u) values ('09901', N'測試毒物甲', N'測試毒物甲')");
					seeded = true;
				}
		}

		/// <summary>An approved manifest of the company: its header and one line per trip, the trips 5, 6, 7 ... days from now.</summary>
		string Manifest(string gov, string cno, string serial, string mtime, int trips, string ieNo = "", string trPlan = "")
		{
			// The list number is agency (2) + company (8) + toxic number "09901" (5) + ROC year +
			// serial (4), which is 22 characters while the year has three digits.
			string no = gov + cno + "09901" + Year + serial;
			// A non-empty ieNo must have at least 13 characters. It is split 9/4/rest, so
			// "EPJ00100100011" gives "EPJ001001", "0001" and "1". The header is written already
			// approved: State 'G' with a HandleDate.
			string sql = "insert into List6App_1 (AutoNumber, ListNo1, ListNo2, ListNo3, ListNo4, ListNo5, ListIENo1, ListIENo2, ListIENo3, MTime, SelfDesNo, AppType, WayType, PackType, GSPType, GSPer_No,"
				+ " GoodsName, ConUnit, Toxic_No_1, ToxicCon_1, ToxicCon_2, ToxicCon_3, CCC_Code, GOPer_No, GOC_No, GOCIP, GOName, GOAddr, GOEc, GOETel_Area, GOETel_No, GOETel_Exit, MoveType,"
				+ " GMName, GAName, GAAddr, StartPtName, EndPtName, ApplyName, KeyinName, AppDate, State, HandleDate, TrPlan, ExDoc) values (newid(), '" + gov + "', '" + cno + "', '09901', '" + Year
				+ "', '" + serial + "', '" + (ieNo == "" ? "" : ieNo.Substring(0, 9)) + "', '" + (ieNo == "" ? "" : ieNo.Substring(9, 4)) + "', '" + (ieNo == "" ? "" : ieNo.Substring(13)) + "', '" + mtime
				+ "', N'自設" + serial + "', 'G', N'陸運', 'PK', '1', N'許可001', N'測試品', '%', '09901', '50', '0', '0', '2812.10.00-00', 'P001', '" + cno + "', '12345678', N'甲運作人',"
				+ " N'臺北市甲路1號', N'王甲', '02', '12345678', '', 'ID', N'甲運輸', N'乙受貨人', N'臺中市乙路2號', N'起點廠', N'終點廠', N'申請人甲', '" + cno + "', getdate(), 'G', getdate(), '" + trPlan + "', '');";
			// Trip i moves 5+i days from now and weighs 100+i kg, valid for 30 days. For example,
			// three trips give 100, 101 and 102 kg on days 5, 6 and 7.
			for (int i = 0; i < trips; i++)
				sql += " insert into List6App_2 (AutoNumber, ListNo1, ListNo2, ListNo3, ListNo4, ListNo5, MoveDate, MoveWt, WtUnit, ModItem, CarKind, ValidDate) values (newid(), '" + gov + "', '"
					+ cno + "', '09901', '" + Year + "', '" + serial + "', dateadd(day, " + (5 + i) + ", getdate()), " + (100 + i) + ", N'公斤', '', '1', dateadd(day, 30, getdate()));";
			site.Sql(sql);
			return no;
		}

		Browser LogIn(string cno)
		{
			// This adds a master account, so each test passes a company number that no other test
			// uses.
			site.AddCompany(cno, cno, "pw", "九號公司", "九號公司");
			var browser = new Browser(site);
			browser.LogIn(cno, "", "pw");
			return browser;
		}

		/// <summary>The __doPostBack target of the link with that text in the grid row of that list number.</summary>
		static string Link(Page page, string listNo, string text, int nth = 0)
		{
			// The tempered pattern takes the first row containing listNo without crossing a
			// "</tr>". Singleline lets a row span lines. The postback link is matched in its
			// HTML-encoded form (&#39;), and nth picks among several links with the same text,
			// such as the second 列印聯單.
			Match row = Regex.Match(page.Html, @"<tr>(?:(?!</tr>).)*" + listNo + @"(?:(?!</tr>).)*</tr>", RegexOptions.Singleline);
			Assert.True(row.Success, "no row " + listNo);
			return Regex.Matches(row.Value, @"__doPostBack\(&#39;([^&]+)&#39;,&#39;&#39;\)"">" + text + "<")[nth].Groups[1].Value;
		}

		/// <summary>The name prefix of the controls of each transport line of DeliveFList's repeater.</summary>
		static string Row(Page page, int i) { return Regex.Matches(page.Html, @"name=""([^""]+\$)tbMDate""")[i].Groups[1].Value; }

		/// <summary>
		/// pad "00" gives two-digit month and day: month 3, day 5 gives "3月5日" without pad and
		/// "03月05日" with it.
		/// </summary>
		static string Roc(DateTime d, string pad = "") { return (d.Year - 1911) + "年" + d.Month.ToString(pad) + "月" + d.Day.ToString(pad) + "日"; }

		[Fact]
		public void QueryListsOnlyOwnSingleTripsAndOpensTheirViewPrintAndAttachment()
		{
			string own = Manifest("9H", "H9000001", "0001", "S", 1, "", "ABCDEFGH1.txt");
			string other = Manifest("9H", "H9000009", "0001", "S", 1);
			// The plan file is placed under folders named by the first three and first eight
			// characters of its name, where the query page links it.
			string dir = Path.Combine(site.Root, "Upload", "DeliveList", "ABC", "ABCDEFGH");
			Directory.CreateDirectory(dir);
			File.WriteAllText(Path.Combine(dir, "ABCDEFGH1.txt"), "transport plan");
			var browser = LogIn("H9000001");
			Page page = browser.Get("/ToxicUC3/ToxicUC35/DeliveQuery.aspx?Tms=S");
			page = browser.Post(page, "btnSearch");
			Assert.Contains(own, page.Html);
			Assert.DoesNotContain(other, page.Html);
			// The attachment's href is taken from the result grid and fetched, and its body must
			// equal the file written above.
			Assert.Equal("transport plan", browser.Get(Regex.Match(page.Html, @"href=""([^""]*ABCDEFGH1\.txt)""").Groups[1].Value).Html);

			Page view = browser.PostBack(page, Link(page, own, "查詢"));
			Assert.Contains("LookData.aspx?Lno=P&Type=S&ListNo=" + own, view.Url.PathAndQuery);
			Assert.Contains("測試品(含測試毒物甲，50%)", view.Html);
			Assert.Contains("測試縣政府", view.Html);
			Assert.Contains(Roc(DateTime.Now.AddDays(5)), view.Html);
			Page print = browser.PostBack(page, Link(page, own, "列印聯單"));
			Assert.Contains("LookData.aspx?Lno=P&Type=V&ListNo=" + own, print.Url.PathAndQuery);
			// The same view opened with an Lno other than P leaves out the agency name.
			Assert.DoesNotContain("測試縣政府", browser.Get("/ToxicUC3/ToxicUC35/LookData.aspx?Lno=X&Type=S&ListNo=" + own).Html);
		}

		[Fact]
		public void ImportExportManifestPrintsAsOneFormInKgOrASheetPerTrip()
		{
			string ie = Manifest("9H", "H9000002", "0001", "V", 2, "EPJ00100100011");
			// Each kilogram trip is copied as a 2500 g trip, giving four trips on the
			// import/export manifest.
			site.Sql("insert into List6App_2 (AutoNumber, ListNo1, ListNo2, ListNo3, ListNo4, ListNo5, MoveDate, MoveWt, WtUnit, ModItem, CarKind, ValidDate) select newid(), ListNo1, ListNo2, ListNo3, ListNo4, ListNo5, MoveDate, 2500, N'公克', '', '1', ValidDate from List6App_2 where ListNo2 = 'H9000002' and ListNo5 = '0001'");
			string single = Manifest("9H", "H9000002", "0002", "S", 1);
			var browser = LogIn("H9000002");
			Page page = browser.Get("/ToxicUC3/ToxicUC35/DeliveQuery.aspx?Tms=V");
			page = browser.Post(page, "btnSearch");
			Assert.Contains("EPJ00100100011", page.Html);
			Assert.DoesNotContain(single, page.Html);
			// The row shows two print links, and the second one opens one sheet per trip, so the
			// goods text appears four times.
			Page sheets = browser.PostBack(page, Link(page, ie, "列印聯單", 1));
			Assert.Contains("LookVData.aspx?Lno=P&Type=V&ListNo=" + ie, sheets.Url.PathAndQuery);
			Assert.Equal(4, Regex.Matches(sheets.Html, "測試品\\(含測試毒物甲50%\\)").Count);

			page = browser.Get("/ToxicUC3/ToxicUC35/DeliveQuery.aspx?Tms=S");
			page = browser.Post(page, "btnSearch");
			// The import/export manifest also appears in the single-trip query, and its second
			// view link opens the combined form (Type=FV).
			Page form = browser.PostBack(page, Link(page, ie, "查詢", 1));
			Assert.Contains("LookVData.aspx?Lno=P&Type=FV&ListNo=" + ie, form.Url.PathAndQuery);
			Assert.Contains("206公斤", form.Html);	// 100 + 101 kg and twice 2500 g, divided as SQL Server divides a decimal
			Assert.Contains("簽審編號:EPJ00100100011", form.Html);
		}

		[Fact]
		public void MultiTripManifestPrintsTenTripsThenTwentyASheet()
		{
			// Twelve trips fall on days 5 to 16. The first table holds the first ten (days 5–14),
			// and the remaining two (days 15 and 16) fit on the second sheet, which takes up to
			// twenty, so no third table appears.
			string no = Manifest("9H", "H9000003", "0001", "N", 12);
			var browser = LogIn("H9000003");
			Page page = browser.Get("/ToxicUC3/ToxicUC35/DeliveQuery.aspx?Tms=N");
			page = browser.Post(page, "btnSearch");
			page = browser.PostBack(page, Link(page, no, "查詢"));
			Assert.Contains("LookNData.aspx?Lno=P&Type=N&ListNo=" + no, page.Url.PathAndQuery);
			string first = Regex.Match(page.Html, @"id=""Mtimes1_dtgMoveDatashow"".*?</table>", RegexOptions.Singleline).Value;
			string second = Regex.Match(page.Html, @"id=""MtimesS1_dtgMoveDatashow"".*?</table>", RegexOptions.Singleline).Value;
			Assert.Contains(Roc(DateTime.Now.AddDays(14), "00"), first);
			Assert.DoesNotContain(Roc(DateTime.Now.AddDays(15), "00"), first);
			Assert.Contains(Roc(DateTime.Now.AddDays(16), "00"), second);
			Assert.DoesNotContain("MtimesS2_dtgMoveDatashow", page.Html);
		}

		[Fact]
		public void SubCopyDateChangeIsPreviewedStoredAndPrinted()
		{
			string old = Manifest("9H", "H9000004", "0001", "S", 1);
			// The new list keeps the old list's prefix with the next serial, 0002.
			string fresh = "9HH900000409901" + Year + "0002";
			// In a .NET format string "/" is the culture's date separator, so the invariant
			// culture keeps literal slashes, matching the convert style 111 read back below.
			string date = DateTime.Today.AddDays(20).ToString("yyyy/MM/dd", CultureInfo.InvariantCulture);
			var browser = LogIn("H9000004");
			Page page = browser.Get("/ToxicUC3/ToxicUC35/DeliveFList.aspx");
			page = browser.Post(page, "btnChkIn", "tbOldAppNo", old);
			Assert.Contains("value=\"甲運作人\"", page.Html);
			string row = Row(page, 0);
			// The row's radio is set to rb2 and a new date is given; the stored AppType below
			// shows rb2 as a date change.
			page = browser.Post(page, "btnAppSend", row + "rbMod", "rb2", row + "tbMDate", date, "tbKeyinName", "王申請", "tbCSetNo", "F-1");
			Assert.Contains(date, page.Html);
			Assert.Contains(DateTime.Today.ToString("yyyy年MM月dd日"), page.Html);
			Assert.Contains("王申請", page.Html);
			page = browser.Post(page, "btnSend");
			Assert.Contains("ResponseInfo.aspx?Lno=" + old + "&LnoType=FS&o=" + fresh, page.Url.PathAndQuery);

			// The application (List6App_3) is joined to its new trip by the concatenated list
			// number, and to the old trip, whose AutoNumber as text must equal both FListNo and
			// the new trip's ONumber. Agency 9H approves at once, so State is G and the old trip
			// is marked as replaced.
			var app = site.Query("select a.State, a.AppType, b.ModItem, convert(varchar(10), b.MoveDate, 111) MoveDate, c.ModItem OldItem from List6App_3 a"
				+ " join List6App_2 b on b.ListNo1+b.ListNo2+b.ListNo3+b.ListNo4+b.ListNo5=a.ListNo1+a.ListNo2+a.ListNo3+a.ListNo4+a.ListNo5"
				+ " join List6App_2 c on convert(varchar(36), c.AutoNumber)=a.FListNo and convert(varchar(36), c.AutoNumber)=b.ONumber"
				+ " where a.ListNo1+a.ListNo2+a.ListNo3+a.ListNo4+a.ListNo5='" + fresh + "'").Rows;
			Assert.Equal(1, app.Count);
			Assert.Equal("G", app[0]["State"].ToString().Trim());
			Assert.Equal("變更日期", app[0]["AppType"]);
			Assert.Equal(date, app[0]["MoveDate"]);
			Assert.StartsWith("變更日期:[由", app[0]["ModItem"].ToString());
			Assert.Equal("(副聯變更)", app[0]["OldItem"]);

			page = browser.Get("/ToxicUC3/ToxicUC35/DeliveQuery.aspx?Tms=F");
			page = browser.Post(page, "btnSearch");
			page = browser.PostBack(page, Link(page, fresh, "查詢"));
			Assert.Contains("LookFData.aspx?Lno=P&Type=F&ListNo=" + fresh, page.Url.PathAndQuery);
			Assert.Contains(Roc(DateTime.Today.AddDays(20), "00"), page.Html);
			Assert.Contains(old, page.Html);
		}

		[Fact]
		public void SubCopyChangeRefusesOthersAndWaitsForReviewWhereTheAgencyDoesNotApproveAtOnce()
		{
			string others = Manifest("9I", "H9000008", "0001", "N", 2);
			string old = Manifest("9I", "H9000005", "0001", "N", 2);
			var browser = LogIn("H9000005");
			Page page = browser.Get("/ToxicUC3/ToxicUC35/DeliveFList.aspx");
			// A list of another company is refused by name.
			Assert.Contains("無法變更[" + others + "]", browser.Post(page, "btnChkIn", "tbOldAppNo", others).Html);
			Assert.Contains("無法變更[" + old.Substring(0, 21) + "\\u0027]", browser.Post(page, "btnChkIn", "tbOldAppNo", old.Substring(0, 21) + "'").Html);
			page = browser.Post(page, "btnChkIn", "tbOldAppNo", old);
			string row1 = Row(page, 0), row2 = Row(page, 1);
			// rb3 changes the first trip's quantity and rb4 cancels the second; a quantity of 0 is
			// refused before anything is stored.
			page = browser.Post(page, "btnAppSend", row1 + "rbMod", "rb3", row1 + "tbMoveW", "0", row2 + "rbMod", "rb4");
			Assert.Contains("變更數量不可為零", page.Html);
			page = browser.Post(page, "btnAppSend", row1 + "rbMod", "rb3", row1 + "tbMoveW", "50", row1 + "ddlMUnit", "公噸", row2 + "rbMod", "rb4");
			page = browser.Post(page, "btnSend");
			Assert.Contains("LnoType=FN", page.Url.Query);

			// Under 9I both joined rows wait with State W and no HandleDate. They are ordered by
			// serial, so the changed trip comes before the cancelled one.
			var apps = site.Query("select a.State, a.HandleDate, b.MoveWt, b.WtUnit, c.ModItem from List6App_3 a"
				+ " join List6App_2 b on b.ListNo1+b.ListNo2+b.ListNo3+b.ListNo4+b.ListNo5=a.ListNo1+a.ListNo2+a.ListNo3+a.ListNo4+a.ListNo5"
				+ " join List6App_2 c on convert(varchar(36), c.AutoNumber)=b.ONumber where a.ListNo2='H9000005' order by a.ListNo5").Rows;
			Assert.Equal(2, apps.Count);
			Assert.Equal("W", apps[0]["State"].ToString().Trim());
			Assert.Equal(DBNull.Value, apps[0]["HandleDate"]);
			Assert.Equal(50m, Convert.ToDecimal(apps[0]["MoveWt"]));
			Assert.Equal("公噸", apps[0]["WtUnit"]);
			Assert.Equal("(副聯變更)", apps[0]["ModItem"]);
			Assert.Equal("(取消運送)", apps[1]["ModItem"]);
		}

		[Fact]
		public void ImportExportSubCopyChangeSendsTheNewWeightToEps()
		{
			string ie = "EPJ00100200021";
			Manifest("9H", "H9000006", "0001", "V", 2, ie);
			site.Sql("insert into EPS_Document (DocNo, DocXml, ChanDate) values ('" + ie + "', 'old', getdate())");
			var browser = LogIn("H9000006");
			Page page = browser.Get("/ToxicUC3/ToxicUC35/DeliveFList.aspx");
			page = browser.Post(page, "btnChkIn", "tbOldAppNo", ie);
			// The first trip drops from 100 to 70 kg, so the total sent in the EPS document
			// becomes 70 + 101 = 171.0.
			page = browser.Post(page, "btnAppSend", Row(page, 0) + "rbMod", "rb3", Row(page, 0) + "tbMoveW", "70");
			Assert.Contains(Roc(DateTime.Today, "00"), page.Html);
			page = browser.Post(page, "btnSend");
			Assert.Contains("ResponseInfo.aspx?Lno=" + ie + "&LnoType=FV", page.Url.PathAndQuery);
			Assert.Contains("<GoodsWeight>171.0</GoodsWeight>", site.Query("select DocXml from EPS_Document where DocNo='" + ie + "'").Rows[0][0].ToString());
		}

		[Fact]
		public void OldMenuTestDoorAndXmlPageDoWhatTheyAreCodedFor()
		{
			var browser = new Browser(site);
			Page page = browser.Get("/ToxicUC3/ToxicUC35/dor.aspx");
			// The old menu's button goes to the single-trip query, and the AppItem link goes to
			// the query with Tms=A; EpFax answers 200 even without a session.
			page = browser.Post(page, "Button16");
			Assert.EndsWith("/DeliveQuery.aspx?Tms=S", page.Url.PathAndQuery);
			Assert.Contains("單次", page.Html);
			page = browser.Get("/ToxicUC3/ToxicUC35/AppItem.aspx");
			page = browser.PostBack(page, "lbtnListSeePrint");
			Assert.EndsWith("/DeliveQuery.aspx?Tms=A", page.Url.PathAndQuery);
			Assert.Contains("btnSearch", page.Html);
			using (var response = (HttpWebResponse)WebRequest.Create(site.BaseUrl + "/ToxicUC3/ToxicUC35/EpFax.aspx").GetResponse())
				Assert.Equal(HttpStatusCode.OK, response.StatusCode);

			// Path.Combine returns the second path when it is rooted; otherwise the name is joined
			// to the working directory, and the test reads whichever file results. It is deleted
			// before and after, so a leftover file cannot pass the check.
			string xml = Path.Combine(Environment.CurrentDirectory, "e:\\dd.xml");
			File.Delete(xml);
			page = browser.Get("/ToxicUC3/ToxicUC35/xml.aspx");
			browser.Post(page, "Button1");
			Assert.Contains("<PermitNo>123</PermitNo>", File.ReadAllText(xml));
			File.Delete(xml);
		}

		[Fact]
		public void PrintPagesKeepTheKindOfPrintTheyWereOpenedFor()
		{
			string single = Manifest("9H", "H9240001", "0001", "S", 1);
			string multi = Manifest("9H", "H9240001", "0002", "N", 1);
			string ie = Manifest("9H", "H9240001", "0003", "V", 1, "EPJ00124000061");
			var browser = LogIn("H9240001");
			// Each print page keeps the decoded Lno "P Q" in its strPKind field.
			foreach (string look in new[] { "LookData.aspx?Type=S&ListNo=" + single, "LookNData.aspx?Type=N&ListNo=" + multi, "LookVData.aspx?Type=FV&ListNo=" + ie })
				Assert.Equal("P Q", browser.Get("/ToxicUC3/ToxicUC35/" + look + "&Lno=P%20Q").Fields()["strPKind"]);
		}

		[Fact]
		public void SingleTripViewShowsAListUnderReviewAndOneOpenedByItsImportExportNumber()
		{
			string review = Manifest("9I", "H9240002", "0001", "S", 1);
			string export = Manifest("9H", "H9240002", "0002", "S", 1, "EPJ00124000051");
			// The first manifest is turned back into one under review: State W and no HandleDate.
			site.Sql("update List6App_1 set State='W', HandleDate=null where ListNo2='H9240002' and ListNo5='0001'");
			var browser = LogIn("H9240002");
			Page page = browser.Get("/ToxicUC3/ToxicUC35/ResponseInfo.aspx?o=&Lno=" + review + "&Lieno=&LnoType=S&State=W");
			// The href is HTML-decoded because the attribute encodes "&" as "&amp;". Under review,
			// the view shows the list but not the agency name.
			page = browser.Get("/ToxicUC3/ToxicUC35/" + WebUtility.HtmlDecode(Regex.Match(page.Html, @"href=""(LookData\.aspx[^""]*)""").Groups[1].Value));
			Assert.Contains("自設0001", page.Html);
			Assert.DoesNotContain("審核縣政府", page.Html);
			// The view also finds a manifest by its import/export number in place of its list
			// number.
			page = browser.Get("/ToxicUC3/ToxicUC35/LookData.aspx?Lno=P&Type=S&ListNo=EPJ00124000051");
			Assert.Contains("自設0002", page.Html);
			Assert.Contains(Roc(DateTime.Now.AddDays(5)), page.Html);
			Assert.Contains("測試縣政府", browser.Get("/ToxicUC3/ToxicUC35/LookData.aspx?Lno=P&ListNo=" + export).Html);
		}

		[Fact]
		public void ImportExportFormSumsOnlyTheTripsStillToMove()
		{
			// The form must total only trips still to move. In 0001 the 101 kg trip is cancelled,
			// leaving 100. In 0002 the 100 kg trip is replaced and its 70 kg replacement
			// cancelled, leaving 101. The trip in 0003 lacks a date but still counts as 100. A
			// manifest with no trips still renders its header.
			string cancelled = Manifest("9H", "H9240003", "0001", "V", 2, "EPJ00124000011");
			string changed = Manifest("9H", "H9240003", "0002", "V", 2, "EPJ00124000021");
			string undated = Manifest("9H", "H9240003", "0003", "V", 1, "EPJ00124000031");
			string none = Manifest("9H", "H9240003", "0004", "V", 0, "EPJ00124000041");
			site.Sql("update List6App_2 set ModItem=N'(取消運送)' where ListNo2='H9240003' and ListNo5='0001' and MoveWt=101;"
				+ " update List6App_2 set ModItem=N'(副聯變更)' where ListNo2='H9240003' and ListNo5='0002' and MoveWt=100;"	// its new trip of 70 kg was cancelled in turn
				+ " insert into List6App_2 (AutoNumber, ListNo1, ListNo2, ListNo3, ListNo4, ListNo5, MoveDate, MoveWt, WtUnit, ModItem, ONumber, CarKind, ValidDate) select newid(), ListNo1, ListNo2, ListNo3, ListNo4, '0005',"
				+ " dateadd(day, 9, MoveDate), 70, N'公斤', N'變更數量:[由100公斤改為70公斤](" + changed + ")(取消運送)', convert(varchar(36), AutoNumber), '1', ValidDate from List6App_2 where ListNo2='H9240003' and ListNo5='0002' and MoveWt=100;"
				+ " update List6App_2 set MoveDate=null where ListNo2='H9240003' and ListNo5='0003'");
			var browser = LogIn("H9240003");
			Assert.Contains("100公斤", browser.Get("/ToxicUC3/ToxicUC35/LookVData.aspx?Lno=P&Type=FV&ListNo=" + cancelled).Html);
			Assert.Contains("100公斤", browser.Get("/ToxicUC3/ToxicUC35/LookVData.aspx?Lno=P&ListNo=" + cancelled).Html);
			Assert.Contains("101公斤", browser.Get("/ToxicUC3/ToxicUC35/LookVData.aspx?Lno=P&Type=FV&ListNo=" + changed).Html);
			Assert.Contains("100公斤", browser.Get("/ToxicUC3/ToxicUC35/LookVData.aspx?Lno=P&Type=FV&ListNo=" + undated).Html);
			Assert.Contains("自設0004", browser.Get("/ToxicUC3/ToxicUC35/LookVData.aspx?Lno=P&Type=FV&ListNo=" + none).Html);
		}

		[Fact]
		public void SubCopyPrintShowsItsApplicationDateForSeveralListsOrWithoutAKind()
		{
			string old = Manifest("9H", "H9240004", "0001", "S", 1);
			string copy = "9HH924000409901" + Year + "0002";
			site.Sql("update List6App_2 set ModItem=N'(副聯變更)' where ListNo2='H9240004';"	// a sub-copy applied for three days before it was approved, whose trip was changed again later
				+ " insert into List6App_3 (AutoNumber, ListNo1, ListNo2, ListNo3, ListNo4, ListNo5, ListIENo, FListNo, SelfDesNo, State, AppType, ApplyName, CName, CEc, CETel_Area, CETel_No, CETel_Exit, AppDate, HandleDate, KeyInDate, KeyInName)"
				+ " select newid(), ListNo1, ListNo2, ListNo3, ListNo4, '0002', '', convert(varchar(36), AutoNumber), 'F-1', 'G', N'變更日期', N'王申請', N'甲運作人', N'王甲', '02', '12345678', '', dateadd(day, -3, getdate()), getdate(), getdate(), ListNo2 from List6App_2 where ListNo2='H9240004';"
				+ " insert into List6App_2 (AutoNumber, ListNo1, ListNo2, ListNo3, ListNo4, ListNo5, MoveDate, MoveWt, WtUnit, ModItem, ONumber, CarKind) select newid(), ListNo1, ListNo2, ListNo3, ListNo4, '0002', dateadd(day, 15, MoveDate), 100, N'公斤',"
				+ " N'變更日期:[由舊改為新](" + old + ")(副聯變更)', convert(varchar(36), AutoNumber), '1' from List6App_2 where ListNo2='H9240004'");
			var browser = LogIn("H9240004");
			// The sub-copy's application date, three days before its approval, is shown with or
			// without Type and under either Lno.
			foreach (string query in new[] { "Lno=G&Type=F", "Lno=P&Type=F", "Lno=G", "Lno=P" })
				Assert.Contains(Roc(DateTime.Today.AddDays(-3), "00"), browser.Get("/ToxicUC3/ToxicUC35/LookFData.aspx?" + query + "&ListNo=" + copy).Html);
			// A ListNo holding several comma-separated numbers still shows the sub-copy, under
			// Type S and N.
			foreach (string type in new[] { "S", "N" })
				Assert.Contains(copy, browser.Get("/ToxicUC3/ToxicUC35/LookFData.aspx?Lno=G&Type=" + type + "&ListNo=" + copy + "," + old).Html);
		}
	}
}
