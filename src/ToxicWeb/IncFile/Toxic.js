// noquery(url, name, w, h): opens url in a small pop-up window (UC33 Print pages open AddShow.aspx)
function noquery(url, name, w, h) { window.open(url, name, 'width=' + w + ',height=' + h + ',scrollbars=yes,resizable=yes'); }
// Checknum(): onKeyPress of a number box, lets only digits, '.' and '-' through
function Checknum() { var e = window.event, k = e.keyCode || e.which; if ((k < 48 || k > 57) && k != 46 && k != 45) { if (e.preventDefault) e.preventDefault(); e.returnValue = false; } }
// checkFloat(n): onChange of a number box, refuses a value that is not a number with at most n decimals
function checkFloat(n) { var t = window.event.srcElement || window.event.target; if (t.value != '' && !new RegExp('^-?\\d*(\\.\\d{0,' + n + '})?$').test(t.value)) { alert('請輸入數字，小數點以下最多' + n + '位'); t.value = ''; t.focus(); } }
// chkinput(): Junk_001M's save, asks for at least one 運作行為 (C_Behavior) box
function chkinput() { var b = document.getElementsByTagName('input'); for (var i = 0; i < b.length; i++) if (b[i].type == 'checkbox' && b[i].id.indexOf('C_Behavior') == 0 && b[i].checked) return true; alert('請勾選運作行為'); return false; }
// highlight(row, color): mouse-over colour of a table row
function highlight(row, color) { row.style.backgroundColor = color; }
// DateChange(month, day): a day past the end of the chosen month is set back to the month's last day
function DateChange(month, day) { var m = parseInt(month.value, 10), d = parseInt(day.value, 10), last = [31, 29, 31, 30, 31, 30, 31, 31, 30, 31, 30, 31][m - 1]; if (last && d > last) { alert(m + '月只有' + last + '日'); day.value = last < 10 ? '0' + last : '' + last; } }
// UC31 operation records (UC31-1, UC31-11, UC31-12)
function ckInupt(n) { var b = document.getElementsByName('per_no'); for (var i = 0; i < b.length; i++) if (b[i].checked) return true; alert('請勾選申報之證件'); return false; }
function uc31Checked(name) { var r = document.getElementsByName(name); for (var i = 0; i < r.length; i++) if (r[i].checked) return r[i].value; return ''; }
function chkInput1() { var f = document.forms[0]; if (f.dlYear.selectedIndex < 1 || f.dlMoth.selectedIndex < 1) { alert('請選擇申報年度及季別'); return false; } return chkInput2(); }
function chkInput2() { var v = function (id) { return document.getElementById(id).value != ''; }; if (!v('txtToxicN') && !v('txtToxicN1') && !v('txtToxicN2') && !(v('txtToxicN3') && v('txtToxicN4'))) { alert('請輸入濃度'); return false; } if (uc31Checked('Unit') == '' || uc31Checked('S2') == '' || uc31Checked('U2') == '') { alert('請選擇濃度單位、狀態及數量單位'); return false; } if (isNaN(parseFloat(document.getElementById('labLastQty').value))) { alert('請輸入上期結餘量'); return false; } return true; }
function chkNoOP() { return chkInput1() && confirm('確定本期無運作?'); }
function clearToxC(k) { var ids = ['txtToxicN', 'txtToxicN1', 'txtToxicN2', 'txtToxicN3', 'txtToxicN4']; for (var i = 0; i < 5; i++) { var e = document.getElementById(ids[i]); if (e && !e.readOnly && i != k - 1 && !(k == 4 && i == 4)) e.value = ''; } }
function uc31Field(name) { return document.getElementsByName(name)[0]; }
function QtyCount(num, i) { var op = uc31Checked('rdoOP' + i), q = parseFloat(uc31Field('oprnum' + i).value), last = parseFloat(i == 1 ? uc31Field('LastQty').value : uc31Field('stocknum' + (i - 1)).value) || 0, sign = 0;
	if (/^(make|import|buy|lade|in|turnin)$/.test(op)) sign = 1; else if (/^(export|sell|use|store|junk|out|turnout)$/.test(op)) sign = -1; else if (op == 'other') sign = { '-': -1, '+': 1 }[uc31Field('selOtherCount' + i).value] || 0;
	if (isNaN(q)) q = 0; var s = last + sign * q, y = uc31Field('sysnum' + i), t = uc31Field('stocknum' + i); if (t.value == '' || t.value == y.value) t.value = s; y.value = s; return true; }
