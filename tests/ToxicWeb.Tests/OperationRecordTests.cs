/*
 * Exercises the monthly operation-record declaration for a toxic chemical through the pages under
 * ToxicUC3/ToxicUC31. Those pages cover choosing place, chemical and permit on UC31-1, confirming
 * a season on UC31-11, entering month rows, searching on UC31-2, printing, and ticking agent
 * permits. Seed and StoreDeclaration write each test's starting rows straight into the database
 * through Site, and LogIn opens a session for a seeded master account. Declare opens UC31-11 with
 * the query UC31-1 builds. The tests then read T_R_HANDLE_NEW (season headers) and T_R_SUMMARY_NEW
 * (month rows) to check what the pages saved. Each test uses its own company number so its rows
 * cannot clash in the shared database.
 */
using System;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Xunit;

namespace ToxicWeb.Tests
{
	[Collection("site")]
	public class OperationRecordTests
	{
		readonly Site site;
		public OperationRecordTests(Site site) { this.site = site; }

		/// <summary>
		/// Edit buttons carry addresses relative to this folder, so EditUrl prefixes it.
		/// </summary>
		const string Dir = "/ToxicUC3/ToxicUC31/";
		/// <summary>
		/// This is the ROC year, the Gregorian year minus 1911, padded to three digits. It is the
		/// form the YEAR columns and the dlYear option values take.
		/// </summary>
		static readonly string Roc = (DateTime.Now.Year - 1911).ToString("000");

		/// <summary>A master account with its company, a toxic chemical and a permit (字第) for it at the company itself; returns the permit number.</summary>
		string Seed(string cno, string toxic, string flag)
		{
			// The flag becomes Company_PWD.Flag. A value of "1" lifts the window of seasons
			// offered, while "" keeps it.
			site.AddCompany(cno, cno, "pw", "運作公司" + cno, "運作公司" + cno, flag);
			// The permit number embeds the company number, so each test's permit is its own.
			string permit = "北市環毒許字第" + cno + "號";
			// op_company supplies the boss and contact that UC31-1 shows. The permit sits at
			// place_no = cno, the company's own place, and lists the chemical as content_no1.
			site.Sql("insert into op_company (c_no, comp_name, add3, boss, contact_name, contact_tel1, contact_tel2, contact_tel3) values ('" + cno + "', N'運作公司" + cno
				+ "', N'台北市中山路1號', N'王大明', N'李小華', '02', '2345', '6789');"
				+ "insert into C_toxic (toxic_no, cname, cname_u, class) values ('" + toxic + "', N'毒物" + toxic + "', N'毒物" + toxic + "', '1');"
				+ "insert into permit_doc (per_no, c_no, place_no) values (N'" + permit + "', '" + cno + "', '" + cno + "');"
				+ "insert into permit_toxic (per_no, content_no1) values (N'" + permit + "', '" + toxic + "')");
			return permit;
		}

		Browser LogIn(string cno)
		{
			var browser = new Browser(site);
			// The call uses an empty place number, so the session is the master account's, with
			// the "pw" that Seed sets.
			browser.LogIn(cno, "", "pw");
			return browser;
		}

		/// <summary>UC31-11 in app mode as UC31-1 sends the user there.</summary>
		Page Declare(Browser browser, string cno, string toxic, string permit)
		{
			// Place and chemical travel as "number---name", the same form as the dlPlaceSel and
			// dlToxicNo values. Mode=app with an empty Pkid starts a new declaration, while
			// Mode=mod with a Pkid reopens a stored one.
			return browser.Get(Dir + "UC31-11.aspx?Aplace=" + cno + "---運作公司" + cno + "&Aper_no=" + permit + "&Mode=app&Pkid=&TNO=" + toxic + "---毒物" + toxic
				+ "&TBoss=王大明&TAppName=李小華");
		}

