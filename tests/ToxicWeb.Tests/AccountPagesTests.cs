/*
 * xUnit tests drive the unit registration, profile edit, password recovery, account menu and
 * password pages through a Browser against the Site shared by the "site" collection, then check
 * the served HTML, the final URL and the rows read back with site.Query. The constructor seeds the
 * roads both form helpers pick. AddRegisteredCompany writes a master account plus its
 * T_COMPANY_NEW row, and Register walks the UC1-1 menu to the UC1-2 form and posts a complete
 * entry. Each test uses its own company numbers and boss IDs, so rows left by other tests in the
 * shared database do not change its counts.
 */
using System.Text.RegularExpressions;
using Xunit;

namespace ToxicWeb.Tests
{
	[Collection("site")]
	public class AccountPagesTests
	{
		readonly Site site;

		public AccountPagesTests(Site site)
		{
			this.site = site;
			// xUnit builds the class anew for each test, so the constructor runs once per test;
			// the "where not exists" guard keeps RoadCode to one row per road. The code column
			// matches the number that begins the town the tests pick (106 for 106大安區, 104 for
			// 104中山區).
			site.Sql("insert into RoadCode select N'復興南路一段', '106' where not exists (select * from RoadCode where RoadName=N'復興南路一段')");
			site.Sql("insert into RoadCode select N'南京東路二段', '104' where not exists (select * from RoadCode where RoadName=N'南京東路二段')");
		}

		/// <summary>A master account H5xxxxxx with its registration row in T_COMPANY_NEW (address 臺北市中山區南京東路二段8號, not the first town of the list).</summary>
		void AddRegisteredCompany(string cno, string name)
		{
			// Place number equal to the company number makes AddCompany store a master account
			// (power M), with password "pw".
			site.AddCompany(cno, cno, "pw", name, name);
			// City, town, phone and extension are stored as single formatted strings that the edit
			// pages must split again: '(02)2700-1234分機56' comes back as txtTel2 "2700" and txtTel4
			// "56". The question and answer '1990' are what the recovery test answers.
			site.Sql("insert into T_COMPANY_NEW (C_NO, COMP_NAME, City, Town, Road, A3, CONTACT_TE, Tel, Comp_ID, BOSS, Boss_ID, CONTACT_NA, EMAIL, Kind, question, answer) values ('"
				+ cno + "', N'" + name + "', N'A臺北市', N'104中山區', N'南京東路二段', '8', N'(02)2700-1234分機56', N'(02)2700-1234分機56', '11112222', N'林董', 'C123456789', N'張三', 'z@example.com', '3', N'公司成立年', '1990')");
		}

		static Page Register(Browser browser, params string[] changes)
		{
			Page page = browser.Get("/ToxicUC1/UC1-1.aspx");
			// The ActMod value is not fixed by the test, so the link is scraped from the menu's
			// HTML.
			page = browser.Get("/ToxicUC1/" + Regex.Match(page.Html, @"UC1-2\.aspx\?ActMod=\w+").Value);
			// The city and then the town postbacks come first, so that the road chosen below is
			// one the page offers for that town.
			page = browser.PostBack(page, "dlCity", "", "dlCity", "A臺北市");
			page = browser.PostBack(page, "dlTown", "", "dlTown", "106大安區");
			// The list holds name/value pairs that make a complete, valid entry. The radio is
			// posted under its group name, taken from page.NameOf.
			var fields = new System.Collections.Generic.List<string> { "txtCName", "H5實驗國小", "dlRoad", "復興南路一段", "txtA3", "12",
				"txtTel1", "02", "txtTel2", "2311", "txtTel3", "1234", "txtCompanyNo", "55556666", "txtBoss", "王校長", "txtBossID", "E123456789",
				"txtContant", "李老師", "txtEmail", "li@example.com", page.NameOf("rdoType1"), "rdoType1", "txtQustion", "校慶", "txtAnswer", "1101" };
			// The changes go after the defaults; the tests rely on a later pair replacing the
			// earlier one, as with "txtContant", "" for a missing field.
			fields.AddRange(changes);
			return browser.Post(page, "buOK", fields.ToArray());
		}

