/*
 * Drives the transport-manifest web form through a scripted Browser against the shared Site, then
 * checks both the rendered pages and the rows written to the List6App tables. The constructor
 * seeds companies, permits, components, customs codes and agency settings once per process, and
 * every test relies on that data. Helpers find ASP.NET control names by suffix, collect alert
 * messages, add trips, pull the list number from the response page and post files as multipart.
 * The tests cover single-trip, multi-trip, export and import manifests, the counterpart picker,
 * amendments of approved manifests, and the refusals and navigation buttons of the form.
 */
using System;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Xunit;

namespace ToxicWeb.Tests
{
	/// <summary>Transport manifests (UC35): Delive.aspx and its print controls, the SearFac/UCSearFac picker, ResponseInfo and the EPS exchange.</summary>
	[Collection("site")]
	public class DeliveTests
	{
		readonly Site site;
		/// <summary>
		/// Static because xUnit builds a new instance for each test; without the flag every test
		/// would insert the seed rows again.
		/// </summary>
		static bool seeded;
		/// <summary>
		/// Source is typed into tbWdPerno as the goods' source permit; Form is completed by a mode
		/// such as One, More or Import.
		/// </summary>
		const string Source = "登記備查:188-16-M-001", Form = "/ToxicUC3/ToxicUC35/Delive.aspx?L=";