		/// <summary>確認申報 for season 1 of this year: 30%W/W, liquid, kg, opening balance 100 (as typed).</summary>
		Page Confirm(Browser browser, Page page, string lastQty = "100")
		{
			// Post overwrites the page's field values with these, so labLastQty is sent exactly as
			// given even if the page shows another value. The dlMoth list holds seasons, not
			// months.
			return browser.Post(page, "buQ", "dlYear", Roc, "dlMoth", "1", "txtToxicN", "30", "Unit", "rdoUnitW", "S2", "rdoS22", "U2", "rdoU22", "labLastQty", lastQty);
		}

		static string EditUrl(Page page, int month)
		{
			// The pattern matches the button as rendered: unquoted attributes and &#39; around a
			// relative address. It fails the test with a message when that month has no button.
			Match m = Regex.Match(page.Html, @"name=Edit" + month + @" type=button value=編輯 OnClick=location.href=&#39;(.*?)&#39;>");
			Assert.True(m.Success, "no edit button for month " + month);
			return Dir + m.Groups[1].Value;
		}

		static string NameEndingIn(Page page, string id)
		{
			// Returns the first generated name that ends with the id, such as a grid row's button.
			// It returns "" when none is found.
			return Regex.Match(page.Html, @"name=""([^""]*" + id + @")""").Groups[1].Value;
		}

		[Fact]
		public void ChoosingPlaceAndChemicalListsItsPermitsAndAgentPermitsAndGoesOnToDeclare()
		{
			string permit = Seed("H1200001", "91201", "");
			site.Sql("insert into permit_doc (per_no, c_no, place_no) values (N'環署毒輸字第H12001號', 'H1200001', 'H12001P1');"
				+ "insert into permit_toxic (per_no, content_no1) values (N'環署毒輸字第H12001號', '91201');"
				+ "insert into AgentSetData values (N'環署毒輸字第H12001號', 'H1200001', 'H12001P1', 'Y')");
			Browser browser = LogIn("H1200001");
			Page page = browser.Get(Dir + "UC31-1.aspx");
			Assert.Contains("王大明", page.Html);
			page = browser.PostBack(page, "dlPlaceSel", "", "dlPlaceSel", "H1200001---運作公司H1200001");
			page = browser.PostBack(page, "dlToxicNo", "", "dlToxicNo", "91201---毒物91201");
			Assert.Contains("<input type=checkbox name=per_no value=" + permit + ">", page.Html);
			Assert.Contains("<input type=checkbox name=per_no value=環署毒輸字第H12001號>", page.Html);
			Assert.Contains("return ckInupt(2)", page.Html);

			// Ticking a permit and typing an applicant carries both into UC31-11 in app mode.
			page = browser.Post(page, "buOK", "per_no", permit, "txtAppName", "張三");
			Assert.EndsWith(Dir + "UC31-11.aspx", page.Url.AbsolutePath);
			Assert.Contains("Mode=app", page.Url.Query);
			Assert.Contains(permit, page.Html);
			Assert.Contains("張三", page.Html);
			Assert.Contains("確認申報", page.Html);
		}

		[Fact]
		public void WithoutADocumentForTheChemicalThereIsNothingToDeclare()
		{
			Seed("H1200002", "91202", "");
			// This chemical has no permit_toxic row, so no document covers it.
			site.Sql("insert into C_toxic (toxic_no, cname, cname_u, class) values ('91203', N'毒物91203', N'毒物91203', '1')");
			Browser browser = LogIn("H1200002");
			Page page = browser.Get(Dir + "UC31-1.aspx");
			page = browser.PostBack(page, "dlPlaceSel", "", "dlPlaceSel", "H1200002---運作公司H1200002");
			page = browser.PostBack(page, "dlToxicNo", "", "dlToxicNo", "91203---毒物91203");
			Assert.Contains("目前系統無任何相關證件", page.Html);
			Assert.DoesNotContain("name=\"buOK\"", page.Html);
		}

