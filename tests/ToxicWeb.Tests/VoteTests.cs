/*
 * Drives the questionnaire pages under /Vote/ and their admin pages with a Browser against the
 * shared Site fixture, then checks the database tables they write. Questionnaires are seeded
 * straight into investitle, invesquestion and invesoption through Questionnaire and AddQuestions,
 * with random titles so each test's rows can be found again. The regex helpers read the posted
 * names of choices, grid rows, __doPostBack targets and edit boxes out of the rendered HTML, so
 * that Post and PostBack can act as a user would. Answers reads back what the answer pages stored.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text.RegularExpressions;
using Xunit;

namespace ToxicWeb.Tests
{
	/// <summary>The questionnaires under /Vote/ and their administration under /Vote/admin/.</summary>
	[Collection("site")]
	public class VoteTests
	{
		/// <summary>
		/// Shared by every test class in the "site" collection, so rows written here stay in the
		/// same database that the other tests use.
		/// </summary>
		readonly Site site;
		public VoteTests(Site site) { this.site = site; }

		/// <summary>A questionnaire with the given questions ("s:題目:選項1,選項2", "m:...", "t:題目"); returns its invesid.</summary>
		string Questionnaire(string used, string memberonly, params string[] questions)
		{
			// The title is "問卷" plus the first 8 hex digits of a fresh Guid, which makes it the
			// key used to find the new row's invesid again.
			string title = "問卷" + Guid.NewGuid().ToString("N").Substring(0, 8);
			// The showresult flag is always 'Y', so every seeded questionnaire allows its results
			// page.
			site.Sql("insert into investitle (title, description, used, memberonly, showresult) values (N'" + title + "', N'說明', '" + used + "', '" + memberonly + "', 'Y')");
			// The new row is looked up by its title instead of reading back an identity value,
			// which is why the title has to be unique.
			string id = site.Query("select invesid from investitle where title=N'" + title + "'").Rows[0][0].ToString();
			AddQuestions(id, questions);
			return id;
		}

		void AddQuestions(string id, string[] questions)
		{
			// Each spec is split on ':', so question texts can hold no ':' and option texts no
			// ','. A spec such as "s:滿意度:滿意,不滿意" gives qtype s, the question 滿意度 and two options.
			for (int n = 0; n < questions.Length; n++)
			{
				string[] q = questions[n].Split(':');
				// qnum counts from 1 in the order the specs are given.
				site.Sql("insert into invesquestion (invesid, question, qtype, qnum) values (" + id + ", N'" + q[1] + "', '" + q[0] + "', " + (n + 1) + ")");
				// Specs with only two parts, such as text questions "t:題目", get no options.
				if (q.Length > 2)
					foreach (string o in q[2].Split(','))
						site.Sql("insert into invesoption (questionid, optiontext) select max(questionid), N'" + o + "' from invesquestion where invesid=" + id);
			}
		}

		/// <summary>
		/// Finds an option's id by its text within one questionnaire, so option texts must be
		/// unique inside that questionnaire.
		/// </summary>
		string Option(string id, string text)
		{
			return site.Query("select optionid from invesoption o join invesquestion q on o.questionid=q.questionid where q.invesid=" + id + " and optiontext=N'" + text + "'").Rows[0][0].ToString();
		}

		/// <summary>The radio button or check box labelled with the text: its name and value, as the browser posts it.</summary>
		static string[] Choice(Page page, string label)
		{
			// The label is placed into the pattern as it stands, so it must contain no regex
			// metacharacters. Group 1 is the posted field name and group 2 is the value that
			// ticking the box sends.
			Match m = Regex.Match(page.Html, @"name=""([^""]+)"" value=""([^""]+)"" /><label for=""[^""]*"">" + label + "</label>");
			Assert.True(m.Success, "no choice " + label);
			return new[] { m.Groups[1].Value, m.Groups[2].Value };
		}

		/// <summary>The grid row that holds the text.</summary>
		static string Row(Page page, string text)
		{
			// The search starts at the grid's id, so rows outside DataGrid1 are never matched.
			// Singleline lets a row's cells span several lines, and the lazy .*? stops each match
			// at its own </tr>.
			foreach (Match m in Regex.Matches(page.Html.Substring(page.Html.IndexOf("id=\"DataGrid1\"")), @"<tr\b[^>]*>(.*?)</tr>", RegexOptions.Singleline))
				if (m.Value.Contains(text)) return m.Value;
			throw new Exception("no row with " + text + " on " + page.Url);
		}

		/// <summary>The __doPostBack target of a grid link in the row that holds the text.</summary>
		static string Target(Page page, string text, string link)
		{
			// Matches the HTML-encoded javascript:__doPostBack('target','') href whose link text
			// is exactly link, and returns the target.
			Match m = Regex.Match(Row(page, text), @"__doPostBack\(&#39;([^&]+)&#39;,&#39;&#39;\)"">" + link + "<");
			Assert.True(m.Success, "no link " + link + " in the row of " + text);
			return m.Groups[1].Value;
		}

		/// <summary>The names of the text boxes and text areas of the grid row being edited (the row that holds the text).</summary>
		static List<string> EditBoxes(Page page, string text)
		{
			var names = new List<string>();
			// The row being edited is the one whose input already carries value="text". Names are
			// returned in document order, so callers index the boxes by position.
			foreach (Match m in Regex.Matches(Row(page, "value=\"" + text + "\""), @"<(input|textarea)\b[^>]*\bname=""([^""]+)""")) names.Add(m.Groups[2].Value);
			return names;
		}

		DataTable Answers(string id)
		{
			// Ordered by questionid and then optionid, so the answers of earlier questions come
			// first and a question's choices come in option order.
			return site.Query("select questionid, optionid, notes, username, ip from invesdata where invesid=" + id + " order by questionid, optionid");
		}

		[Fact]
		public void EnteringFromTheMenuRemembersTheRespondentAndOpensQuestionnaire3WhichAMemberAnswersOnce()
		{
			// Questionnaire 3 is rebuilt from scratch because the menu entry point leads to that
			// fixed id. The data rows are deleted first, then the questions, then the title.
			site.Sql("delete from invesdata where invesid=3; delete from invesquestion where invesid=3; delete from investitle where invesid=3");
			site.Sql("insert into investitle (invesid, title, description, used, memberonly, showresult) values (3, N'業者意見調查', N'請填寫', 'Y', 'Y', 'Y')");
			AddQuestions("3", new[] { "t:建議事項" });
			var browser = new Browser(site);
			// The P_no in the query is expected to become the respondent's stored username, and
			// the page is expected to redirect to questionnaire 3.
			Page page = browser.Get("/Vote/default.aspx?P_no=A1234567");
			Assert.Equal("/Vote/invesshow.aspx?invesid=3", page.Url.PathAndQuery);
			Assert.Contains("業者意見調查", page.Html);
			// The text box's generated name ends in TextBox1, so the name is read from the page
			// instead of being hard-coded.
			page = browser.Post(page, "submit", Regex.Match(page.Html, @"name=""([^""]+TextBox1)""").Groups[1].Value, "申報頁面太慢");
			DataRow answer = Answers("3").Rows[0];
			Assert.Equal("申報頁面太慢", answer["notes"]);
			Assert.Equal("A1234567", answer["username"]);
			Assert.Contains("您已經填寫過此問卷了", browser.Get("/Vote/invesshow.aspx?invesid=3").Html);
		}

		[Fact]
		public void TheListShowsTheOpenQuestionnairesWithLinksToFillInAndToTheResults()
		{
			// One questionnaire is in use and one is not, with neither limited to members, so only
			// the used flag decides which one is listed.
			string open = Questionnaire("Y", "N"), closed = Questionnaire("N", "N");
			Page page = new Browser(site).Get("/Vote/WebForm1.aspx?P_no=A1234567");
			Assert.Contains("<A href=invesshow.aspx?invesid=" + open + ">填寫</a>", page.Html);
			Assert.Contains("<A href=invesresult.aspx?invesid=" + open + ">投票結果</a>", page.Html);
			// Searching for "invesid=<id>>" matches neither the fill-in link nor the results link
			// of the closed questionnaire.
			Assert.DoesNotContain("invesid=" + closed + ">", page.Html);
			Assert.DoesNotContain("<form", new Browser(site).Get("/Vote/VoteAlert.aspx").Html);
		}

		[Fact]
		public void AnsweringStoresOneRowPerAnswerOpensTheResultsAndRefusesASecondAnswerFromTheSameAddress()
		{
			string id = Questionnaire("Y", "N", "s:滿意度:滿意,不滿意", "m:常用功能:申報,查詢,列印", "t:其他意見");
			var browser = new Browser(site);
			// Visiting the list with P_no first is what sets the respondent name that the answer
			// rows later carry.
			browser.Get("/Vote/WebForm1.aspx?P_no=B7654321");
			Page page = browser.Get("/Vote/invesshow.aspx?invesid=" + id);
			string[] single = Choice(page, "不滿意"), first = Choice(page, "申報"), third = Choice(page, "列印");
			// One radio choice, two of the three check boxes and the text box make four answers,
			// and the expected count is four rows.
			page = browser.Post(page, "submit", single[0], single[1], first[0], first[1], third[0], third[1],
				Regex.Match(page.Html, @"name=""([^""]+TextBox1)""").Groups[1].Value, "無");
			Assert.Equal("/Vote/invesresult.aspx?invesid=" + id, page.Url.PathAndQuery);
			DataTable rows = Answers(id);
			// With the rows ordered by question and option, the single choice comes first, the two
			// ticked boxes next and the text answer last.
			Assert.Equal(4, rows.Rows.Count);
			Assert.Equal(Option(id, "不滿意"), rows.Rows[0]["optionid"].ToString());
			Assert.Equal(Option(id, "申報"), rows.Rows[1]["optionid"].ToString());
			Assert.Equal(Option(id, "列印"), rows.Rows[2]["optionid"].ToString());
			Assert.Equal("無", rows.Rows[3]["notes"]);
			foreach (DataRow r in rows.Rows)
			{
				Assert.Equal("B7654321", r["username"]);
				Assert.Equal("127.0.0.1", r["ip"]);
			}
			// A new Browser carries no cookies or respondent name, so this refusal comes from the
			// stored address alone.
			Assert.Contains("您已經填寫過此問卷了", new Browser(site).Get("/Vote/invesshow.aspx?invesid=" + id).Html);
		}

		[Fact]
		public void TheResultsShowTheOptionCountsWithTheirBarsAndTheTextAnswers()
		{
			string id = Questionnaire("Y", "N", "s:顏色:紅,綠", "t:建議");
			DataTable q = site.Query("select questionid from invesquestion where invesid=" + id + " order by qnum");
			string red = Option(id, "紅"), green = Option(id, "綠"), values = "insert into invesdata (invesid, questionid, optionid, notes, username, ip) values (" + id + ", ";
			// Five answers are seeded directly: red twice, green once and two text notes. The
			// second note holds markup and an ampersand to test encoding.
			site.Sql(values + q.Rows[0][0] + ", " + red + ", null, 'u', '10.0.0.1'); " + values + q.Rows[0][0] + ", " + red + ", null, 'u', '10.0.0.2'); "
				+ values + q.Rows[0][0] + ", " + green + ", null, 'u', '10.0.0.3'); " + values + q.Rows[1][0] + ", null, N'多辦說明會', 'u', '10.0.0.4'); "
				+ values + q.Rows[1][0] + ", null, N'名稱用<b>粗體</b> & 底線', 'u', '10.0.0.5')");
			var browser = new Browser(site);
			Page page = browser.Get("/Vote/invesresult.aspx?invesid=" + id);
			// The question title in the results grid is a postback link, and following it shows
			// that question's breakdown.
			page = browser.PostBack(page, Target(page, "顏色", "顏色"));
			// Red has 2 of 3 votes, so its bar width is 66.6…7%. The pattern accepts any number of
			// 6s and a rounded 7 with trailing zeros, because the exact digits depend on
			// formatting.
			Assert.Matches(@">紅</font></td><td[^>]*><img src=../images/vote/cb_o.gif border=1 height=10 width=66\.6+70*%></td> <td[^>]*><font[^>]*>2</font>", page.Html);
			Assert.Matches(@">綠</font></td><td[^>]*><img src=../images/vote/cb_o.gif border=1 height=10 width=33\.3+0*%></td> <td[^>]*><font[^>]*>1</font>", page.Html);
			// Fetches the bar image that the rows point to.
			browser.Get("/images/vote/cb_o.gif");
			page = browser.PostBack(page, Target(page, "建議", "建議"));
			Assert.Contains(">10.0.0.4</font></td><td bgcolor=#FFFFFF align=left  height=19>多辦說明會</td>", page.Html);
			// The stored <b> and & have to come back HTML-encoded, not as live markup.
			Assert.Contains(">10.0.0.5</font></td><td bgcolor=#FFFFFF align=left  height=19>名稱用&lt;b&gt;粗體&lt;/b&gt; &amp; 底線</td>", page.Html);
		}

		[Fact]
		public void ALoggedInAccountAnswersUnderItsOwnNameWhateverNumberTheAddressCarries()
		{
			site.AddCompany("A1000031", "A1000032", "pw", "辛化學公司", "辛二廠");
			site.Sql("delete from invesdata where invesid=3; delete from invesquestion where invesid=3; delete from investitle where invesid=3");
			site.Sql("insert into investitle (invesid, title, description, used, memberonly, showresult) values (3, N'業者意見調查', N'請填寫', 'Y', 'Y', 'Y')");
			AddQuestions("3", new[] { "t:建議事項" });
			string id = Questionnaire("Y", "Y", "t:其他意見");
			var browser = new Browser(site);
			// The menu shown after login links to the Vote entry with P_no set to the account
			// number followed by the place name.
			Assert.Contains("../Vote/default.aspx?P_no=A1000032辛二廠", browser.LogIn("A1000031", "A1000032", "pw").Html);
			// The address carries a different P_no, and the asserts below expect the logged-in
			// name to win over it.
			Page page = browser.Get("/Vote/default.aspx?P_no=B7654321");
			browser.Post(page, "submit", Regex.Match(page.Html, @"name=""([^""]+TextBox1)""").Groups[1].Value, "無");
			browser.Get("/Vote/WebForm1.aspx?P_no=B7654321");
			page = browser.Get("/Vote/invesshow.aspx?invesid=" + id);
			browser.Post(page, "submit", Regex.Match(page.Html, @"name=""([^""]+TextBox1)""").Groups[1].Value, "無");
			// Both the menu-opened questionnaire 3 and the member-only one store the login name,
			// not B7654321.
			Assert.Equal("A1000032辛二廠", Answers("3").Rows[0]["username"]);
			Assert.Equal("A1000032辛二廠", Answers(id).Rows[0]["username"]);
		}

		[Fact]
		public void AnAdministratorAddsEditsAndDeletesAnUnusedQuestionnaire()
		{
			string used = Questionnaire("Y", "N");
			string title = "新問卷" + Guid.NewGuid().ToString("N").Substring(0, 8);
			var browser = new Browser(site);
			Page page = browser.Get("/Vote/admin/default.aspx");
			// A questionnaire whose used flag is Y shows its delete link rendered disabled.
			Assert.Contains("<a class=\"aspNetDisabled\">刪除</a>", Row(page, "invesquestion.aspx?invesid=" + used + ">"));
			// The "add" button is posted with the new title. The ticked memberonly and showresult
			// boxes and the absent used box are expected to be stored as Y, Y and N.
			page = browser.Post(page, null, "add", "新增", "title", title, "description", "第一次", "memberonly", "on", "showresult", "on");
			DataRow row = site.Query("select invesid, description, used, memberonly, showresult from investitle where title=N'" + title + "'").Rows[0];
			string id = row["invesid"].ToString();
			Assert.Equal("第一次|N|Y|Y", row["description"] + "|" + row["used"] + "|" + row["memberonly"] + "|" + row["showresult"]);
			string links = Row(page, title);
			Assert.Contains("<A href=invesquestion.aspx?invesid=" + id + ">增修</a>", links);
			Assert.Contains("<A href=../invesshow.aspx?invesid=" + id + " target=_new>預覽</a>", links);
			Assert.Contains("<A href=../invesresult.aspx?invesid=" + id + ">看結果</a>", links);

			page = browser.PostBack(page, Target(page, title, "編輯"));
			// In edit mode the row's boxes are title, description, used, memberonly and
			// showresult, in that order, which the positional indexes below rely on.
			List<string> boxes = EditBoxes(page, title);
			// The edited row is found by the input that still holds the old title, and its update
			// link is posted with an empty argument and the new values.
			page = browser.PostBack(page, Target(page, "value=\"" + title + "\"", "更新"), "", boxes[0], title + "改", boxes[1], "第二次", boxes[2], "N", boxes[3], "N", boxes[4], "Y");
			row = site.Query("select title, description, used, memberonly, showresult from investitle where invesid=" + id).Rows[0];
			Assert.Equal(title + "改|第二次|N|N|Y", row["title"] + "|" + row["description"] + "|" + row["used"] + "|" + row["memberonly"] + "|" + row["showresult"]);

			browser.PostBack(page, Target(page, title + "改", "刪除"));
			Assert.Equal(0, site.Query("select * from investitle where invesid=" + id).Rows.Count);
		}

		[Fact]
		public void AnAdministratorAddsEditsAndDeletesQuestionsAndATextQuestionHasNoOptionLink()
		{
			string id = Questionnaire("N", "N");
			var browser = new Browser(site);
			Page page = browser.Get("/Vote/admin/invesquestion.aspx?invesid=" + id);
			// Each add posts qnum, the question text and its qtype, one question at a time.
			page = browser.Post(page, null, "add", "新增", "qnum", "1", "question1", "使用頻率", "qtype", "s");
			page = browser.Post(page, null, "add", "新增", "qnum", "2", "question1", "其他建議", "qtype", "t");
			DataTable questions = site.Query("select questionid, question, qtype, qnum from invesquestion where invesid=" + id + " order by qnum");
			Assert.Equal("使用頻率|s|1 其他建議|t|2", string.Join(" ", Array.ConvertAll(questions.Select(), r => r["question"] + "|" + r["qtype"] + "|" + r["qnum"])));
			Assert.Contains("<A href=invesoption.aspx?invesid=" + id + "&questionid=" + questions.Rows[0]["questionid"] + ">編輯</a>", Row(page, "使用頻率"));
			// A text question shows "----" where a choice question has its option-editing link.
			Assert.Contains("<td>----</td>", Row(page, "其他建議"));

			page = browser.PostBack(page, Target(page, "使用頻率", "編輯"));
			List<string> boxes = EditBoxes(page, "使用頻率");
			// The edit boxes of a question row are qnum first and the question text second.
			page = browser.PostBack(page, Target(page, "value=\"使用頻率\"", "更新"), "", boxes[0], "3", boxes[1], "每月使用頻率");
			page = browser.PostBack(page, Target(page, "其他建議", "刪除"));
			questions = site.Query("select question, qnum from invesquestion where invesid=" + id);
			Assert.Equal(1, questions.Rows.Count);
			// Only the edited question remains, renumbered to 3 and with its new text.
			Assert.Equal("每月使用頻率|3", questions.Rows[0]["question"] + "|" + questions.Rows[0]["qnum"]);
		}

		[Fact]
		public void AnAdministratorAddsEditsAndDeletesOptions()
		{
			string id = Questionnaire("N", "N", "s:地區");
			string question = site.Query("select questionid from invesquestion where invesid=" + id).Rows[0][0].ToString();
			var browser = new Browser(site);
			Page page = browser.Get("/Vote/admin/invesoption.aspx?invesid=" + id + "&questionid=" + question);
			Assert.Contains("href=\"invesquestion.aspx?invesid=" + id + "\"", page.Html);
			// Options are added one post at a time, and each post's result page is the base for
			// the next one.
			page = browser.Post(page, null, "add", "新增", "optiontext", "北部");
			page = browser.Post(page, null, "add", "新增", "optiontext", "南部");
			page = browser.PostBack(page, Target(page, "北部", "編輯"));
			// The option row has a single edit box, so index 0 is its text.
			page = browser.PostBack(page, Target(page, "value=\"北部\"", "更新"), "", EditBoxes(page, "北部")[0], "中部");
			page = browser.PostBack(page, Target(page, "南部", "刪除"));
			DataTable options = site.Query("select optiontext from invesoption where questionid=" + question);
			Assert.Equal(1, options.Rows.Count);
			Assert.Equal("中部", options.Rows[0][0]);
		}
	}
}