		[Fact]
		public void AUnitWithoutControlNumberRegistersOnceAndEntersTheSystem()
		{
			var browser = new Browser(site);
			Page page = Register(browser);
			Assert.Contains("註冊資料已儲存", page.Html);
			Assert.Contains("臺北市106大安區復興南路一段12號", page.Html);
			var row = site.Query("select * from T_COMPANY_NEW where Boss_ID='E123456789'").Rows;
			Assert.Single(row);
			// A unit registered without a control number gets a C_NO of "0Z" and six digits.
			Assert.Matches("^0Z[0-9]{6}$", row[0]["C_NO"].ToString());
			// The phone parts 02, 2311 and 1234 with an empty extension are stored as
			// "(02)2311-1234分機".
			Assert.Equal("(02)2311-1234分機", row[0]["CONTACT_TE"]);
			Assert.EndsWith("/Login.aspx", new Browser(site).Post(page, "buApply").Url.AbsolutePath);	// the page pressed in another session enters no unit
			page = browser.Post(page, "buApply");
			Assert.EndsWith("/ToxicUC3/UC3-index.aspx", page.Url.AbsolutePath);
			Assert.Contains("H5實驗國小，歡迎光臨", page.Html);

			// A second registration with the same boss ID is refused, and the row count stays at
			// one.
			page = Register(new Browser(site));
			Assert.Contains("資料已存在", page.Html);
			Assert.Single(site.Query("select * from T_COMPANY_NEW where Boss_ID='E123456789'").Rows);
			Assert.Contains("txtCName", new Browser(site).Get("/ToxicUC1/UC1-2.aspx").Html);	// the form without ?ActMod=
		}

		[Fact]
		public void RegistrationRefusesAMissingFieldAndAForbiddenCharacter()
		{
			// The boss ID is changed for the refused attempts, so the final check sees only their
			// rows and not the row of the test above.
			Page page = Register(new Browser(site), "txtBossID", "F123456789", "txtContant", "");
			Assert.EndsWith("/IncFile/ShowMsg.aspx", page.Url.AbsolutePath);
			Assert.Contains("[聯絡人姓名] 填寫不完整", page.Html);
			page = Register(new Browser(site), "txtBossID", "F123456789", "txtCName", "H5<國小>");
			Assert.Contains("[運作人名稱]含有不合法字元", page.Html);
			Assert.Empty(site.Query("select * from T_COMPANY_NEW where Boss_ID='F123456789'").Rows);

			var browser = new Browser(site);	// a refused unit that then logs in lands on the menu, not on ShowMsg's "Back"
			Register(browser, "txtContant", "");
			site.AddCompany("H5000006", "H5000006", "pw", "H5化學", "H5化學");
			Assert.EndsWith("/ToxicUC3/UC3-1.aspx", browser.LogIn("H5000006", "", "pw").Url.AbsolutePath);
		}

		[Fact]
		public void OwnCompanyDataIsShownAndSavedFromTheAccountMenu()
		{
			AddRegisteredCompany("H5000001", "H5化工");
			var browser = new Browser(site);
			browser.LogIn("H5000001", "", "pw");
			// lbUC212 is a postback link on the menu, so PostBack rather than Get reaches the edit
			// form.
			Page page = browser.PostBack(browser.Get("/ToxicUC2/UC2-1.aspx"), "lbUC212");
			Assert.EndsWith("/ToxicUC1/UC1-2.aspx", page.Url.AbsolutePath);
			var fields = page.Fields();
			Assert.Equal("104中山區", fields["dlTown"]);
			Assert.Equal("南京東路二段", fields["dlRoad"]);
			Assert.Equal("56", fields["txtTel4"]);
			Assert.Equal("張三", fields["txtContant"]);
			// Only the contact name is overridden; the saved row must still hold the rest of what
			// the form was filled with.
			page = browser.Post(page, "buOK", "txtContant", "張四");
			Assert.Contains("註冊資料已儲存", page.Html);
			Assert.Equal("張四", site.Query("select CONTACT_NA from T_COMPANY_NEW where C_NO='H5000001'").Rows[0][0]);
			Assert.EndsWith("/ToxicUC2/UC2-1.aspx", browser.Post(page, "buBack").Url.AbsolutePath);

			AddRegisteredCompany("H5000007", "H5紡織");	// a form that carries another company's number saves the session's own
			browser.Post(browser.Get("/ToxicUC1/UC1-2.aspx?ActMod=mod"), "buOK", "txtContant", "張五", "txtTempCNO", "H5000007");
			Assert.Equal("張五", site.Query("select CONTACT_NA from T_COMPANY_NEW where C_NO='H5000001'").Rows[0][0]);
			Assert.Equal("張三", site.Query("select CONTACT_NA from T_COMPANY_NEW where C_NO='H5000007'").Rows[0][0]);
		}