		[Fact]
		public void DeclaringASeasonWithoutOperationWritesTheHeaderAndOneRowAMonth()
		{
			// Flag "1" makes season 1 of this year one of the seasons offered.
			string permit = Seed("H1200003", "91204", "1");
			Browser browser = LogIn("H1200003");
			Page page = Confirm(browser, Declare(browser, "H1200003", "91204", permit));
			for (int month = 1; month <= 3; month++)
				Assert.Contains("Month=" + month + "&ToxicNo=91204", EditUrl(page, month));
			// Season 1 yields edit buttons for months 1 to 3 only.
			Assert.DoesNotContain("Edit4", page.Html);

			// buNoOP writes one header and three month rows. Each row is marked 運作量無變動 and carries
			// the opening 100 as its stock.
			page = browser.Post(page, "buNoOP");
			var header = site.Query("select * from T_R_HANDLE_NEW where C_NO='H1200003'");
			Assert.Equal(1, header.Rows.Count);
			Assert.Equal(Roc, header.Rows[0]["YEAR"].ToString());
			Assert.Equal("30%W/W", header.Rows[0]["consistenc"].ToString());
			Assert.Equal("液態", header.Rows[0]["Status"].ToString());
			Assert.Equal(permit, header.Rows[0]["PER_NO"].ToString());
			var rows = site.Query("select * from T_R_SUMMARY_NEW where C_NO='H1200003' order by MONTH");
			Assert.Equal(3, rows.Rows.Count);
			Assert.Equal("運作量無變動", rows.Rows[2]["OTHER_DESC"].ToString());
			Assert.Equal("100", rows.Rows[2]["STORE_QTY"].ToString());
			Assert.Contains("ˇ", page.Html);
			Assert.Contains("運作量無變動", browser.Post(page, "buPrint").Html);

			// Reopening by Pkid in mod mode rebuilds the season and its edit buttons from the
			// stored header.
			page = browser.Get(Dir + "UC31-11.aspx?Aplace=H1200003---運作公司H1200003&Mode=mod&Pkid=" + header.Rows[0]["Pkid"]);
			Assert.Contains("第一季", page.Html);
			Assert.Contains("Month=3&ToxicNo=91204", EditUrl(page, 3));
		}

		[Fact]
		public void TheSeasonsOfferedAreTheOpenWindowUnlessTheFlagLiftsIt()
		{
			string permit = Seed("H1200004", "91205", "");
			Page page = Declare(LogIn("H1200004"), "H1200004", "91205", permit);
			// Counts the options inside the dlMoth select only. Without the flag, exactly two
			// seasons are open.
			Assert.Equal(2, Regex.Matches(Regex.Match(page.Html, @"<select name=""dlMoth"".*?</select>", RegexOptions.Singleline).Value, "<option").Count);

			site.Sql("update Company_PWD set Flag='1' where C_No='H1200004'");
			// The flag is changed and then read on a fresh session.
			page = Declare(LogIn("H1200004"), "H1200004", "91205", permit);
			Assert.Contains("<option value=\"" + Roc + "\">", page.Html);
			Assert.Contains("<option value=\"4\">第四季</option>", page.Html);
		}

