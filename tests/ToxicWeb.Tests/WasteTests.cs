/*
 * Exercises the waste-declaration pages under Dir: searching, deleting to history, editing,
 * printing and filing new declarations, both ordinary ones with chemical items and equipment ones.
 * Seed creates a company, its place, a permit, county W and two chemicals, then logs in.
 * Declaration writes finished declarations straight into Junk_State and its detail tables. Each
 * test uses its own company number, so the tests share the Site database without colliding.
 * Upload, Link, Alert and Named turn the rendered forms into the posts that a browser would send.
 * The asserts then read back the tables, the _m history copies and the files under Upload/Junk.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using Xunit;

namespace ToxicWeb.Tests
{
	/// <summary>Waste declarations (UC33): search, delete, edit, print, and filing a new one through Junk_App.</summary>
	[Collection("site")]
	public class WasteTests
	{
		readonly Site site;
		public WasteTests(Site site) { this.site = site; }

		const string Dir = "/ToxicUC3/ToxicUC33/";
		/// <summary>
		/// The year minus 1911, padded to three digits, followed by MMdd. This gives a
		/// seven-character day stamp that forms part of every declaration id and search year.
		/// </summary>
		static readonly string Today = (DateTime.Now.Year - 1911).ToString("000") + DateTime.Now.ToString("MMdd");

		/// <summary>The operating place of company cno: W6000001 has W60001PL (county W).</summary>
		static string Place(string cno) { return cno.Substring(0, 2) + cno.Substring(4) + "PL"; }

		/// <summary>A master account cno with its company, its place holding a permit, county W, and the chemicals 00101 and 00201.</summary>
		Browser Seed(string cno)
		{
			// Substring(0, 2) of W6000001 is "W6" and Substring(4) is "0001", so the place is
			// W60001PL. cno must be at least five characters long.
			string place = Place(cno);
			site.AddCompany(cno, cno, "pw", "廢棄公司" + cno, "廢棄公司" + cno);
			// The county and chemical rows are guarded by "if not exists" because every test seeds
			// them again. The company, place and permit rows are new for each cno.
			site.Sql("insert into op_company (c_no, comp_name, add3, boss, boss_id) values ('" + cno + "', N'廢棄公司" + cno + "', N'台北市廢棄路1號', N'王大明', 'A123456789');"
				+ "insert into op_place (place_no, comp_name, add3) values ('" + place + "', N'廢棄工廠" + cno + "', N'新北市工廠路2號');"
				+ "insert into permit_doc (per_no, c_no, place_no) values (N'許字第" + cno + "號', '" + cno + "', '" + place + "');"
				+ "if not exists (select * from C_COUNTY where county_co='W') insert into C_COUNTY (county_co, county_na) values ('W', N'測試縣');"
				+ "if not exists (select * from C_toxic where toxic_no='00101') insert into C_toxic (toxic_no, cname, cname_u, class) values ('00101', N'多氯聯苯', N'多氯聯苯', '1');"
				+ "if not exists (select * from C_toxic where toxic_no='00201') insert into C_toxic (toxic_no, cname, cname_u, class) values ('00201', N'汞', N'汞', '1')");
			var browser = new Browser(site);
			// Logs in with an empty second account number, so the account used is the master
			// account itself.
			browser.LogIn(cno, "", "pw");
			return browser;
		}

		/// <summary>A stored declaration id of place with one item per chemical given (ordinary), or one piece of equipment (flag "Y").</summary>
		string Declaration(string cno, string seq, string flag, string editState, params string[] toxics)
		{
			// For example, place W60001PL with seq 003 gives W60001PL + Today + 003.
			string place = Place(cno), id = place + Today + seq;
			// For equipment (flag Y) the master chemical is fixed at 00101. Otherwise it is
			// toxics[0], so an ordinary declaration needs at least one chemical. Every declaration
			// starts with the note 舊備註, which the history asserts look for.
			var sql = new StringBuilder("insert into Junk_State (ID, C_No, Place_No, Place_Action, Junk_Time, Junk_City, Junk_Toxic, Junk_Name, Junk_Amount, Junk_Unit, Photo_Name, Note, SignName, Boss, BossID, Comp_Name, Comp_Addr, CompPlace_Addr, Toxic001_Flag, Edit_State, Edit_Name, Edit_Date, Creat_Name, Creat_Date) values ('"
				+ id + "', '" + cno + "', '" + place + "', '1;3', '" + Today + "', 'W', '" + (flag == "Y" ? "00101" : toxics[0]) + "', N'廢電容器" + seq + "', 12, N'公斤', '', N'舊備註', N'李簽署', N'王大明', 'A123456789', N'廢棄公司', N'台北市廢棄路1號', N'新北市工廠路2號', '"
				+ flag + "', '" + editState + "', '" + cno + "', getdate(), '" + cno + "', getdate());");
			// An equipment declaration gets one equipment row with NUM 7, its make year and month
			// taken from Today's first five characters, and a stop date of Today.
			if (flag == "Y")
				sql.Append("insert into Junk_State_001Detail (ID, AutoID, NUM, Junk_Name, MakeFac, MakeNo, Type, MakeYM, StopDate, Junk_Place, Note) values ('" + id + "', 1, 7, N'電容器', N'大同', 'M-1', N'C型', '"
					+ Today.Substring(0, 5) + "', '" + Today + "', N'倉庫', N'')");
			// Item AutoIDs run from 1 in argument order, and each item holds 5 %W/W of its
			// chemical and 12 公斤.
			for (int i = 0; i < toxics.Length; i++)
				sql.Append("insert into Junk_State_Detail (ID, AutoID, Junk_Name, Toxic_No, Toxic_Quantity, Toxic_Unit, Junk_Amount, Junk_Unit, Junk_Place, Note) values ('" + id + "', " + (i + 1)
					+ ", N'物品" + (i + 1) + "', '" + toxics[i] + "', 5, '%W/W', 12, N'公斤', N'倉庫', N'');");
			site.Sql(sql.ToString());
			return id;
		}

		/// <summary>The form posted as multipart/form-data with one file, as a browser sends a form holding an input type=file.</summary>
		static Page Upload(Browser browser, Page page, string button, string fileField, string fileName, byte[] content, params string[] nameValues)
		{
			// Starts from the form's current fields, view state included, so only the values being
			// changed need to be given.
			var fields = page.Fields();
			for (int i = 0; i < nameValues.Length; i += 2) fields[nameValues[i]] = nameValues[i + 1];
			// A submit button is only posted when clicked, so its name is added with a dummy
			// value.
			if (button != null) fields[button] = "x";
			// A random boundary cannot occur inside the small text fields and file bytes posted
			// here.
			string boundary = "----h6" + Guid.NewGuid().ToString("N");
			var body = new MemoryStream();
			Action<string> write = s => { byte[] b = Encoding.UTF8.GetBytes(s); body.Write(b, 0, b.Length); };
			foreach (var kv in fields)
				write("--" + boundary + "\r\nContent-Disposition: form-data; name=\"" + kv.Key + "\"\r\n\r\n" + kv.Value + "\r\n");
			// The file part goes after all the other fields. It always claims image/jpeg, so a
			// refusal can only come from the file name.
			write("--" + boundary + "\r\nContent-Disposition: form-data; name=\"" + fileField + "\"; filename=\"" + fileName + "\"\r\nContent-Type: image/jpeg\r\n\r\n");
			body.Write(content, 0, content.Length);
			write("\r\n--" + boundary + "--\r\n");
			// The form's action is HTML-decoded and resolved against the page URL, the same way a
			// browser posts a relative action.
			string action = System.Web.HttpUtility.HtmlDecode(Page.Attr(Regex.Match(page.Html, @"<form\b[^>]*>").Value, "action"));
			return browser.Send(new Uri(page.Url, action), "multipart/form-data; boundary=" + boundary, body.ToArray());
		}

		static string Alert(Page page)
		{
			// Returns the text of the first alert('…') call. When the page has no alert, the
			// failed match gives an empty string.
			return Regex.Match(page.Html, @"alert\('([^']*)'\)").Groups[1].Value;
		}

		/// <summary>The __doPostBack target of the first link with this text (after id, if given: in the grid row of that declaration).</summary>
		static string Link(Page page, string text, string id = "")
		{
			// The search starts at the first occurrence of id, so it finds the link in that
			// declaration's grid row. Without an id it finds the first link with that text on the
			// page.
			Match m = Regex.Match(page.Html.Substring(page.Html.IndexOf(id)), @"__doPostBack\(&#39;([^&]*)&#39;,&#39;&#39;\)"">" + text + "<");
			Assert.True(m.Success, "no link " + text + " " + id);
			return m.Groups[1].Value;
		}

		[Fact]
		public void SearchListsTheCompanysDeclarationsSortsPagesAndShowsApprovedOnesAsApproved()
		{
			Browser browser = Seed("W6000001");
			// Eleven ordinary declarations for chemical 00201. Serial 002 is marked with edit
			// state 1, which the grid is expected to show as approved.
			for (int i = 1; i <= 11; i++) Declaration("W6000001", i.ToString("000"), "", i == 2 ? "1" : "", "00201");
			// The equipment declaration's chemical is 00101, so the 00201 filter below must leave
			// it out.
			string flagged = Declaration("W6000001", "012", "Y", "");
			Page page = browser.Get(Dir + "Q_Junk_State.aspx");
			Assert.Contains("W6000001", page.Html);
			// Filters by place, the year part of Today, a name fragment and the chemical.
			page = browser.Post(page, "B_Query", "dlPlace", "W60001PL", "dlSYear", Today.Substring(0, 3), "txtTName", "廢電容器", "dlToxicNo", "00201");
			Assert.Contains("廢電容器", page.Html.Substring(page.Html.IndexOf("查詢條件")));
			Assert.Contains("W60001PL" + Today + "010", page.Html);
			Assert.DoesNotContain(flagged, page.Html);
			Assert.Contains("審查通過", page.Html);
			// Serial 010 appears and 011 does not, so the first page holds ten rows.
			Assert.DoesNotContain("W60001PL" + Today + "011", page.Html);

			// The pager link "2" opens the page holding the eleventh declaration.
			page = browser.PostBack(page, Link(page, "2"));
			Assert.Contains("W60001PL" + Today + "011", page.Html);
			string sort = Link(page, "聲明書流水號");
			// The serial header is clicked twice. After that, 001 is shown and 011 is not.
			page = browser.PostBack(browser.PostBack(page, sort), sort);
			Assert.Contains(Today + "001", page.Html);
			Assert.DoesNotContain(Today + "011", page.Html);
		}

		[Fact]
		public void DeleteCopiesTheDeclarationAndItsRowsToHistoryButNotAnotherCompanysRow()
		{
			Browser browser = Seed("W6000002");
			// One ordinary declaration with two items and two equipment declarations. The third
			// one is given to another company before it is deleted.
			string id = Declaration("W6000002", "001", "", "", "00201", "00201"), equipment = Declaration("W6000002", "002", "Y", ""), other = Declaration("W6000002", "003", "Y", "");
			Page page = browser.Post(browser.Get(Dir + "Q_Junk_State.aspx"), "B_Query");
			page = browser.PostBack(page, Link(page, "刪除", id));
			Assert.Equal("刪除完成！", Alert(page));
			page = browser.PostBack(page, Link(page, "刪除", equipment));
			// With its C_No changed, the row no longer belongs to the logged-in company, even
			// though its delete link is still on the page.
			site.Sql("update Junk_State set C_No='W6999999' where id='" + other + "'");
			browser.PostBack(page, Link(page, "刪除", other));
			// Only the reassigned declaration is left under this place prefix.
			Assert.Equal(1, site.Query("select * from Junk_State where id like 'W60002PL%'").Rows.Count);
			Assert.Equal(0, site.Query("select * from Junk_State_Detail where id='" + id + "'").Rows.Count);
			// Deleting copies the master row into Junk_State_m and records the deleting account in
			// Del_Name. The item rows move to Junk_State_Detail_m, and equipment rows move to
			// Junk_State_001Detail_m.
			Assert.Equal("W6000002", site.Query("select Del_Name from Junk_State_m where id='" + id + "'").Rows[0][0]);
			Assert.Equal(2, site.Query("select * from Junk_State_Detail_m where id='" + id + "'").Rows.Count);
			Assert.Equal("電容器", site.Query("select Junk_Name from Junk_State_001Detail_m where id='" + equipment + "'").Rows[0][0]);
			Assert.Equal(1, site.Query("select * from Junk_State_001Detail where id='" + other + "'").Rows.Count);
			Assert.Equal(0, site.Query("select * from Junk_State_m where id='" + other + "'").Rows.Count);
		}

		[Fact]
		public void EditingAnOrdinaryDeclarationRewritesItsItemsWithHistoryAndANewPhotoThenPrints()
		{
			Browser browser = Seed("W6000003");
			string id = Declaration("W6000003", "001", "", "", "00101", "00201");
			// Sub_State=1 opens the edit page on the stored declaration.
			Page page = browser.Get(Dir + "Junk_Mod.aspx?T_ID=" + id + "&Sub_State=1");
			// T_Boss shows the stored SignName (李簽署), not the Boss column.
			Assert.Equal("李簽署", page.Fields()["T_Boss"]);
			// Item field names add a chemical slot and a row number: Toxic_No11 is the first
			// chemical of row 1, Toxic_No12 the first of row 2, and Toxic_No22 the second of row
			// 2.
			Assert.Equal("00101", page.Fields()["Toxic_No11"]);
			Assert.Equal("00201", page.Fields()["Toxic_No12"]);
			// B_Num with T_num 3 rebuilds the item grid with three rows, keeping the two stored
			// ones.
			page = browser.Post(page, "B_Num", "T_num", "3");
			// Ticks chkDel2 to drop row 2 and fills the new row 3, while uploading a photo in the
			// same multipart post.
			page = Upload(browser, page, "B_Save", "filMyFile", "photo.jpg", new byte[] { 1, 2, 3 }, "T_Note", "新備註", "chkDel2", "Y",
				"Junk_Name3", "新物品", "Toxic_No13", "00201", "Toxic_Quantity13", "3", "Junk_Amount3", "2", "Junk_Unit3", "公噸");
			Assert.EndsWith(Dir + "Print_Junk.aspx", page.Url.AbsolutePath);
			Assert.Contains("Sub_State=m", page.Url.Query);
			Assert.Contains("新物品", page.Html);
			var master = site.Query("select * from Junk_State where id='" + id + "'").Rows[0];
			Assert.Equal("00101", master["Junk_Toxic"]);
			// The expected total is row 1's 12 公斤 plus row 3's 2 公噸 counted as 2000 公斤, which
			// makes 2012.
			Assert.Equal(2012.0, Convert.ToDouble(master["Junk_Amount"]));
			Assert.Equal("新備註", master["Note"]);
			// The photo is stored under the declaration id with the uploaded file's extension.
			Assert.Equal(id + ".jpg", master["Photo_Name"]);
			Assert.True(File.Exists(Path.Combine(site.Root, "Upload", "Junk", id + ".jpg")));
			var rows = site.Query("select Junk_Name, Toxic_No from Junk_State_Detail where id='" + id + "' order by AutoID");
			Assert.Equal(2, rows.Rows.Count);
			Assert.Equal("新物品", rows.Rows[1][0]);
			// The history copy holds the note and both items as they were before the save.
			Assert.Equal("舊備註", site.Query("select Note from Junk_State_m where id='" + id + "'").Rows[0][0]);
			Assert.Equal(2, site.Query("select * from Junk_State_Detail_m where id='" + id + "'").Rows.Count);
		}

		[Fact]
		public void EditingAnEquipmentDeclarationRewritesItsEquipmentWithHistoryThenPrints()
		{
			Browser browser = Seed("W6000004");
			string id = Declaration("W6000004", "001", "Y", "");
			// Equipment declarations are edited on Junk_001M instead of Junk_Mod.
			Page page = browser.Get(Dir + "Junk_001M.aspx?T_ID=" + id + "&Sub_State=1");
			Assert.Equal("電容器", page.Fields()["Junk_Name1"]);
			Assert.Equal("李簽署", page.Fields()["T_Boss"]);
			// Grows the equipment grid to two rows.
			page = browser.Post(page, "B_Num", "T_num", "2");
			// T_Junk_Qty becomes the master Junk_Amount. The new row gets NUM 8 and a make year
			// and month that are stored together as MakeYM.
			page = browser.Post(page, "BuSave", "T_Junk_Qty", "3", "T_NUM2", "8", "Junk_Name2", "變壓器", "MakeY2", Today.Substring(0, 3), "MakeM2", "01");
			Assert.EndsWith(Dir + "Print_001Junk.aspx", page.Url.AbsolutePath);
			Assert.Contains("變壓器", page.Html);
			var rows = site.Query("select Junk_Name, MakeYM, StopDate from Junk_State_001Detail where id='" + id + "' order by AutoID");
			Assert.Equal(2, rows.Rows.Count);
			// Row 1 keeps the make month and stop date it was seeded with, so the rewrite carries
			// over the values already in the form.
			Assert.Equal(Today.Substring(0, 5), rows.Rows[0][1]);
			Assert.Equal(Today, rows.Rows[0][2]);
			Assert.Equal(Today.Substring(0, 3) + "01", rows.Rows[1][1]);
			var master = site.Query("select Junk_Amount, SignName, Junk_Toxic from Junk_State where id='" + id + "'").Rows[0];
			// The master amount is the typed quantity 3, and the signer stays unchanged.
			Assert.Equal(3.0, Convert.ToDouble(master[0]));
			Assert.Equal("李簽署", master[1]);
			Assert.Equal(1, site.Query("select * from Junk_State_001Detail_m where id='" + id + "'").Rows.Count);
		}

		[Fact]
		public void AnEditRefusedByItsAlertShowsEachRowOnceAndTheCorrectedSaveStoresWhatWasTyped()
		{
			Browser browser = Seed("W6000011");
			string id = Declaration("W6000011", "001", "", "", "00101"), equipment = Declaration("W6000011", "002", "Y", "");
			Page page = browser.Post(browser.Get(Dir + "Junk_Mod.aspx?T_ID=" + id + "&Sub_State=1"), "B_Num", "T_num", "2");
			// Row 2 leaves its chemical quantity empty, so the save has to stop with an alert.
			page = browser.Post(page, "B_Save", "Junk_Name2", "廢吸附劑", "Toxic_No12", "00201", "Toxic_Quantity12", "", "Junk_Amount2", "1.5");
			Assert.Contains("No 2 ：毒性化學物質含量為必填", Alert(page));
			// After a refused save, each row field has to appear exactly once in the re-rendered
			// page.
			Assert.Single(Regex.Matches(page.Html, @"name=""Junk_Name2"""));
			Assert.Equal("1.5", page.Fields()["Junk_Amount2"]);
			page = browser.Post(page, "B_Save", "Toxic_Quantity12", "3");
			Assert.EndsWith(Dir + "Print_Junk.aspx", page.Url.AbsolutePath);
			var row = site.Query("select Junk_Name, Junk_Amount from Junk_State_Detail where id='" + id + "' and AutoID=2").Rows[0];
			Assert.Equal(new object[] { "廢吸附劑", 1.5 }, new[] { row[0], Convert.ToDouble(row[1]) });

			// Clearing the equipment row's name triggers the same kind of refusal on the equipment
			// page.
			page = browser.Post(browser.Get(Dir + "Junk_001M.aspx?T_ID=" + equipment + "&Sub_State=1"), "BuSave", "Junk_Name1", "");
			Assert.Contains("No 1 ：物品名稱為必填", Alert(page));
			Assert.Single(Regex.Matches(page.Html, @"name=""Junk_Name1"""));
			page = browser.Post(page, "BuSave", "Junk_Name1", "變壓器");
			Assert.EndsWith(Dir + "Print_001Junk.aspx", page.Url.AbsolutePath);
			Assert.Equal("變壓器", site.Query("select Junk_Name from Junk_State_001Detail where id='" + equipment + "'").Rows[0][0]);
		}

		[Fact]
		public void PrintsShowTheSerialWhenViewedAndOtherwiseOfferModifyBackToTheEditPage()
		{
			Browser browser = Seed("W6000005");
			string id = Declaration("W6000005", "001", "", "", "00201"), equipment = Declaration("W6000005", "002", "Y", "");
			Page page = browser.Get(Dir + "Print_Junk.aspx?T_ID=" + id + "&Sub_State=1");
			Assert.Contains("網路申報流水號：" + id, page.Html);
			Assert.Contains("物品1", page.Html);
			// Viewed with Sub_State=1, the print page has no modify button.
			Assert.DoesNotContain("buMod", page.Html);
			page = browser.Get(Dir + "Print_Junk.aspx?T_ID=" + id + "&Sub_State=m");
			// With Sub_State=m, the modify button leads back to Junk_Mod.
			Assert.EndsWith(Dir + "Junk_Mod.aspx", browser.Post(page, "buMod").Url.AbsolutePath);
			// The equipment print with Sub_State=Q offers modify back to Junk_001M, and it lists
			// the seeded maker 大同.
			page = browser.Get(Dir + "Print_001Junk.aspx?T_ID=" + equipment + "&Sub_State=Q");
			Assert.Contains("大同", page.Html);
			page = browser.Post(page, "buMod");
			Assert.EndsWith(Dir + "Junk_001M.aspx", page.Url.AbsolutePath);
			Assert.Contains("電容器", page.Html);
			Assert.Contains(">" + id + "<", browser.Get(Dir + "AddShow.aspx?T_ID=" + id).Html);
		}

		[Fact]
		public void PrintsShowOnlyTheCompanysOwnDeclarationsAndTheirTextsAsTyped()
		{
			Browser browser = Seed("W6000012");
			string id = Declaration("W6000012", "001", "", "", "00201"), equipment = Declaration("W6000012", "002", "Y", "");
			// W6000013 is never seeded or logged in, so these declarations belong to a company
			// other than the browser's.
			string others = Declaration("W6000013", "001", "", "", "00201"), otherEquipment = Declaration("W6000013", "002", "Y", "");
			// Markup is stored in the note, the signer, the item texts and the maker, and the
			// prints must show it encoded.
			site.Sql("update Junk_State set Note=N'含<b>多氯聯苯</b>', SignName=N'李<b>簽署' where C_No='W6000012';"
				+ "update Junk_State_Detail set Junk_Name=N'燈管<b>', Note=N'破<i>' where id='" + id + "';update Junk_State_001Detail set MakeFac=N'大同<b>' where id='" + equipment + "'");
			Page page = browser.Get(Dir + "Print_Junk.aspx?T_ID=" + id + "&Sub_State=1");
			foreach (string text in new[] { "含&lt;b&gt;多氯聯苯&lt;/b&gt;", "李&lt;b&gt;簽署", "燈管&lt;b&gt;", "破&lt;i&gt;" }) Assert.Contains(text, page.Html);
			page = browser.Get(Dir + "Print_001Junk.aspx?T_ID=" + equipment + "&Sub_State=1");
			foreach (string text in new[] { "含&lt;b&gt;多氯聯苯&lt;/b&gt;", "大同&lt;b&gt;" }) Assert.Contains(text, page.Html);

			// Opening another company's ids must show neither their names nor their items,
			// whatever Sub_State is given.
			page = browser.Get(Dir + "Print_Junk.aspx?T_ID=" + others + "&Sub_State=Q");
			Assert.DoesNotContain("廢電容器", page.Html);
			Assert.DoesNotContain("物品1", page.Html);
			page = browser.Get(Dir + "Print_001Junk.aspx?T_ID=" + otherEquipment + "&Sub_State=1");
			Assert.DoesNotContain("廢電容器", page.Html);
			Assert.DoesNotContain("大同", page.Html);

			foreach (string print in new[] { "Print_Junk.aspx", "Print_001Junk.aspx" })
				Assert.Contains("noquery('AddShow.aspx?T_ID=" + id + "\\u0027'", browser.Get(Dir + print + "?T_ID=" + id + "'&Sub_State=A").Html);
			// AddShow encodes the same quote as &#39;.
			Assert.Contains(">" + id + "&#39;<", browser.Get(Dir + "AddShow.aspx?T_ID=" + id + "'").Html);
		}

		[Fact]
		public void EditPagesOpenAndSaveOnlyTheCompanysOwnDeclarationsTakeOnlyPhotosAndKeepTheirRowsWhenTheCountIsCleared()
		{
			Browser browser = Seed("W6000014");
			string id = Declaration("W6000014", "001", "", "", "00201"), equipment = Declaration("W6000014", "002", "Y", "");
			string others = Declaration("W6000015", "001", "", "", "00201"), otherEquipment = Declaration("W6000015", "002", "Y", "");
			// The edit page for another company's declaration shows none of its items, and its
			// saves are expected to change nothing.
			Page page = browser.Get(Dir + "Junk_Mod.aspx?T_ID=" + others + "&Sub_State=1");
			Assert.DoesNotContain("物品1", page.Html);
			// The save posts a photo, a note and a complete item for the foreign id.
			Upload(browser, page, "B_Save", "filMyFile", "photo.jpg", new byte[] { 1 }, "T_Note", "新備註", "Junk_Name1", "新物品", "Toxic_Quantity11", "1", "Junk_Amount1", "1");
			page = browser.Get(Dir + "Junk_001M.aspx?T_ID=" + otherEquipment + "&Sub_State=1");
			Assert.DoesNotContain("大同", page.Html);
			// The equipment save posts a behaviour, a note and a new name for the foreign id.
			browser.Post(page, "BuSave", "C_Behavior$0", "1", "T_Note", "新備註", "Junk_Name1", "變壓器");
			Assert.Equal(0, site.Query("select * from Junk_State where C_No='W6000015' and Note<>N'舊備註'").Rows.Count);
			Assert.Equal("物品1", site.Query("select Junk_Name from Junk_State_Detail where id='" + others + "'").Rows[0][0]);
			Assert.Equal("電容器", site.Query("select Junk_Name from Junk_State_001Detail where id='" + otherEquipment + "'").Rows[0][0]);
			Assert.Equal(0, site.Query("select * from Junk_State_m where C_No='W6000015'").Rows.Count);
			// No detail rows may be written under a blank id.
			Assert.Equal(0, site.Query("select * from Junk_State_Detail where id=''").Rows.Count + site.Query("select * from Junk_State_001Detail where id=''").Rows.Count);
			Assert.False(File.Exists(Path.Combine(site.Root, "Upload", "Junk", others + ".jpg")));

			// The file name ends in .aspx, so the upload has to be refused by its extension even
			// though the part is labelled image/jpeg.
			page = Upload(browser, browser.Get(Dir + "Junk_Mod.aspx?T_ID=" + id + "&Sub_State=1"), "B_Save", "filMyFile", "相片.aspx", new byte[] { 1, 2, 3 }, "T_Note", "新備註");
			Assert.Contains("只接受 jpg、jpeg、gif、png、bmp 圖檔", Alert(page));
			page = Upload(browser, browser.Get(Dir + "Junk_001M.aspx?T_ID=" + equipment + "&Sub_State=1"), "BuSave", "filMyFile", "相片.aspx", new byte[] { 1, 2, 3 }, "T_Note", "新備註");
			Assert.Contains("只接受 jpg、jpeg、gif、png、bmp 圖檔", Alert(page));
			Assert.Empty(Directory.GetFiles(Path.Combine(site.Root, "Upload", "Junk"), "W60014PL*"));
			Assert.Equal(0, site.Query("select * from Junk_State where C_No='W6000014' and Note<>N'舊備註'").Rows.Count);

			// Clearing the row count keeps the stored rows instead of emptying the grid.
			Assert.Equal("物品1", browser.Post(browser.Get(Dir + "Junk_Mod.aspx?T_ID=" + id + "&Sub_State=1"), "B_Num", "T_num", "").Fields()["Junk_Name1"]);
			Assert.Equal("電容器", browser.Post(browser.Get(Dir + "Junk_001M.aspx?T_ID=" + equipment + "&Sub_State=1"), "B_Num", "T_num", "").Fields()["Junk_Name1"]);
			// A UserName in the address is shown HTML-encoded: 王%26李 decodes to 王&李 and is shown
			// as 王&amp;李.
			Assert.Contains(">王&amp;李<", browser.Get(Dir + "Junk_Mod.aspx?T_ID=" + id + "&Sub_State=2&UserName=王%26李").Html);
			Assert.Contains(">王&amp;李<", browser.Get(Dir + "Junk_001M.aspx?T_ID=" + equipment + "&Sub_State=2&UserName=王%26李").Html);
		}

		[Fact]
		public void TestLoginOpensTheMenuAsTheTestCompany()
		{
			var browser = new Browser(site);
			// buTest on the info page logs in as a test company without an account and opens the
			// UC3-1 menu.
			Page page = browser.Post(browser.Get(Dir + "UC33_JunkInfo.aspx"), "buTest");
			Assert.EndsWith("/ToxicUC3/UC3-1.aspx", page.Url.AbsolutePath);
			Assert.Contains("測試廠商，歡迎光臨", page.Html);
		}

		[Fact]
		public void TheNewDeclarationFormIsPrefilledShowsThePlaceAndSwitchesTabsAndKinds()
		{
			Browser browser = Seed("W6000006");
			Page page = browser.Get(Dir + "Junk_App.aspx");
			// Junk_App's controls sit inside user controls, so NameOf turns the client id into the
			// posted name. The company address and boss come from op_company.
			Assert.Equal("台北市廢棄路1號", page.Fields()[page.NameOf("Wuc_JunkMain1_L_CAddr")]);
			Assert.Equal("王大明", page.Fields()[page.NameOf("Wuc_JunkMain1_T_Boss")]);
			Assert.Contains(Today, page.Html);
			Assert.DoesNotContain("Wuc_JunkMain1_T_Junk_Name", page.Html);
			string place = page.NameOf("Wuc_JunkMain1_dlPlaceSel");
			// The place drop-down posts back with its own name as the target. Its value is the
			// place number, "---" and the place name.
			page = browser.PostBack(page, place, "", place, "W60006PL---廢棄工廠W6000006");
			Assert.Contains(site.Query("select county_na from C_COUNTY where county_co='W'").Rows[0][0].ToString(), page.Html);
			Assert.Contains("新北市工廠路2號", page.Html);
			// The tab links switch panels. The items tab shows the chemical number column, and the
			// equipment maker column does not appear until the kind changes.
			page = browser.PostBack(page, Link(page, "明細資料"));
			Assert.Contains("毒化物列管編號", page.Html);
			Assert.DoesNotContain("製造廠家", page.Html);
			page = browser.PostBack(page, Link(page, "清理"));
			Assert.Contains("Wuc_JunkClean1_panClean", page.Html);
			Assert.DoesNotContain("毒化物列管編號", page.Html);
			// Choosing the second kind radio button makes the details tab show the equipment grid
			// instead of the items.
			page = browser.PostBack(page, page.NameOf("rdoKind2"), "", page.NameOf("rdoKind2"), "rdoKind2");
			page = browser.PostBack(page, Link(page, "明細資料"));
			Assert.Contains("製造廠家", page.Html);
			page = browser.PostBack(page, Link(page, "主要資料"));
			Assert.Contains("Wuc_JunkMain1_T_Junk_Name", page.Html);
		}

		[Fact]
		public void SearchRefusesAForbiddenCharacter()
		{
			Browser browser = Seed("W6000007");
			Page page = browser.Post(browser.Get(Dir + "Q_Junk_State.aspx"), "B_Query", "T_ID", "1'1");
			Assert.Contains("不被系統接受的字元", Alert(page));
			Assert.DoesNotContain("查詢條件", page.Html);
		}

		/// <summary>
		/// Client-id prefixes of the main, items and equipment user controls, joined to a field id
		/// before it is passed to Named.
		/// </summary>
		const string Main = "Wuc_JunkMain1_", Items = "Wuc_JunkDetail1_", Equipment = "Wuc_JunkDetail0011_";

		/// <summary>The page's form field names for ids ("Wuc_JunkMain1_T_Boss" → its posted name) and values, as pairs for Post.</summary>
		static string[] Named(Page page, params string[] idValues)
		{
			var list = new List<string>();
			// Odd positions are ids, turned into their posted names, and even positions are
			// values. An odd-length array would throw on the last value.
			for (int i = 0; i < idValues.Length; i += 2) { list.Add(page.NameOf(idValues[i])); list.Add(idValues[i + 1]); }
			return list.ToArray();
		}

		/// <summary>Junk_App as UC3-1 opens it, with the company's place chosen on the main tab.</summary>
		Page NewForm(Browser browser, string cno)
		{
			Page page = browser.Get(Dir + "Junk_App.aspx");
			string place = page.NameOf(Main + "dlPlaceSel");
			// Choosing the place at once, as the filing tests need, fills in the place's county
			// and address before any other field is posted.
			return browser.PostBack(page, place, "", place, Place(cno) + "---廢棄工廠" + cno);
		}

		[Fact]
		public void FilingAnOrdinaryDeclarationStoresItWithItsItemsAndPhotoUnderANewSerialAndPrintsIt()
		{
			Browser browser = Seed("W6000008");
			Page page = NewForm(browser, "W6000008");
			// Behaviour boxes 0 and 2, with values 1 and 3, are later stored as Place_Action
			// "1;3".
			page = browser.Post(page, "B_Num", Named(page, "T_num", "2", Main + "C_Behavior_0", "1", Main + "C_Behavior_2", "3", Main + "T_Boss", "張簽署", Main + "T_Note", "新申報"));
			// The item values are posted together with the switch to the main tab, which shows
			// that typed items survive a change of tab.
			page = browser.PostBack(page, Link(page, "主要資料"), "", Named(page, Items + "Junk_Name1", "廢燈管", Items + "Toxic_No11", "00201", Items + "Toxic_Quantity11", "0.5",
				Items + "Junk_Amount1", "3", Items + "Junk_Unit1", "公噸", Items + "Junk_Place1", "倉庫A", Items + "Junk_Name2", "廢電池", Items + "Toxic_Quantity12", "1",
				Items + "Toxic_Unit12", "V/V", Items + "Toxic_No22", "00101", Items + "Junk_Amount2", "500", Items + "Junk_Unit2", "公克"));
			Assert.Equal("新申報", page.Fields()[page.NameOf(Main + "T_Note")]);
			// The save is sent as a multipart upload with a .png photo and no other changes, so
			// everything else comes from the form as it stands.
			page = Upload(browser, page, "B_Save", page.NameOf(Main + "filMyFile"), "相片.png", new byte[] { 9, 9 });
			// This is the first declaration of the day for this place, so its serial is 001.
			string id = Place("W6000008") + Today + "001";
			Assert.EndsWith(Dir + "Print_Junk.aspx", page.Url.AbsolutePath);
			Assert.Contains("noquery('AddShow.aspx?T_ID=" + id + "'", page.Html);
			Assert.Contains("廢電池", page.Html);
			var master = site.Query("select * from Junk_State where id='" + id + "'").Rows[0];
			Assert.Equal("1;3", master["Place_Action"]);
			Assert.Equal("00201", master["Junk_Toxic"]);
			Assert.Equal("廢燈管", master["Junk_Name"]);
			// The expected total is 3 公噸 (3000) plus 500 公克 (0.5), which makes 3000.5.
			Assert.Equal(3000.5, Convert.ToDouble(master["Junk_Amount"]));
			Assert.Equal("張簽署", master["SignName"]);
			Assert.Equal("新北市工廠路2號", master["CompPlace_Addr"]);
			// Junk_Time is the day of filing, in the same year-minus-1911 form as Today.
			Assert.Equal(Today, master["Junk_Time"]);
			Assert.Equal(id + ".png", master["Photo_Name"]);
			Assert.True(File.Exists(Path.Combine(site.Root, "Upload", "Junk", id + ".png")));
			var rows = site.Query("select Toxic_No2, Toxic_Unit, Junk_Unit from Junk_State_Detail where id='" + id + "' order by AutoID");
			Assert.Equal(2, rows.Rows.Count);
			Assert.Equal("00101", rows.Rows[1][0]);
			Assert.Equal("V/V", rows.Rows[1][1]);
			Assert.Equal("公克", rows.Rows[1][2]);

			page = browser.Post(browser.Get(Dir + "Q_Junk_State.aspx"), "B_Query");
			page = browser.PostBack(page, Link(page, "修改", id));
			Assert.EndsWith(Dir + "Junk_Mod.aspx", page.Url.AbsolutePath);
			Assert.Equal("廢電池", page.Fields()["Junk_Name2"]);
			Assert.Equal("00101", page.Fields()["Toxic_No22"]);
		}

		[Fact]
		public void FilingAnEquipmentDeclarationStoresItsEquipmentAndPrintsTheEquipmentForm()
		{
			Browser browser = Seed("W6000009");
			Page page = NewForm(browser, "W6000009");
			// buJunk_001 switches the form to the equipment kind while keeping the behaviour and
			// signer already typed.
			page = browser.Post(page, "buJunk_001", Named(page, Main + "C_Behavior_1", "2", Main + "T_Boss", "張簽署"));
			Assert.Contains("checked", Regex.Match(page.Html, @"<input[^>]*id=""rdoKind2""[^>]*>").Value);
			Assert.Equal("張簽署", page.Fields()[page.NameOf(Main + "T_Boss")]);
			// For equipment, the master name, quantity and unit are typed on the main tab.
			page = browser.Post(page, "B_Num", Named(page, Main + "T_Junk_Name", "舊變壓器", Main + "T_Junk_Qty", "2", Main + "D_Unit", "公噸"));
			// The make date is posted as year and month, and the stop date as year, month and day.
			// They are stored joined as MakeYM and StopDate.
			page = browser.Post(page, "B_Save", Named(page, Equipment + "T_NUM1", "5", Equipment + "Junk_Name1", "變壓器", Equipment + "MakeFac1", "大同",
				Equipment + "MakeY1", Today.Substring(0, 3), Equipment + "MakeM1", "02", Equipment + "StopDY1", Today.Substring(0, 3), Equipment + "StopDM1", "03", Equipment + "StopDD1", "04"));
			string id = Place("W6000009") + Today + "001";
			Assert.EndsWith(Dir + "Print_001Junk.aspx", page.Url.AbsolutePath);
			Assert.Contains("AddShow.aspx?T_ID=" + id, page.Html);
			var master = site.Query("select * from Junk_State where id='" + id + "'").Rows[0];
			Assert.Equal("Y", master["Toxic001_Flag"]);
			// The chemical of an equipment declaration is expected to be 00101, because no item
			// chemical is typed.
			Assert.Equal("00101", master["Junk_Toxic"]);
			Assert.Equal("舊變壓器", master["Junk_Name"]);
			Assert.Equal("公噸", master["Junk_Unit"]);
			// Only behaviour box 1 was ticked, so Place_Action is the single value "2".
			Assert.Equal("2", master["Place_Action"]);
			var row = site.Query("select MakeFac, MakeYM, StopDate from Junk_State_001Detail where id='" + id + "'").Rows[0];
			Assert.Equal("大同", row[0]);
			Assert.Equal(Today.Substring(0, 3) + "02", row[1]);
			Assert.Equal(Today.Substring(0, 3) + "0304", row[2]);

			page = browser.Post(browser.Get(Dir + "Q_Junk_State.aspx"), "B_Query");
			page = browser.PostBack(page, Link(page, "修改", id));
			Assert.EndsWith(Dir + "Junk_001M.aspx", page.Url.AbsolutePath);
			Assert.Equal("變壓器", page.Fields()["Junk_Name1"]);
		}

		[Fact]
		public void AnIncompleteItemOrARefusedCharacterIsReportedAndNothingIsSaved()
		{
			Browser browser = Seed("W6000010");
			Page page = NewForm(browser, "W6000010");
			page = browser.Post(page, "B_Num", "T_num", "2");
			// Row 1 has no amount, and row 2's name contains '*'. Both problems are expected in a
			// single alert.
			page = browser.Post(page, "B_Save", Named(page, Items + "Junk_Name1", "燈管", Items + "Toxic_Quantity11", "1",
				Items + "Junk_Name2", "電池*2", Items + "Toxic_Quantity12", "1", Items + "Junk_Amount2", "1"));
			Assert.Contains("No 1 ：物品數量為必填", Alert(page));
			Assert.Contains("No 2 ：含有不被系統接受的字元", Alert(page));
			// The refused name is still in the form.
			Assert.Equal("電池*2", page.Fields()[page.NameOf(Items + "Junk_Name2")]);
			Assert.Equal(0, site.Query("select * from Junk_State where C_No='W6000010'").Rows.Count);
			Assert.Equal(0, site.Query("select * from Junk_State_Detail where id like '" + Place("W6000010") + "%'").Rows.Count);
		}

		[Fact]
		public void FilingAsksForThePlaceRefusesAPhotoThatIsNoPictureAndKeepsTheRowsWhenTheCountIsCleared()
		{
			Browser browser = Seed("W6000016");
			// The count is cleared and no place is chosen before saving.
			Page page = browser.Post(browser.Get(Dir + "Junk_App.aspx"), "B_Num", "T_num", "");
			page = browser.Post(page, "B_Save", Named(page, Items + "Junk_Name1", "燈管", Items + "Toxic_Quantity11", "1", Items + "Junk_Amount1", "1"));
			// The place has to be chosen before anything else is checked, and the typed item stays
			// in the form.
			Assert.Equal("請選擇運作場所。", Alert(page));
			Assert.Equal("燈管", page.Fields()[page.NameOf(Items + "Junk_Name1")]);
			Assert.Equal(0, site.Query("select * from Junk_State where C_No='W6000016'").Rows.Count);
			page = NewForm(browser, "W6000016");
			// A place is now chosen and a behaviour ticked, so only the non-picture file name can
			// refuse this save.
			page = Upload(browser, page, "B_Save", page.NameOf(Main + "filMyFile"), "相片.aspx", new byte[] { 1, 2, 3 }, Named(page, Main + "C_Behavior_0", "1"));
			Assert.Contains("只接受 jpg、jpeg、gif、png、bmp 圖檔", Alert(page));
			// No file with this place's prefix may be left in Upload/Junk.
			Assert.Empty(Directory.GetFiles(Path.Combine(site.Root, "Upload", "Junk"), Place("W6000016") + "*"));
		}
	}
}