		[Fact]
		public void TheMasterAccountEditsItsRegistrationAndAPlaceAccountMayNot()
		{
			AddRegisteredCompany("H5000002", "H5塑膠");
			site.AddCompany("H5000002", "H5000012", "pp", "H5塑膠", "H5塑膠一廠");
			var browser = new Browser(site);
			Page page = browser.Get("/ToxicUC1/UC1-3.aspx");
			// A blank place number logs in as the master account, which the page needs before it
			// will show the registration.
			page = browser.Post(page, "buLogin", "txtCNo", "H5000002", "txtPlaceNo", "", "txtPwd", "pw");
			Assert.EndsWith("/ToxicUC1/UC1-3.aspx", page.Url.AbsolutePath);
			var fields = page.Fields();
			Assert.Equal("104中山區", fields["dlTown"]);
			Assert.Equal("南京東路二段", fields["dlRoad"]);
			Assert.Equal("2700", fields["txtTel2"]);
			// The address is rebuilt from its parts on save. 'A臺北市' loses its leading 'A', and
			// then town, road, A3 "8" with 號 and A4 "2" with 樓 are appended, giving ADD3
			// "臺北市104中山區南京東路二段8號2樓".
			page = browser.Post(page, "buOK", "txtBoss", "林總", "txtA4", "2");
			Assert.Contains("註冊資料修改完成", page.Html);
			var row = site.Query("select * from T_COMPANY_NEW where C_NO='H5000002'").Rows[0];
			Assert.Equal("林總", row["BOSS"]);
			Assert.Equal("臺北市104中山區南京東路二段8號2樓", row["ADD3"]);

			AddRegisteredCompany("H5000009", "H5造紙");	// another town brings its roads; a form that carries another company's number saves the session's own
			page = browser.Get("/ToxicUC1/UC1-3.aspx");
			// The HTML-escaped postback call shows that the town list posts back on change on this
			// page.
			Assert.Contains("__doPostBack(\\&#39;dlTown", page.Html);
			page = browser.PostBack(page, "dlTown", "", "dlTown", "106大安區");
			Assert.Equal("復興南路一段", page.Fields()["dlRoad"]);
			browser.Post(page, "buOK", "txtBoss", "林總裁", "txtCNO", "H5000009");
			row = site.Query("select * from T_COMPANY_NEW where C_NO='H5000002'").Rows[0];
			Assert.Equal(new object[] { "林總裁", "106大安區", "復興南路一段" }, new[] { row["BOSS"], row["Town"], row["Road"] });
			Assert.Equal("林董", site.Query("select BOSS from T_COMPANY_NEW where C_NO='H5000009'").Rows[0][0]);

			browser = new Browser(site);
			browser.LogIn("H5000002", "H5000012", "pp");
			// A place account that reaches UC1-3 gets a refusal instead of the form.
			Assert.Contains("非運作人主帳號", browser.Get("/ToxicUC1/UC1-3.aspx").Html);
		}

		[Fact]
		public void APasswordIsRecoveredOnlyWithTheRightAnswer()
		{
			AddRegisteredCompany("H5000003", "H5鋼鐵");
			// The same flow runs with the stored answer and with a wrong one; each pair of
			// assertions requires exactly one of the two messages.
			foreach (string answer in new[] { "1990", "1991" })
			{
				var browser = new Browser(site);
				Page page = browser.Post(browser.Get("/ToxicUC1/UC1-4.aspx"), "buQuyCno", "txtQuyCNo", "H5000003");
				page = browser.Post(page, "buQuy1", "txtQ", "公司成立年", "txtA", answer);
				Assert.Equal(answer == "1990", page.Html.Contains("相關帳號密碼資料已Mail至註冊資料中之郵件信箱中"));
				Assert.Equal(answer == "1991", page.Html.Contains("查無相關資料"));
			}
		}