		[Fact]
		public void AMonthIsEnteredAfterThePreviousOneAndSavingReplacesItsRows()
		{
			string permit = Seed("H1200005", "91206", "");
			// Seeds three other holders. The buyer holds a 販 permit for 91206 and the seller a
			// registration for 91299. The third company's permit covers only 99901, outside the
			// 912 series that the pop-up lists.
			site.Sql("update Company_PWD set Flag='1' where C_No='H1200005';"
				+ "insert into op_company (c_no, comp_name) values ('H1209005', N'買方公司'); insert into op_company (c_no, comp_name) values ('H1209006', N'賣方公司');"
				+ "insert into permit_doc (per_no, c_no, place_no) values (N'北市環毒販字第9號', 'H1209005', 'H1209005'); insert into permit_toxic (per_no, content_no1) values (N'北市環毒販字第9號', '91206');"
				+ "insert into permit1_doc (per_no1, per_no2, c_no, place_no) values (N'北市登字第6號', '', 'H1209006', 'H1209006'); insert into permit1_toxic (per_no1, per_no2, content_no1) values (N'北市登字第6號', '', '91299');"
				+ "insert into op_company (c_no, comp_name) values ('H1209007', N'其他化工'); insert into permit_doc (per_no, c_no, place_no) values (N'北市環毒許字第7號', 'H1209007', 'H1209007'); insert into permit_toxic (per_no, content_no1) values (N'北市環毒許字第7號', '99901')");
			Browser browser = LogIn("H1200005");
			Page season = Confirm(browser, Declare(browser, "H1200005", "91206", permit));
			// The extra same-year solid header and the year-101 header let the test check that the
			// month guard and the save touch only this year's liquid declaration.
			StoreDeclaration("H1200005", "91206", permit, Roc, "固態");	// the same declaration for the solid state
			StoreDeclaration("H1200005", "91206", permit, "101");	// last year's, whose month 1 is not this year's
			// Month 2 is refused while month 1 of this declaration has no rows.
			Assert.Contains("請先申報上月份之運作記錄", browser.Get(EditUrl(season, 2)).Html);

			Page page = browser.Get(EditUrl(season, 1));
			// Making 50 from the opening 100 leaves stock 150, and saving returns to UC31-11 in
			// mod mode.
			page = browser.Post(page, "buOK", "rdoOP1", "make", "oprnum1", "50", "stocknum1", "150", "memo1", "自製");
			Assert.EndsWith(Dir + "UC31-11.aspx", page.Url.AbsolutePath);
			Assert.Contains("Mode=mod", page.Url.Query);
			Assert.Contains("50,,,,,,,", page.Html);
			var header = site.Query("select * from T_R_HANDLE_NEW where C_NO='H1200005' and YEAR='" + Roc + "' and Status=N'液態'");
			Assert.Equal(1, header.Rows.Count);
			// The first month save created the liquid header, with LAST_QTY 100 and the 公斤 unit
			// chosen as rdoUnitW in Confirm.
			Assert.Equal("100", header.Rows[0]["LAST_QTY"].ToString());
			Assert.Equal("公斤", header.Rows[0]["last_unit"].ToString());

			page = browser.Get(EditUrl(page, 1));
			Assert.Contains("value=\"50\"", page.Html);
			// Posting txtNum "2" redraws the month with two operation rows.
			page = browser.PostBack(page, "txtNum", "", "txtNum", "2");
			string up = Dir + "queryUP.asp?TNO=912&CNO=H1200005&PNO=&I=";	// the (點選帶入) pop-up lists the holders of a document for the 912 series
			Assert.DoesNotContain("其他化工", browser.Get(up + "1").Html);
			// These rows replace the make row: buying 20 takes the stock from 150 to 170, and
			// selling 10 takes it to 160.
			var form = new System.Collections.Generic.List<string> { "rdoOP1", "buy", "oprnum1", "20", "stocknum1", "170", "memo1", "", "rdoOP2", "sell", "oprnum2", "10", "stocknum2", "160", "memo2", "" };
			form.AddRange(browser.Pick(up + "1", "賣方公司"));
			form.AddRange(browser.Pick(up + "2", "買方公司"));
			page = browser.Post(page, "buOK", form.ToArray());
			Assert.Contains("買方公司", page.Html);
			// In Pkid order, the solid header stored first precedes the liquid one created by the
			// first save. So saving again neither duplicated nor dropped a header.
			Assert.Equal(new[] { "固態", "液態" }, site.Query("select Status from T_R_HANDLE_NEW where C_NO='H1200005' and YEAR='" + Roc + "' order by Pkid").Rows.Cast<System.Data.DataRow>().Select(h => h[0].ToString()).ToArray());
			Assert.Equal(2, site.Query("select * from T_R_SUMMARY_NEW where C_NO='H1200005' and Status=N'固態'").Rows.Count);
			var rows = site.Query("select * from T_R_SUMMARY_NEW where C_NO='H1200005' and YEAR='" + Roc + "' and Status=N'液態' order by SERIAL_NO");
			Assert.Equal(2, rows.Rows.Count);
			// A purchase is stored in the OTHER_ columns, with the seller's registration and name.
			Assert.Equal(new[] { "20", "購買", "北市登字第6號", "賣方公司" }, new[] { "OTHER_QTY", "OTHER_DESC", "PER_NO_OTH", "targetplace" }.Select(c => rows.Rows[0][c].ToString()).ToArray());
			// A sale is stored in SELL_QTY and PER_NO_SEL, with the buyer's permit and name.
			Assert.Equal(new[] { "10", "北市環毒販字第9號", "買方公司" }, new[] { "SELL_QTY", "PER_NO_SEL", "targetplace" }.Select(c => rows.Rows[1][c].ToString()).ToArray());
			Assert.Contains("賣方公司", browser.Get(Dir + "UC31-Print.aspx?Pkid=" + header.Rows[0]["Pkid"]).Html);
			// With month 1 saved, month 2 opens.
			Assert.DoesNotContain("請先申報上月份", browser.Get(EditUrl(page, 2)).Html);
		}