		public DeliveTests(Site site)
		{
			this.site = site;
			// Locking on the type lets only one constructor seed when instances are built at the
			// same time.
			lock (typeof(DeliveTests))
			{
				if (seeded) return;
				site.AddCompany("H8000001", "H8000001", "pw8", "八號化工", "八號化工");
				site.AddCompany("H8000002", "H8000002", "pw8", "九號化工", "九號化工");
				// The doubled quote inside the 18803 literals stores a component name holding an
				// apostrophe, which the export test reads back. Permit 188-16-M-001 gives its
				// second component 18802 no quantity, which is why Begin types one.
				site.Sql(@"insert into op_company (c_no, comp_name, Comp_ID, add3, contact_name, contact_tel1, contact_tel2, contact_tel3, contact_tel4, email) values ('H8000001', N'八號化工', '12345678', N'澎湖縣馬公市中正路1號', N'王小明', '06', '927', '1234', '', 'h8@x.tw')
					insert into op_company (c_no, comp_name, Comp_ID, add3, contact_name, contact_tel1, contact_tel2, contact_tel3, contact_tel4, email) values ('H8000002', N'九號化工', '87654321', N'澎湖縣湖西鄉中山路2號', N'李大華', '06', '921', '5678', '', 'h9@x.tw')
					insert into permit1_doc (per_no1, c_no, place_no, del) values ('188-16-M-001', 'H8000001', 'H8000001', '')
					insert into permit1_doc (per_no1, c_no, place_no, del) values ('188-16-M-002', 'H8000002', 'H8000002', '')
					insert into permit1_toxic (per_no1, toxic_no, cname, content_no1, qty1, content_no2, qty_unit) values ('188-16-M-001', '188', N'清潔溶劑', '18801', '30', '18802', '%w/w')
					insert into permit1_toxic (per_no1, toxic_no, cname, content_no1, qty1, qty_unit) values ('188-16-M-002', '188', N'工業溶劑', '18801', '50', '%w/w')
					insert into C_toxic (toxic_no, cname) values ('18801', N'八號甲')
					insert into C_toxic (toxic_no, cname) values ('18802', N'八號乙')
					insert into CCC_Code (ccc_no, ccc_name) values ('2902300088', N'八號甲')
					insert into CCC_Code (ccc_no, ccc_name) values ('2903120000', N'二氯甲烷')
					insert into GOVT (GOVNO, GOVNAME, GOVABR) values ('16', N'澎湖縣環保局', N'澎湖縣')
					insert into GOVT (GOVNO, GOVNAME, GOVABR) values ('22', N'高雄市環保局', N'高雄市')
					insert into List6GPSet (GovNo, SgList, SgListM, NtList, NtListM, FList) values ('16', '1', '1', '1', '1', '1')
					insert into List6GPSet (GovNo, SgList, SgListM, NtList, NtListM, FList) values ('22', '0', '0', '0', '0', '0')
					insert into C_COUNTY (COUNTY_CO, COUNTY_NA, id) values ('X', N'澎湖縣', 16)
					insert into C_COUNTY (COUNTY_CO, COUNTY_NA, id) values ('E', N'高雄市', 22)
					insert into permit1_doc (per_no1, c_no, place_no, del) values ('188-16-M-003', 'H8000001', 'H8000001', '')
					insert into permit1_toxic (per_no1, toxic_no, cname, content_no1, qty1, qty_unit) values ('188-16-M-003', '188', N'硬化劑', '18803', '40', '%w/w')
					insert into C_toxic (toxic_no, cname) values ('18803', N'4,4''-二胺基二苯甲烷')
					insert into CCC_Code (ccc_no, ccc_name) values ('2921510000', N'4,4''-二胺基二苯甲烷')
					insert into permit_doc (per_no, c_no, place_no, del) values (N'188輸入0001', 'H8000001', 'H8000001', '')
					insert into permit_toxic (per_no, toxic_no, cname, content_no1, qty1, qty_unit) values (N'188輸入0001', '188', N'輸入溶劑', '18801', '10', '%w/w')");
				// Set only after the batch returns, so a failed insert leaves the flag false and
				// the next test tries again.
				seeded = true;
			}
		}

		/// <summary>
		/// ASP.NET renders a nested control's name as a $-separated path, so the full name is found
		/// as the first name attribute ending in "$" plus id; the test fails when none is on the
		/// page.
		/// </summary>
		static string Name(Page page, string id)
		{
			Match m = Regex.Match(page.Html, @"name=""([^""]*\$" + id + @")""");
			Assert.True(m.Success, "no " + id + " on " + page.Url);
			return m.Groups[1].Value;
		}

		/// <summary>
		/// Joins every alert('...') message in the page with "|", giving an empty string when there
		/// is none, which the tests compare against "".
		/// </summary>
		static string Alerts(Page page) { return string.Join("|", Regex.Matches(page.Html, @"alert\('([^']*)'\)").Cast<Match>().Select(m => m.Groups[1].Value)); }

		/// <summary>
		/// Invariant culture keeps the yyyy/MM/dd form whatever the machine's calendar or
		/// separators; Day(10) is ten days from now.
		/// </summary>
		static string Day(int days) { return DateTime.Now.AddDays(days).ToString("yyyy/MM/dd", CultureInfo.InvariantCulture); }

		/// <summary>Logs in as H8000001, opens the form from the UC3-1 menu, chooses the kind, takes the composition from the source permit (typing component 2)
		/// and picks the permit holder in the SearFac pop-up, so that the owner is the permit holder.</summary>
		static Page Begin(Browser b, string mode, string kind)
		{
			// The login result page is posted on to the form with __PREVIOUSPAGE blanked.
			Page p = b.PostTo(b.LogIn("H8000001", "", "pw8"), "ToxicUC35/Delive.aspx?L=" + mode, null, "__PREVIOUSPAGE", "");
			// A null kind leaves the import/export choice at the form's default.
			if (kind != null) p = b.PostBack(p, "rbnlImportExport", "", "rbnlImportExport", kind);
			p = b.Post(p, "btnGetCont", "tbWdPerno", Source);
			// The second component's content sits in a generated control, so its full name comes
			// from Name; the 5 typed here is what later shows as "八號乙，5%w/w" and is stored as
			// ToxicCon_2.
			p = b.Post(p, Name(p, "btnPick"), Name(p, "txtValue2"), "5");
			// B is X for an export and S for every other kind.
			Page s = b.Get("/ToxicUC3/ToxicUC35/SearFac.aspx?B=" + (kind == "輸出申報" ? "X" : "S") + "&objtbImportExport=&objlbPermTValue=");
			s = b.Post(s, "UCSearFac1$btnSear", "UCSearFac1$tbCNoNa", "H8000001");
			s = b.Post(s, Name(s, "btnCho"));
			Assert.Contains(Source, s.Html);
			// Choosing this owner type fills the owner fields from the picked holder, checked by
			// the company name now set as a field value.
			p = b.PostBack(p, "rbltOPerType", "", "rbltOPerType", "同貨源許可文件持有人");
			Assert.Contains("value=\"八號化工\"", p.Html);
			return p;
		}

		/// <summary>
		/// The new row's control-name prefix is taken from the first txtMoveDateDD on the page; its
		/// date, the fixed time 09:30, the weight and the unit are then saved through lbnUpdate.
		/// </summary>
		static Page AddTrip(Browser b, Page p, int days, string weight, string unit)
		{
			p = b.Post(p, Name(p, "btnAddMove"));
			string row = Regex.Match(p.Html, @"name=""([^""]*)txtMoveDateDD""").Groups[1].Value;
			return b.PostBack(p, row + "lbnUpdate", "", row + "txtMoveDateDD", Day(days), row + "ddlMoveDateHH", "09", row + "ddlMoveDateMM", "30", row + "txtMoveWt", weight, row + "ddlWtUnit", unit);
		}

		/// <summary>
		/// Checks that the post ended on ResponseInfo.aspx and takes the 22-character list number
		/// from the link to the given look page. The number is agency (2) + company (8) + component
		/// (5) + year (3) + serial (4), as in 16H8000001188011159001.
		/// </summary>
		static string ListNo(Page response, string look)
		{
			Assert.EndsWith("/ResponseInfo.aspx", response.Url.AbsolutePath);
			Match m = Regex.Match(response.Html, look + @"\.aspx\?Lno=[GQ]&Type=\w&ListNo=(\w{22})");
			Assert.True(m.Success, "no " + look + " link on " + response.Url);
			return m.Groups[1].Value;
		}

		/// <summary>
		/// A header row is found by joining its five ListNo parts; exactly one row must match.
		/// </summary>
		DataRow Manifest(string listNo)
		{
			DataTable t = site.Query("select * from List6App_1 where ListNo1+ListNo2+ListNo3+ListNo4+ListNo5 = '" + listNo + "'");
			Assert.Equal(1, t.Rows.Count);
			return t.Rows[0];
		}

		/// <summary>
		/// One List6App_2 row is stored for each trip of the manifest.
		/// </summary>
		int Trips(string listNo) { return site.Query("select * from List6App_2 where ListNo1+ListNo2+ListNo3+ListNo4+ListNo5 = '" + listNo + "'").Rows.Count; }

		/// <summary>The form posted as multipart/form-data with one file, as a browser uploads it.</summary>
		static Page Upload(Browser b, Page page, string button, string fileField, string fileName, byte[] content)
		{
			// A fresh GUID in the boundary keeps it from occurring inside any field value or the
			// file bytes.
			string boundary = "h8" + Guid.NewGuid().ToString("N");
			var body = new MemoryStream();
			Action<string> w = s => { byte[] x = Encoding.UTF8.GetBytes(s); body.Write(x, 0, x.Length); };
			// Every current field, view state included, is sent back; setting the button's name
			// makes the server raise that button's click.
			var fields = page.Fields();
			fields[button] = "x";
			foreach (var kv in fields) w("--" + boundary + "\r\nContent-Disposition: form-data; name=\"" + kv.Key + "\"\r\n\r\n" + kv.Value + "\r\n");
			// The file part comes last, its bytes written raw after the part header.
			w("--" + boundary + "\r\nContent-Disposition: form-data; name=\"" + fileField + "\"; filename=\"" + fileName + "\"\r\nContent-Type: application/octet-stream\r\n\r\n");
			body.Write(content, 0, content.Length);
			// The leading CRLF ends the file part before the closing boundary.
			w("\r\n--" + boundary + "--\r\n");
			// The action attribute is HTML-decoded because & is rendered as &amp;, then resolved
			// against the page's URL.
			string action = System.Web.HttpUtility.HtmlDecode(Page.Attr(Regex.Match(page.Html, @"<form\b[^>]*>").Value, "action"));
			return b.Send(new Uri(page.Url, action), "multipart/form-data; boundary=" + boundary, body.ToArray());
		}

		[Fact]
		public void SingleTripManifestIsPreviewedAndStored()
		{
			var b = new Browser(site);
			Page p = Begin(b, "One", "國內運送");
			p = b.PostBack(p, "rbltAPerType", "", "rbltAPerType", "同所有人");
			p = b.PostBack(p, "rbltMoveType", "", "rbltMoveType", "ID");
			p = b.PostBack(p, "rbltStartPCheck", "", "rbltStartPCheck", "同所有人地址");
			p = b.PostBack(p, "rbltEndPCheck", "", "rbltEndPCheck", "同受貨人地址");
			// The page returned by choosing "其他" is only inspected and dropped, so p keeps the end
			// point tied to the receiver's address.
			Assert.DoesNotContain("readonly", Regex.Match(b.PostBack(p, "rbltEndPCheck", "", "rbltEndPCheck", "其他").Html, @"<input[^>]*name=""tbEndPCName""[^>]*>").Value);
			p = AddTrip(b, p, 10, "12.5", "公斤");
			// btnAppSend builds the preview page; btnSend later stores it.
			p = b.Post(p, "btnAppSend", "tbKeyinName", "陳填表", "tbCSetNo", "S-8", "CarKind", "rbCarKind2");
			Assert.Equal("", Alerts(p));
			// The composition joins the permit's 30% for the first component with the 5% typed in
			// Begin.
			Assert.Contains("清潔溶劑(含八號甲，30%w/w、八號乙，5%w/w)", p.Html);
			Assert.Contains("PrintList1_lbMoveW\">12.5 公斤", p.Html);
			// A single-trip preview has no multi-trip data grid.
			Assert.DoesNotContain("Mtimes1_dtgMoveDatashow", p.Html);

			// The expected number's first four parts: agency 16, company H8000001, component 18801
			// and the current year minus 1911 padded to three digits.
			string prefix = "16H800000118801" + (DateTime.Now.Year - 1911).ToString("000");
			// The largest serial under that prefix is read before sending: none gives 0001, a
			// stored 0007 gives 0008.
			object last = site.Query("select max(ListNo5) from List6App_2 where ListNo1+ListNo2+ListNo3+ListNo4 = '" + prefix + "'").Rows[0][0];
			string listNo = ListNo(b.Post(p, "btnSend"), "LookData");
			Assert.Equal(prefix + (last is DBNull ? 1 : int.Parse((string)last) + 1).ToString("0000"), listNo);	// the serial from usp_List6App_GetNew_ID
			DataRow m = Manifest(listNo);
			// MTime S is the single-trip kind; ToxicCon_2 holds the 5 typed for the second
			// component.
			Assert.Equal(new object[] { "S", "G", "5", "ID", "八號化工", "陳填表" }, new[] { m["MTime"], m["State"], m["ToxicCon_2"], m["MoveType"], m["GAName"], m["ApplyName"] });
			Assert.Equal(1, Trips(listNo));
		}

		[Fact]
		public void MultiTripManifestWithTypedCompositionNeedsFiveTrips()
		{
			var b = new Browser(site);
			b.LogIn("H8000001", "", "pw8");
			// Opened by URL rather than through the menu; the owner is therefore typed later
			// instead of picked.
			Page p = b.Get(Form + "More");
			// btnKeyinChem lets the composition be typed by hand instead of read from the permit.
			p = b.Post(p, "btnKeyinChem", "tbWdPerno", Source);
			// Field name and value pairs; index 11 is the second component's share.
			string[] chem = { "tbTGName", "調和溶劑", "rbltContUnit", "%w/w", "ddltToxic1", "18801", "tbpartN", "80", "ddltToxic2", "18802", "tbMixSecond", "30" };
			// 80 + 30 = 110 is over 100 and gets the total alert.
			Assert.Contains("三種成分總合超過100", Alerts(b.Post(p, "btnSaveChem", chem)));
			// 80 + 20 = 100 is accepted.
			chem[11] = "20";
			p = b.Post(p, "btnSaveChem", chem);
			Assert.Contains("調和溶劑(含八號甲，80%w/w、八號乙，20%w/w)", p.Html);
			p = b.PostBack(p, "rbltAPerType", "", "rbltAPerType", "同所有人", "tbOPerNo", Source, "tbOCName", "八號化工", "tbOAddr", "澎湖縣馬公市中正路1號", "tbOEmConP", "王小明", "tbOTelLNo", "06", "tbOTNo", "9271234");
			p = b.PostBack(p, "rbltMoveType", "", "rbltMoveType", "AD");
			p = b.PostBack(p, "rbltStartPCheck", "", "rbltStartPCheck", "同所有人地址");
			p = b.PostBack(p, "rbltEndPCheck", "", "rbltEndPCheck", "同受貨人地址");
			// Four trips on the next four days, one tonne each.
			for (int i = 1; i <= 4; i++) p = AddTrip(b, p, i, "1", "公噸");
			// Four trips are too few for this multi-trip form, and sending is refused.
			Assert.Contains("運送資料筆數未超過5次", Alerts(b.Post(p, "btnAppSend", "tbKeyinName", "陳填表", "CarKind", "rbCarKind3")));
			p = AddTrip(b, p, 5, "500", "公斤");
			// Overriding tbOPerNo with the bare permit number for this one post raises the
			// component-number mismatch alert.
			Assert.Contains("毒化物編號不一致", Alerts(b.Post(p, "btnAppSend", "tbKeyinName", "陳填表", "CarKind", "rbCarKind3", "tbOPerNo", "188-16-M-001")));
			// Posted from the page before the refused attempt, so the override is gone.
			p = b.Post(p, "btnAppSend", "tbKeyinName", "陳填表", "CarKind", "rbCarKind3");
			Assert.Equal("", Alerts(p));
			// Each preview trip row is a one-digit cell followed by a date cell; five are
			// expected.
			Assert.Equal(5, Regex.Matches(p.Html, @"<td>\d</td><td>\d{4}/").Count);

			Page r = b.Post(p, "btnSend");
			string listNo = ListNo(r, "LookNData");
			Assert.Contains("本次網路申報共1張", r.Html);
			DataRow m = Manifest(listNo);
			// MTime N is the multi-trip kind, and GoodsName is the typed mixture name.
			Assert.Equal(new object[] { "N", "W", "AD", "同受貨人", "調和溶劑" }, new[] { m["MTime"], m["State"], m["MoveType"], m["GMName"], m["GoodsName"] });
			Assert.Equal(5, Trips(listNo));
		}

		[Fact]
		public void ExportManifestUploadsItsDocumentsAndIsSentToEps()
		{
			var b = new Browser(site);
			Page p = Begin(b, "One", "輸出申報");
			// The CCC code field is prefilled as code;name from the seeded mapping of component
			// 18801.
			Assert.Contains("value=\"2902300088;八號甲\"", p.Html);
			p = b.PostBack(p, "rbltMoveType", "", "rbltMoveType", "ID");
			p = AddTrip(b, p, 7, "2", "公噸");
			// A file named .exe is refused with the allowed-types alert.
			Assert.Contains("檔案只限(JPG,GIF,DOC,PDF)", Alerts(Upload(b, p, "btnTrPlan", "upfTrPlan", "plan.exe", new byte[] { 77, 90 })));
			p = Upload(b, p, "btnTrPlan", "upfTrPlan", "plan.pdf", Encoding.ASCII.GetBytes("%PDF-1.4 plan"));
			// The stored name is the company number plus 14 digits, kept in a folder named by the
			// first three characters of the company number.
			string file = Regex.Match(p.Html, @"/Upload/DeliveList/H80/H8000001/(H8000001_\d{14}\.pdf)").Groups[1].Value;
			Assert.True(File.Exists(Path.Combine(site.Root, "Upload", "DeliveList", "H80", "H8000001", file)), file);
			string popups = "/ToxicUC3/ToxicUC35/", places = popups + "incFile/noquery.asp?col=place_no&Kind=licB&UserCID=H8000001&formEPS=&dor=";	// 起運地點資料帶入, 岸邊提貨, C.C.C.CODE 查詢
			// Pick returns the field name and value pairs a pop-up fills; the end-point lookup
			// fills tbEndC_No first.
			Assert.Equal("tbEndC_No", b.Pick(places + "end", "H8000001")[0]);
			var form = new System.Collections.Generic.List<string> { "tbKeyinName", "陳填表", "CarKind", "rbCarKind2" };
			// The start place, port and CCC code chosen in the pop-ups are posted along with the
			// preview.
			form.AddRange(b.Pick(places + "start", "H8000001"));
			form.AddRange(b.Pick(popups + "incFile/outlist.asp?type=end", "基隆港"));
			form.AddRange(b.Pick(popups + "CCC_Code.asp?qstr=%20", "二氯甲烷"));
			p = b.Post(p, "btnAppSend", form.ToArray());
			Assert.Equal("", Alerts(p));
			Assert.Contains("Mtimes1_lbAppType\">輸出申報", p.Html);

			Page r = b.Post(p, "btnSend");
			string listNo = ListNo(r, "LookVData");
			DataRow m = Manifest(listNo);
			// The import/export number is stored in three parts and joined here; an export gets
			// the EPJ2X1188 prefix and five digits.
			string ieNo = (string)m["ListIENo1"] + m["ListIENo2"] + m["ListIENo3"];
			Assert.Matches(@"^EPJ2X1188\d{5}$", ieNo);
			Assert.Contains(ieNo, r.Html);
			// EPSState True and TrPlan holding the uploaded file's name.
			Assert.Equal(new object[] { "V", "G", "True", file }, new[] { m["MTime"], m["State"], m["EPSState"], m["TrPlan"] });
			Assert.Equal(new object[] { "H8000001", "澎湖縣馬公市中正路1號", "基隆港", "基隆市基隆港", "2903120000;二氯甲烷" }, new[] { m["StartPtC_No"], m["StartPtAddr"], m["EndPtName"], m["EndPtAddr"], m["CCC_Code"] });
			// Exactly one EPS document is written under that number, with trade type E.
			DataTable eps = site.Query("select DocXml from EPS_Document where DocNo = '" + ieNo + "'");
			Assert.Equal(1, eps.Rows.Count);
			Assert.Contains("<TradeType>E</TradeType>", (string)eps.Rows[0][0]);

			Page q = b.Post(b.Get(Form + "Import"), "btnGetCont", "tbWdPerno", "登記備查:188-16-M-003");	// a component whose name holds a quote
			// The apostrophe in the component name survives into tbCCCCode.
			Assert.Equal("2921510000;4,4'-二胺基二苯甲烷", b.Post(q, Name(q, "btnPick")).Fields()["tbCCCCode"]);
		}

		[Fact]
		public void ImportManifestWaitingForReviewIsWithdrawnFromEpsWhichHoldsNoSuchDocument()
		{
			var b = new Browser(site);
			Page p = Begin(b, "Import", "輸入申報");
			p = b.PostBack(p, "rbltAPerType", "", "rbltAPerType", "同所有人");
			p = b.PostBack(p, "rbltMoveType", "", "rbltMoveType", "ID");
			p = b.PostBack(p, "rbltEndPCheck", "", "rbltEndPCheck", "同受貨人地址");
			p = AddTrip(b, p, 6, "300", "公斤");
			// Index 5 is the value of tbImportDate.
			var form = new System.Collections.Generic.List<string> { "tbKeyinName", "陳填表", "CarKind", "rbCarKind2", "tbImportDate", Day(8) };
			form.AddRange(b.Pick("/ToxicUC3/ToxicUC35/incFile/outlist.asp?type=start", "高雄港"));
			// An import date 8 days out with the trip 6 days out raises the date alert; 5 days out
			// passes.
			Assert.Contains("進口日期不可以小於運送日期", Alerts(b.Post(p, "btnAppSend", form.ToArray())));
			form[5] = Day(5);
			p = b.Post(p, "btnAppSend", form.ToArray());
			Assert.Equal("", Alerts(p));

			DataRow m = Manifest(ListNo(b.Post(p, "btnSend"), "LookVData"));
			// An import gets the EPJ2E2188 prefix, and the port picked as start becomes
			// StartPtAddr.
			Assert.Matches(@"^EPJ2E2188\d{5}$", (string)m["ListIENo1"] + m["ListIENo2"] + m["ListIENo3"]);
			Assert.Equal("高雄市高雄港", m["StartPtAddr"]);
			// EPSState stays False for this import, which waits in state W.
			Assert.Equal(new object[] { "V", "W", "False" }, new[] { m["MTime"], m["State"], m["EPSState"] });
		}

		[Fact]
		public void PickerFillsTheCounterpartFromAPermitOrFromTypedData()
		{
			var b = new Browser(site);
			b.LogIn("H8000001", "", "pw8");
			// B=A with the permit passed in the query; a search for a partial name finds the
			// second company.
			Page s = b.Get("/ToxicUC3/ToxicUC35/SearFac.aspx?B=A&objtbImportExport=A&objlbPermTValue=" + Uri.EscapeDataString(Source));
			s = b.Post(s, "UCSearFac1$btnSear", "UCSearFac1$tbCNoNa", "九號");
			// btnCho2 answers with a script calling getValue, and the hidden fields carry the
			// chosen name, permit, address and contact.
			s = b.Post(s, Name(s, "btnCho2"));
			Assert.Contains("<script>getValue()</script>", s.Html);
			Assert.Equal(new[] { "九號化工", "登記備查:188-16-M-002", "澎湖縣湖西鄉中山路2號", "李大華" },
				new[] { "HidNa", "HidPerm", "HidAddr", "HidContN" }.Select(h => s.Fields()["UCSearFac1$" + h]).ToArray());

			s = b.Get("/ToxicUC3/ToxicUC35/SearFac.aspx?B=O&objtbImportExport=&objlbPermTValue=" + Uri.EscapeDataString(Source));
			s = b.Post(s, "UCSearFac1$btnSear", "UCSearFac1$tbCNoNa", "H8000001");
			// Isolates the table row holding the import permit; Singleline lets the row span
			// lines.
			string import = Regex.Match(s.Html, @"<tr>(?:(?!</tr>).)*188輸入0001(?:(?!</tr>).)*</tr>", RegexOptions.Singleline).Value;
			Assert.Contains("選擇運作人", import);
			Assert.DoesNotContain("選擇場所", import);	// an import permit's place is not chosen

			Page p = b.Get(Form + "One");
			// A counterpart typed into the pop-up instead of searched is saved with its permit,
			// address and contact.
			s = b.Post(b.Get("/ToxicUC3/ToxicUC35/SearFac.aspx?B=S&objtbImportExport=&objlbPermTValue="), "UCSearFac1$btnKeyinNew");
			s = b.Post(s, "UCSearFac1$btnSave", "UCSearFac1$txtFacNo", "H8000009", "UCSearFac1$rbltGrant", "許可證", "UCSearFac1$tbGrantNo", "188-16-M-009",
				"UCSearFac1$tbCname", "手填化工", "UCSearFac1$tbRoad", "中正路", "UCSearFac1$tbMNo", "9", "UCSearFac1$tbConp", "趙聯絡", "UCSearFac1$tbMTelLNo", "06", "UCSearFac1$tbMTNo", "9270009");
			Assert.Contains("getValue()", s.Html);
			// Choosing the owner type with tbWdPerno set to the typed permit fills the owner
			// fields from that saved entry.
			p = b.PostBack(p, "rbltOPerType", "", "rbltOPerType", "同貨源許可文件持有人", "tbWdPerno", "許可證:188-16-M-009");
			Assert.Equal(new[] { "H8000009", "手填化工", "趙聯絡", "9270009" }, new[] { "tbOC_No", "tbOCName", "tbOEmConP", "tbOTNo" }.Select(f => p.Fields()[f]).ToArray());
			Assert.EndsWith("中正路9號", p.Fields()["tbOAddr"]);
		}

		[Fact]
		public void ApprovedManifestIsAmendedByItsOwnPlaceOnly()
		{
			// Serial 9001 stays clear of serials made by usp_List6App_GetNew_ID in the other
			// tests; the trip is nine days out at 10:00.
			string listNo = "16H8000001188011159001", trip = DateTime.Now.AddDays(9).ToString("yyyy/MM/dd 10:00", CultureInfo.InvariantCulture);
			// Seeds an approved manifest, State G, and its one trip directly, without going
			// through the form.
			site.Sql(@"insert into List6App_1 (AutoNumber, ListNo1, ListNo2, ListNo3, ListNo4, ListNo5, MTime, AppType, WayType, PackType, GSPType, GSPer_No, GoodsName, ConUnit,
					Toxic_No_1, ToxicCon_1, Toxic_No_2, ToxicCon_2, Toxic_No_3, ToxicCon_3, GOPType, GOPer_No, GOC_No, GOName, GOAddr, GOEc, GOETel_Area, GOETel_No, MoveType, GMName,
					GMEc, GMETel_Area, GMETel_No, GAPType, GAPer_No, GAC_No, GAName, GAAddr, GACnP, GACTel_Area, GACTel_No, StartPtName, StartPtAddr, EndPtName, EndPtAddr,
					ApplyName, KeyinName, AppDate, State, TrPlan, ExDoc)
				values (newid(), '16', 'H8000001', '18801', '115', '9001', 'S', 'G', N'公路運送', 'PK', '2', '188-16-M-001', N'清潔溶劑', '%w/w',
					'18801', '30', '', '0', '', '0', '2', '188-16-M-001', 'H8000001', N'八號化工', N'澎湖縣馬公市中正路1號', N'王小明', '06', '9271234', 'ID', N'八號化工',
					N'王小明', '06', '9271234', '2', '188-16-M-001', 'H8000001', N'八號化工', N'澎湖縣馬公市中正路1號', N'王小明', '06', '9271234', N'八號化工', N'澎湖縣馬公市中正路1號', N'八號化工', N'澎湖縣馬公市中正路1號',
					N'陳填表', 'H8000001', getdate(), 'G', '', '')
				insert into List6App_2 (AutoNumber, ListNo1, ListNo2, ListNo3, ListNo4, ListNo5, MoveDate, MoveWt, WtUnit, MoveCarNo, ModItem, CarKind)
				values (newid(), '16', 'H8000001', '18801', '115', '9001', '" + trip + "', 2, N'公噸', '', '', '2')");

			var other = new Browser(site);
			other.LogIn("H8000002", "", "pw8");
			// The from value holds an apostrophe so the redirect script can be checked for
			// escaping it.
			Page q = other.PostBack(other.Get(Form + "One&from=O'Neil"), "ckbAppType", "", "ckbAppType", "on");
			Assert.Contains("查無可變更資料');location.href = '/ToxicUC3/ToxicUC35/Delive.aspx?L=One&from=O\\u0027Neil';", other.Post(q, "btnChange", "tbOldAppNo", listNo).Html);

			var b = new Browser(site);
			b.LogIn("H8000001", "", "pw8");
			// The multi-trip form refuses a single-trip list number.
			Assert.Contains("該聯單號碼屬於單次運送聯單", Alerts(b.Post(b.PostBack(b.Get(Form + "More"), "ckbAppType", "", "ckbAppType", "on"), "btnChange", "tbOldAppNo", listNo)));
			Page p = b.PostBack(b.Get(Form + "One"), "ckbAppType", "", "ckbAppType", "on");
			p = b.Post(p, "btnChange", "tbOldAppNo", listNo);
			Assert.Contains("value=\"八號化工\"", p.Html);
			Assert.Equal("同貨源許可文件持有人", p.Fields()["rbltOPerType"]);
			// The edit link's control name is read from its __doPostBack call, where the quotes
			// are rendered as &#39;.
			string edit = Regex.Match(p.Html, @"__doPostBack\(&#39;([^&]*lbnEdit)&#39;").Groups[1].Value;
			p = b.PostBack(p, edit);
			// Only the trip's hour changes, to 15.
			p = b.PostBack(p, edit.Replace("lbnEdit", "lbnUpdate"), "", edit.Replace("lbnEdit", "ddlMoveDateHH"), "15");
			p = b.Post(p, "btnAppSend", "tbOEmConP", "林新聯絡", "tbKeyinName", "陳填表");
			Assert.Contains("變更申報(原聯單核章號碼:" + listNo + ")", p.Html);
			// An amendment keeps the original list number.
			Assert.Equal(listNo, ListNo(b.Post(p, "btnSend"), "LookData"));

			DataRow m = Manifest(listNo);
			// AppType M marks the amendment.
			Assert.Equal(new object[] { "林新聯絡", "M", "G" }, new[] { m["GOEc"], m["AppType"], m["State"] });
			Assert.Equal(15, Convert.ToDateTime(site.Query("select MoveDate from List6App_2 where ListNo5 = '9001' and ListNo2 = 'H8000001'").Rows[0][0]).Hour);
			// The previous header values are copied into the log table, so it still holds the old
			// contact.
			Assert.Equal("王小明", site.Query("select GOEc from List6App_1_log where ListNo2 = 'H8000001' and ListNo5 = '9001'").Rows[0][0]);
			// The previous trip row is logged as well, one row for the one trip.
			Assert.Equal(1, site.Query("select * from List6App_2_log where ListNo2 = 'H8000001' and ListNo5 = '9001'").Rows.Count);
		}

		[Fact]
		public void AmendedImportByAirKeepsItsTransportWay()
		{
			string listNo = "16H8000001188011159002", trip = DateTime.Now.AddDays(9).ToString("yyyy/MM/dd 10:00", CultureInfo.InvariantCulture);
			// Seeds an approved import carried by air, with empty CarKind.
			site.Sql(@"insert into List6App_1 (AutoNumber, ListNo1, ListNo2, ListNo3, ListNo4, ListNo5, ListIENo1, ListIENo2, ListIENo3, MTime, AppType, WayType, PackType, GSPType, GSPer_No, GoodsName, ConUnit,
					Toxic_No_1, ToxicCon_1, Toxic_No_2, ToxicCon_2, Toxic_No_3, ToxicCon_3, GOPType, GOPer_No, GOC_No, GOName, GOAddr, GOEc, GOETel_Area, GOETel_No, GOCIP, MoveType, GMName, GMEc, GMETel_Area, GMETel_No,
					GAPType, GAPer_No, GAC_No, GAName, GAAddr, GACnP, GACTel_Area, GACTel_No, StartPtName, StartPtAddr, EndPtName, EndPtAddr, ApplyName, KeyinName, AppDate, State, TrPlan, ExDoc, CCC_Code)
				values (newid(), '16', 'H8000001', '18801', '115', '9002', 'EPJ2W2188', '0000', '2', 'V', 'G', N'本國航空運送', 'PK', '2', '188-16-M-001', N'清潔溶劑', '%w/w',
					'18801', '30', '', '0', '', '0', '2', '188-16-M-001', 'H8000001', N'八號化工', N'澎湖縣馬公市中正路1號', N'王小明', '06', '9271234', '12345678', 'ID', N'八號化工', N'王小明', '06', '9271234',
					'2', '188-16-M-001', 'H8000001', N'八號化工', N'澎湖縣馬公市中正路1號', N'王小明', '06', '9271234', N'馬公機場', N'澎湖縣馬公市機場路1號', N'八號化工', N'澎湖縣馬公市中正路1號',
					N'陳填表', 'H8000001', getdate(), 'G', '', '', '2902300088;八號甲')
				insert into List6App_2 (AutoNumber, ListNo1, ListNo2, ListNo3, ListNo4, ListNo5, MoveDate, MoveWt, WtUnit, MoveCarNo, ModItem, CarKind, ValidDate)
				values (newid(), '16', 'H8000001', '18801', '115', '9002', '" + trip + "', 2, N'公噸', '', '', '', '" + trip + "')");
			var b = new Browser(site);
			b.LogIn("H8000001", "", "pw8");
			Page p = b.PostBack(b.Get(Form + "One"), "ckbAppType", "", "ckbAppType", "on");
			p = b.Post(p, "btnChange", "tbOldAppNo", listNo);
			// The stored transport way is restored into rbnlCommu.
			Assert.Equal("本國航空運送", p.Fields()["rbnlCommu"]);
			p = b.Post(p, "btnAppSend", "tbKeyinName", "陳填表");
			Assert.Equal("", Alerts(p));
			// The send result is not checked; only the stored WayType is.
			b.Post(p, "btnSend");
			Assert.Equal("本國航空運送", Manifest(listNo)["WayType"]);
		}

		[Fact]
		public void FormRefusesAnIncompleteManifestAndAPastTripAndLeavesAsCoded()
		{
			var b = new Browser(site);
			b.LogIn("H8000001", "", "pw8");
			Page p = b.Get(Form + "One");
			// An empty preview gets one alert with a "-" line for each missing item.
			string alert = Alerts(b.Post(p, "btnAppSend"));
			Assert.Contains("-請輸入填表人", alert);
			Assert.Contains("-請選擇申報項目為輸入或輸出", alert);
			Assert.Contains("-請輸入毒性化學物質貨源成分資料", alert);
			// A trip dated yesterday is refused with its message in the page.
			Assert.Contains("運送時間需晚於現在", AddTrip(b, b.PostBack(p, "rbnlImportExport", "", "rbnlImportExport", "國內運送"), -1, "1", "公噸").Html);
			Page t = AddTrip(b, b.Get(Form + "More"), 3, "2500", "公克");
			// 2500 grams are shown as 2.5.
			Assert.Contains("lbMoveWQty\">2.5</span>", t.Html);	// 公斤
			string edit = Regex.Match(t.Html, @"__doPostBack\(&#39;([^&]*lbnEdit)&#39;").Groups[1].Value;
			Assert.Contains("lbnEdit", b.PostBack(b.PostBack(t, edit), edit.Replace("lbnEdit", "lbnCancel")).Html);	// a saved trip stays when its edit is cancelled

			// Giving up reloads the same form.
			Assert.EndsWith("/ToxicUC3/ToxicUC35/Delive.aspx?L=More", b.Post(b.Get(Form + "More"), "btnGiveup").Url.PathAndQuery);
			// p is still the One form from the start of the test.
			Assert.EndsWith("/ToxicUC3/UC3-1.aspx", b.Post(p, "btnBackMain").Url.AbsolutePath);
		}
	}
}