		[Fact]
		public void TheAccountMenuOpensWhatEachAccountMayUse()
		{
			AddRegisteredCompany("H5000004", "H5電子");
			var browser = new Browser(site);
			browser.LogIn("H5000004", "", "pw");
			Page menu = browser.Get("/ToxicUC2/UC2-1.aspx");
			Assert.Contains("H5電子，歡迎光臨", menu.Html);
			Assert.EndsWith("/ToxicUC2/UC2-2.aspx", browser.PostBack(menu, "lbUC211").Url.AbsolutePath);
			Assert.Equal("/ToxicUC1/UC1-2.aspx?ActMod=mod", browser.PostBack(menu, "lbUC212").Url.PathAndQuery);

			site.AddCompany("H5000004", "H5000014", "pp", "H5電子", "H5電子一廠");
			browser = new Browser(site);
			browser.LogIn("H5000004", "H5000014", "pp");
			menu = browser.Get("/ToxicUC2/UC2-1.aspx");
			Assert.Contains("H5電子一廠，歡迎光臨", menu.Html);
			Assert.EndsWith("/ToxicUC2/UC2-2.aspx", browser.PostBack(menu, "lbUC211").Url.AbsolutePath);

			// This unit has no Company_PWD account. It logs in with name, company ID and boss ID
			// through buLogin0Z.
			site.Sql("insert into T_COMPANY_NEW (C_NO, COMP_NAME, Comp_ID, Boss_ID) values ('0Z500001', N'H5幼兒園', '55557777', 'G123456789')");
			browser = new Browser(site);
			Page page = browser.Get("/Login.aspx");
			browser.Post(page, "buLogin0Z", "txtCompName", "H5幼兒園", "txtCompID", "55557777", "txtBossID", "G123456789");
			menu = browser.Get("/ToxicUC2/UC2-1.aspx");
			Assert.Contains("無[ 廠商基本資料維護 ]使用權限", browser.PostBack(menu, "lbUC211").Html);
			Assert.Contains("無[ 上游廠商資料維護、新增、修改 ]使用權限", browser.PostBack(menu, "lbUC213").Html);
			Assert.Equal("/ToxicUC1/UC1-2.aspx?ActMod=mod", browser.PostBack(menu, "lbUC212").Url.PathAndQuery);
		}