		[Fact]
		public void WhatTheUserTypedComesBackAsTypedThroughTheMonthPages()
		{
			// The note mixes both quote kinds and "<" to test escaping on each round trip.
			const string note = "桶裝 'A' 級 \"外銷\" < 5%";
			string permit = Seed("H1200009", "91210", "1");
			Browser browser = LogIn("H1200009");
			// The place name and applicant name carry apostrophes.
			Page page = browser.Get(Dir + "UC31-11.aspx?Aplace=H1200009---O'Hara化工&Aper_no=" + permit + "&Mode=app&Pkid=&TNO=91210---毒物91210&TBoss=王大明&TAppName=Mary O'Neil");
			Assert.Contains("H1200009---O&#39;Hara化工", page.Html);
			Assert.Contains("Mary O&#39;Neil", page.Html);
			page = Confirm(browser, page, "100 ");
			Assert.EndsWith("'", System.Web.HttpUtility.HtmlDecode(Page.Attr(Regex.Match(page.Html, "<INPUT name=Edit1 [^>]*>").Value, "OnClick")));	// the typed space does not cut the button's script

			page = browser.Get(EditUrl(page, 1));
			Assert.Contains("H1200009---O&#39;Hara化工", page.Html);
			// txtNum "3" gives three rows: make 50 (stock 150), an "other" return of 10 (140) with
			// an address and a trading place, and an "other" loss of 5 (135).
			page = browser.PostBack(page, "txtNum", "", "txtNum", "3", "rdoOP1", "make", "oprnum1", "50", "stocknum1", "150", "memo1", note,
				"rdoOP2", "other", "selOtherOp2", "退貨", "oprnum2", "10", "stocknum2", "140", "opNoAddr2", "台北市中山路1號", "dlTrplace2", "O'Brien貿易",
				"rdoOP3", "other", "selOtherOp3", "運送損失", "oprnum3", "5", "stocknum3", "135");
			// Reads a field as the page would post it back.
			Func<Page, string, string> field = (p, name) => p.Fields()[name];
			Assert.Equal(new[] { note, "台北市中山路1號", "O'Brien貿易", "運送損失" }, new[] { "memo1", "opNoAddr2", "dlTrplace2", "selOtherOp3" }.Select(n => field(page, n)).ToArray());
			// The radio's script ends by passing the typed address as a quoted string, and the
			// HTML-decoded attribute still ends there intact.
			Assert.EndsWith(";'台北市中山路1號';", System.Web.HttpUtility.HtmlDecode(Page.Attr(Regex.Match(page.Html, "<INPUT type=radio[^>]*value=other name=rdoOP2[^>]*>").Value, "onClick")));

			page = browser.Post(page, "buOK");
			Assert.Contains("Mode=mod", page.Url.Query);
			Assert.Contains(System.Web.HttpUtility.HtmlEncode(note), page.Html);
			Assert.Contains("Mary O&#39;Neil", page.Html);
			page = browser.Get(EditUrl(page, 1));
			Assert.Equal(new[] { note, "O'Brien貿易", "運送損失" }, new[] { "memo1", "dlTrplace2", "selOtherOp3" }.Select(n => field(page, n)).ToArray());
			// Saving a second time from the reopened month must keep the same values.
			browser.Post(page, "buOK");
			var rows = site.Query("select * from T_R_SUMMARY_NEW where C_NO='H1200009' order by SERIAL_NO");
			// The note lands in Notes of row 1, the trading place in targetplace of row 2, and the
			// loss kind in OTHER_DESC of row 3.
			Assert.Equal(new[] { note, "O'Brien貿易", "運送損失" }, new[] { rows.Rows[0]["Notes"], rows.Rows[1]["targetplace"], rows.Rows[2]["OTHER_DESC"] }.Select(v => v.ToString()).ToArray());
			Assert.Equal("Mary O'Neil", site.Query("select wname from T_R_HANDLE_NEW where C_NO='H1200009'").Rows[0][0].ToString());
		}