function stocknumChange(i) { var s = uc31Field('stocknum' + i), y = uc31Field('sysnum' + i); if (s.value != '' && y.value != '' && parseFloat(s.value) != parseFloat(y.value) && uc31Field('memo' + i).value == '') alert('結餘量與系統計算值不符，請於備註說明'); return true; }
function OtherSChan(i) { var r = document.getElementsByName('rdoOP' + i); for (var j = 0; j < r.length; j++) if (r[j].value == 'other') r[j].checked = true; }
function clsData(i) { var r = document.getElementsByName('rdoOP' + i); for (var j = 0; j < r.length; j++) r[j].checked = false; var f = ['oprnum', 'stocknum', 'sysnum', 'memo', 'dlTrplace', 'opNoAddr']; for (var k = 0; k < f.length; k++) uc31Field(f[k] + i).value = ''; }
function strChange(place, addr, perNo, i) { if (addr.value == '') addr.value = perNo; }
function Send_Check(num, kind) { var any = false; for (var i = 1; i <= num; i++) { var op = uc31Checked('rdoOP' + i); if (op == '') continue; any = true;
	if (isNaN(parseFloat(uc31Field('oprnum' + i).value)) || isNaN(parseFloat(uc31Field('stocknum' + i).value))) { alert('第' + i + '列請輸入數量及結餘量'); return false; }
	}
	if (!any) { alert('請勾選運作行為'); return false; } return true; }
// UC1-2 (buOK): the fields the registration needs
function chkInput() { var n = ['txtCName', 'txtA3', 'txtTel1', 'txtTel2', 'txtTel3', 'txtContant', 'txtEmail']; for (var i = 0; i < n.length; i++) { var t = document.getElementById(n[i]); if (t.value == '') { alert('請填寫' + t.parentNode.previousSibling.innerText); t.focus(); return false; } } return true; }
// UC2-2 (buOK): the master's and the n places' e-mail boxes
function chkEmail(n) { for (var i = 0; i <= n; i++) { var t = document.getElementById(i ? 'PlaceEmail' + i : 'txtEmail'); if (t && t.value != '' && !/^[^@\s]+@[^@\s]+$/.test(t.value)) { alert('E-Mail 格式錯誤'); t.focus(); return false; } } return true; }
// UC2-2: a place's heading shows or hides its block (id + 'd')
function javamagic(id, className) { var d = document.getElementById(id + 'd'); d.style.display = d.style.display == 'none' ? '' : 'none'; }
// DeliveFList: row n (1-based) of rptModData; rb1 date and quantity, rb2 date, rb3 quantity, rb4 cancel, rb5 no change
function chkrbSet(n, d, w) { var p = 'rptModData$ctl' + (n < 10 ? '0' : '') + n + '$', f = function (x, on) { var e = document.getElementsByName(p + x)[0]; if (e) e.disabled = !on; }; f('tbMDate', d); f('tbMoveW', w); f('ddlMUnit', w); }
function chkrb1(n) { chkrbSet(n, true, true); }
function chkrb2(n) { chkrbSet(n, true, false); }
function chkrb3(n) { chkrbSet(n, false, true); }
function chkrb4(n) { chkrbSet(n, false, false); }
function chkrb5(n) { chkrbSet(n, false, false); }
// Delive (運送聯單): date entry, anchors, and the SearFac/UCSearFac picker that fills the opener's fields
function calendar(el) { var v = prompt('請輸入日期(yyyy/mm/dd)', el.value); if (v != null) el.value = v; }
function gotoanchor(name) { location.hash = name; }
function onSelectClick_OP(type, ie, target, perno) { window.opArgs = Array.prototype.slice.call(arguments); window.open('SearFac.aspx?B=' + type + '&objtbImportExport=' + (ie ? ie.value : '') + '&objlbPermTValue=' + encodeURIComponent(perno ? perno.value : ''), 'SearFac', 'width=760,height=600,scrollbars=yes,resizable=yes'); }
function opSet(p) { var a = opener && opener.opArgs, f = { 2: 'HidPerm', 5: 'HidNa', 6: 'HidAddr', 7: 'HidContN', 8: 'HidContTelLNo', 9: 'HidContTelTNo', 10: 'HidContTelExit' }; if (!a) return; for (var i in f) { var e = document.getElementById(p + f[i]); if (e && a[i] && typeof a[i] == 'object') a[i].value = e.value; } window.close(); }
function getValue() { opSet('UCSearFac1_'); }
function getSWValue() { opSet('UCSearFac1_'); }
function getSFValue() { opSet('UCSearFac1_'); }
function getOSValue() { opSet(''); }
// the pick-up pop-ups (queryUP.asp, incFile/outlist.asp, incFile/noquery.asp, CCC_Code.asp): a choice writes hidden fields of the pop-up into the opener's fields (by id, else by name) and closes it
function opFill(f) { if (opener) for (var n in f) { var e = opener.document.getElementById(n) || opener.document.getElementsByName(n)[0]; if (e) e.value = document.getElementById(f[n]).value; } window.close(); }