		[Fact]
		public void MasterAndPlacePasswordsAreSetAndLogIn()
		{
			// The company has places H5000015 (listed through permit_doc and permit1_doc) and
			// H5000025 (listed through permit2_doc). Only H5000025 already has a place account,
			// and its password "old" is replaced below.
			site.AddCompany("H5000005", "H5000005", "pw", "H5石化", "H5石化");
			site.AddCompany("H5000005", "H5000025", "old", "H5石化", "H5石化二廠");
			site.Sql("insert into T_COMPANY_NEW (C_NO, COMP_NAME) values ('H5000005', N'H5石化')");
			site.Sql("insert into op_company (c_no, comp_name, add3, boss) values ('H5000005', N'H5石化', N'臺北市1號', N'周董')");
			site.Sql("insert into op_place (place_no, comp_name, add3) values ('H5000015', N'H5石化一廠', N'桃園市2號')");
			site.Sql("insert into op_place (place_no, comp_name, add3) values ('H5000025', N'H5石化二廠', N'臺南市3號')");
			site.Sql("insert into permit_doc (per_no, c_no, place_no) values (N'H5許-1', 'H5000005', 'H5000015')");
			site.Sql("insert into permit1_doc (per_no1, per_no2, c_no, place_no) values (N'H5登-1', '', 'H5000005', 'H5000015')");
			site.Sql("insert into permit2_doc (per_no, c_no, place_no, del) values (N'H5核-1', 'H5000005', 'H5000025', '4')");
			var browser = new Browser(site);
			browser.LogIn("H5000005", "", "pw");
			Page page = browser.PostBack(browser.Get("/ToxicUC2/UC2-1.aspx"), "lbUC211");
			Assert.Contains("您尚未確認您的基本資料", page.Html);
			Assert.Contains("周董", page.Html);
			// Whitespace is collapsed first, because "." in the pattern does not match a line
			// break.
			Assert.Matches("H5000015.*H5石化一廠.*H5許-1.*H5登-1.*H5000025.*H5石化二廠.*H5核-1", Regex.Replace(page.Html, @"\s+", " "));
			Assert.Equal("2", page.Fields()["txtTempNUM"]);

			// The numbered fields follow the listed order of places: 1 is H5000015, which is
			// confirmed with an email, and 2 is H5000025, which is rejected with a note.
			page = browser.Post(page, "buOK", "txtPassword", "newpw", "txtEmail", "m@example.com", page.NameOf("rdoChkY"), "rdoChkY",
				"PlacePWD1", "p1pw", "PlaceEmail1", "p1@example.com", "PlaceChk1", "PlaceChkY1",
				"PlacePWD2", "p2pw", "PlaceChk2", "PlaceChkN2", "PlaceNote2", "地址有誤");
			Assert.Contains("資料儲存完畢", page.Html);
			var rows = site.Query("select Place_No, pwd, Power, EMail, chkFlag, chkNote from Company_PWD where C_No='H5000005' order by Place_No").Rows;
			// There are three rows: the master, a new account for H5000015, and H5000025 updated
			// in place.
			Assert.Equal(3, rows.Count);
			Assert.Equal(new object[] { "H5000005", "newpw", "M", "m@example.com", "Y", "" }, rows[0].ItemArray);
			Assert.Equal(new object[] { "H5000015", "p1pw", "P", "p1@example.com", "Y" }, new[] { rows[1][0], rows[1][1], rows[1][2], rows[1][3], rows[1][4] });
			Assert.Equal(new object[] { "H5000025", "p2pw", "P", "N", "地址有誤" }, new[] { rows[2][0], rows[2][1], rows[2][2], rows[2][4], rows[2][5] });
			// The company table holds "zszhq" after the save, not the posted "newpw".
			Assert.Equal("zszhq", site.Query("select password from T_COMPANY_NEW where C_NO='H5000005'").Rows[0][0]);
			Assert.EndsWith("/ToxicUC3/UC3-1.aspx", new Browser(site).LogIn("H5000005", "", "newpw").Url.AbsolutePath);
			Assert.Contains("H5石化一廠，歡迎光臨", new Browser(site).LogIn("H5000005", "H5000015", "p1pw").Html);

			// A third place with a space in its name and an existing account, plus an unrelated
			// company, set up the checks below.
			site.Sql("insert into op_place (place_no, comp_name, add3) values ('H5000035', N'H5石化 三廠', N'高雄市4號')");
			site.Sql("insert into permit_doc (per_no, c_no, place_no) values (N'H5許-3', 'H5000005', 'H5000035')");
			site.AddCompany("H5000005", "H5000035", "p3pw", "H5石化", "H5石化 三廠");
			site.AddCompany("H5000019", "H5000019", "pw19", "H5玻璃", "H5玻璃");
			site.Sql("insert into T_COMPANY_NEW (C_NO, COMP_NAME, password) values ('H5000019', N'H5玻璃', 'old19')");
			// Each row becomes its fields joined by "/", and rows are joined by spaces in Place_No
			// order. A null chkFlag turns into an empty field, so "H5000035/…/P/" means
			// unanswered.
			string Saved(string cno)
			{
				var list = new System.Collections.Generic.List<string>();
				foreach (System.Data.DataRow r in site.Query("select Place_No, Pcomp_name, pwd, Power, chkFlag from Company_PWD where C_No='" + cno + "' order by Place_No").Rows)
					list.Add(string.Join("/", r.ItemArray));
				return string.Join(" ", list);
			}
			page = browser.Get("/ToxicUC2/UC2-2.aspx");	// a place left unanswered stays so, and a place name with a space stays whole
			browser.Post(page, "buOK", "PlaceEmail3", "p3@example.com");
			string places = "H5000005/H5石化/newpw/M/Y H5000015/H5石化一廠/p1pw/P/Y H5000025/H5石化二廠/p2pw/P/N H5000035/H5石化 三廠/p3pw/P/";
			Assert.Equal(places, Saved("H5000005"));

			page = browser.Get("/ToxicUC2/UC2-2.aspx");	// a form that carries another company's keys changes none of its rows
			string pkid = site.Query("select pkid from Company_PWD where C_No='H5000019'").Rows[0][0].ToString();
			browser.Post(page, "buOK", "txtPkidM", pkid, "txtCCNO", "H5000019", "txtPkid1", pkid, "txtTempPNO3", "H5000019", "txtPassword", "pw5");
			Assert.Equal("H5000019/H5玻璃/pw19/M/", Saved("H5000019"));
			Assert.Equal("old19", site.Query("select password from T_COMPANY_NEW where C_NO='H5000019'").Rows[0][0]);

			browser = new Browser(site);	// a place account's page holds its own password only, and its save keeps the others
			browser.LogIn("H5000005", "H5000015", "p1pw");
			page = browser.Get("/ToxicUC2/UC2-2.aspx");
			Assert.Contains("value=\"p1pw\"", page.Html);
			Assert.DoesNotContain("newpw", page.Html);
			Assert.DoesNotContain("p2pw", page.Html);
			browser.Post(page, "buOK", "PlaceChk3", "PlaceChkN3", "PlaceNote3", "電話有誤");
			// The place account's save sets only H5000035's flag to N; the other passwords stay as
			// they were.
			Assert.Equal(places + "N", Saved("H5000005"));
		}
	}
}