		/// <summary>A stored season-1 declaration (liquid unless told) with a make row in month 1 and a sell row in month 2; returns its Pkid.</summary>
		string StoreDeclaration(string cno, string toxic, string permit, string year, string status = "液態")
		{
			// Values in column order C_NO, PLACE_NO, TOXIC_NO, YEAR and SEASON, with the company
			// used as its own place.
			string key = "'" + cno + "','" + cno + "','" + toxic + "','" + year + "','1'";
			// APP_DATE is the year followed by "0405". The make of 50 takes LAST_QTY 100 to 150,
			// and the sale of 40 takes it to 110.
			site.Sql("insert into T_R_HANDLE_NEW (C_NO, PLACE_NO, TOXIC_NO, YEAR, SEASON, PER_NO, APP_DATE, LAST_MONTH, LAST_QTY, wname, last_unit, consistenc, Status, Kind, Boss) values ("
				+ key + ", N'" + permit + "', '" + year + "0405', '12', 100, N'李小華', N'公斤', '30%W/W', N'" + status + "', '1', N'王大明');"
				+ "insert into T_R_SUMMARY_NEW (C_NO, PLACE_NO, TOXIC_NO, YEAR, SEASON, MONTH, SERIAL_NO, Status, Kind, consistenc, HD_PER_NO, MAKE_QTY, PER_NO_MAK, targetplace, STORE_QTY, Notes) values ("
				+ key + ", 1, 1, N'" + status + "', '1', '30%W/W', N'" + permit + "', 50, N'此欄位免填', N'此欄位免填', 150, N'自製');"
				+ "insert into T_R_SUMMARY_NEW (C_NO, PLACE_NO, TOXIC_NO, YEAR, SEASON, MONTH, SERIAL_NO, Status, Kind, consistenc, HD_PER_NO, SELL_QTY, PER_NO_SEL, targetplace, STORE_QTY) values ("
				+ key + ", 2, 1, N'" + status + "', '1', '30%W/W', N'" + permit + "', 40, N'北市環毒許字第9號', N'買方公司', 110)");
			// The lookup assumes one header for this company, year and state, and takes the first.
			return site.Query("select Pkid from T_R_HANDLE_NEW where C_NO='" + cno + "' and YEAR='" + year + "' and Status=N'" + status + "'").Rows[0][0].ToString();
		}

		[Fact]
		public void SearchFindsADeclarationToEditPrintOrDelete()
		{
			string permit = Seed("H1200006", "91207", "1");
			string pkid = StoreDeclaration("H1200006", "91207", permit, Roc);
			string older = StoreDeclaration("H1200006", "91207", permit, "101");
			Browser browser = LogIn("H1200006");
			// The lambda reloads UC31-2 before each search, so the grid reflects the current rows.
			Func<Page> search = () => browser.Post(browser.Get(Dir + "UC31-2.aspx"), "Button1", "dlPlace", "H1200006", "dlYear", Roc, "dlSeason", "1",
				"dlSYear", Roc, "dlSMonth", "04", "dlEYear", Roc, "dlToxicNo", "91207", "txtNum", "30%");
			Page page = search();
			Assert.Contains("H1200006<BR>運作公司H1200006", page.Html);
			// The year-101 declaration is outside the search and not listed.
			Assert.DoesNotContain(">101<", page.Html);

			// Grid buttons are posted under their generated names. buMod opens the edit page with
			// the row's Pkid.
			Page edit = browser.Post(page, NameEndingIn(page, "buMod"));
			Assert.Contains("Pkid=" + pkid, edit.Url.Query);
			Assert.Contains("Month=2&ToxicNo=91207", EditUrl(edit, 2));
			Page print = browser.Post(page, NameEndingIn(page, "buPrint"));
			Assert.EndsWith(Dir + "UC31-Print.aspx", print.Url.AbsolutePath);
			Assert.Contains("買方公司", print.Html);

			StoreDeclaration("H1200006", "91207", permit, Roc, "固態");	// the same declaration for the solid state
			page = search();
			// NameEndingIn picks the first row's checkbox and button, so only one header is
			// deleted.
			page = browser.Post(page, NameEndingIn(page, "buDel"), NameEndingIn(page, "chkDel"), "on");
			Assert.Equal(1, Regex.Matches(page.Html, "H1200006<BR>").Count);
			var left = site.Query("select Status from T_R_HANDLE_NEW where C_NO='H1200006' and YEAR='" + Roc + "'");
			Assert.Equal(1, left.Rows.Count);
			Assert.Equal(2, site.Query("select * from T_R_SUMMARY_NEW where C_NO='H1200006' and YEAR='" + Roc + "' and Status=N'" + left.Rows[0][0] + "'").Rows.Count);
			// Four rows remain: the two of the surviving header and the two of year 101. The
			// deleted header's rows went with it.
			Assert.Equal(4, site.Query("select * from T_R_SUMMARY_NEW where C_NO='H1200006'").Rows.Count);
			Assert.Equal(1, site.Query("select * from T_R_HANDLE_NEW where Pkid=" + older).Rows.Count);
		}

		[Fact]
		public void SeasonAndMonthlyPrintsShowTheStoredFigures()
		{
			string permit = Seed("H1200007", "91208", "");
			// Fixed year 114, so the printed ROC year and the date "1140405" are known.
			string pkid = StoreDeclaration("H1200007", "91208", permit, "114");
			StoreDeclaration("H1200007", "91208", permit, "114", "固態");
			// Doubled single quotes in the SQL literals store one apostrophe each.
			site.Sql("update T_R_SUMMARY_NEW set Notes=N'桶裝 ''A'' 級 \"外銷\" < 5%' where C_NO='H1200007' and MONTH=1; update T_R_SUMMARY_NEW set targetplace=N'O''Brien貿易' where C_NO='H1200007' and MONTH=2");
			string note = System.Web.HttpUtility.HtmlEncode("桶裝 'A' 級 \"外銷\" < 5%");
			// The prints are fetched without logging in.
			Browser browser = new Browser(site);
			Page page = browser.Get(Dir + "UC31-Print.aspx?Pkid=" + pkid);
			Assert.Contains("民國114　第1季", page.Html);
			Assert.Contains("91208 - 毒物91208（液態）30%W/W", page.Html);
			Assert.Contains("民國114年04月05日", page.Html);
			Assert.Contains("<TD width=50px>50</TD>", page.Html);
			Assert.Contains("<TD width=50px>110</TD>", page.Html);
			// Only the liquid header's two rows are printed, not the solid one's.
			Assert.Equal(2, Regex.Matches(page.Html, "<TR align=center").Count);
			Assert.Contains(note, page.Html);
			Assert.Contains("O&#39;Brien貿易", page.Html);
			Assert.Contains(note, browser.Get(Dir + "UC31_MPrint.aspx?Pkid=" + pkid + "&Month=1").Html);
			foreach (string url in new[] { "UC31-Print.aspx?", "UC31_MPrint.aspx?Month=&", "UC31_MPrint.aspx?Pkid=&Month=&" })	// by company and place
				Assert.Contains("<TD width=50px>110</TD>", browser.Get(Dir + url + "c_no=H1200007&place_no=H1200007").Html);

			page = browser.Get(Dir + "UC31_MPrint.aspx?Pkid=" + pkid + "&Month=2");
			// The month-2 print shows the op_company address seeded for the company.
			Assert.Contains("台北市中山路1號", page.Html);
			Assert.Contains("<TD width=50px>40</TD>", page.Html);
			Assert.DoesNotContain("<TD width=50px>50</TD>", page.Html);
			Assert.Equal(1, Regex.Matches(page.Html, "<TR align=center").Count);
			// Month 3 has no rows, so the print says so.
			Assert.Contains("無申報資料", browser.Get(Dir + "UC31_MPrint.aspx?Pkid=" + pkid + "&Month=3").Html);
		}

		[Fact]
		public void AgentPermitsAreTickedSavedAndShownAgain()
		{
			Seed("H1200008", "91209", "");
			// The second permit is marked deleted and must not be offered.
			site.Sql("insert into permit_doc (per_no, c_no, place_no) values (N'環署毒輸字第H12008號', 'H1200008', 'H1200008');"
				+ "insert into permit_doc (per_no, c_no, place_no, del, del_date) values (N'北市環毒許字第H12008號', 'H1200008', 'H1200008', 'Y', getdate())");
			// AgentSet.aspx needs a session.
			Assert.EndsWith("/Login.aspx", new Browser(site).Get(Dir + "AgentSet.aspx").Url.AbsolutePath);
			Browser browser = LogIn("H1200008");
			Page page = browser.Get(Dir + "AgentSet.aspx");
			Assert.Contains("環署毒輸字第H12008號", page.Html);
			// Seed's own 許 permit is not offered here.
			Assert.DoesNotContain("北市環毒許字第H1200008號", page.Html);
			Assert.DoesNotContain("北市環毒許字第H12008號", page.Html);	// a permit of another kind, deleted lately
			page = browser.Post(page, "buSave", NameEndingIn(page, "chkAgent"), "on");
			Assert.EndsWith("/IncFile/ShowMsg.aspx", page.Url.AbsolutePath);
			Assert.Contains("資料儲存完畢", page.Html);
			// Saving a ticked box stores Agent_State 'Y' for that permit and company.
			Assert.Equal("Y", site.Query("select Agent_State from AgentSetData where Per_no=N'環署毒輸字第H12008號' and C_no='H1200008'").Rows[0][0].ToString());

			page = browser.Get(Dir + "AgentSet.aspx");
			Assert.Contains("checked=\"checked\"", page.Html);
			// Fields skips unchecked boxes, so with the check removed chkAgent is not posted and
			// the permit is stored as 'N'.
			browser.Post(new Page { Url = page.Url, Html = page.Html.Replace("checked=\"checked\"", "") }, "buSave");
			Assert.Equal("N", site.Query("select Agent_State from AgentSetData where Per_no=N'環署毒輸字第H12008號'").Rows[0][0].ToString());
		}
	}
}
