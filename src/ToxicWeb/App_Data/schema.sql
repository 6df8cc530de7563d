-- schema.sql: the database of the Toxic web application (T-SQL, SQL Server dialect).
-- Every table and column that the code in src/ToxicWeb reads or writes, named as the code names them
-- (tseadb..X and tseadb.dbo.X are table X), and the six stored procedures the repository lacks.
-- It runs once, through the SqlClient replacement in stubs/, when the database file does not exist yet.
-- Seed data: only the counties and postal districts (CityCode, PostCode, at the end); the other code tables
-- (RoadCode, C_COUNTY, GOVT, List6GPSet, C_toxic, CCC_Code ...) are filled by whoever sets up a site;
-- accounts go into Company_PWD (see README).

-- ============================================================================================
-- Accounts and companies
-- ============================================================================================

-- Login (Public.IdChk), Public.DropDownListData, UC1-4, UC2-2, UC31-2
CREATE TABLE Company_PWD (
	pkid int IDENTITY(1,1) PRIMARY KEY,
	C_No varchar(8) NULL,
	Ccomp_name nvarchar(100) NULL,
	Place_No varchar(8) NULL,
	Pcomp_name nvarchar(100) NULL,
	pwd varchar(50) NULL,
	Power varchar(1) NULL,
	Flag varchar(1) NULL,
	Del varchar(1) NULL,
	EMail varchar(100) NULL,
	CId varchar(10) NULL,
	chkFlag varchar(1) NULL,
	chkNote nvarchar(500) NULL
)
GO

-- 0Z login (Public.IdChk1), DropDownListData "41", UC1-2, UC1-3, UC1-4, UC2-2, eps_tra (uncontrol_toxic join)
CREATE TABLE T_COMPANY_NEW (
	C_NO varchar(8) NULL,
	c_no1 varchar(8) NULL,
	COMP_NAME nvarchar(100) NULL,
	Comp_ID varchar(10) NULL,
	BOSS nvarchar(50) NULL,
	Boss_ID varchar(10) NULL,
	ADD1 nvarchar(20) NULL,
	ADD2 nvarchar(20) NULL,
	Road nvarchar(50) NULL,
	ADD3 nvarchar(200) NULL,
	City nvarchar(20) NULL,
	Town nvarchar(20) NULL,
	A1 nvarchar(20) NULL,
	A2 nvarchar(20) NULL,
	A3 nvarchar(20) NULL,
	A4 nvarchar(20) NULL,
	A5 nvarchar(20) NULL,
	A6 nvarchar(20) NULL,
	A7 nvarchar(20) NULL,
	CONTACT_TE nvarchar(50) NULL,
	CONTACT_Fa nvarchar(50) NULL,
	CONTACT_NA nvarchar(50) NULL,
	contact_name nvarchar(50) NULL,
	Tel nvarchar(50) NULL,
	fax nvarchar(50) NULL,
	EMAIL varchar(100) NULL,
	Kind varchar(1) NULL,
	question nvarchar(100) NULL,
	answer nvarchar(100) NULL,
	chgps_date varchar(7) NULL,
	password nvarchar(50) NULL
)
GO

-- Login log (Public.InsLog; the date column's name is passed in by the caller)
CREATE TABLE motion_apply (
	User_Id varchar(8) NULL,
	User_Name nvarchar(100) NULL,
	ip_address varchar(50) NULL,
	motion_date datetime NULL,
	motion nvarchar(500) NULL
)
GO

-- Operators: Public.DropDownListData, UC2-2, UC31-*, AgentSet, Junk pages, Delive, UCSearFac, DeliveFList
CREATE TABLE op_company (
	c_no varchar(8) NULL,
	comp_name nvarchar(100) NULL,
	Comp_ID varchar(10) NULL,
	add3 nvarchar(200) NULL,
	boss nvarchar(50) NULL,
	boss_id varchar(10) NULL,
	contact_name nvarchar(50) NULL,
	contact_tel1 varchar(5) NULL,
	contact_tel2 varchar(10) NULL,
	contact_tel3 varchar(10) NULL,
	contact_tel4 varchar(10) NULL,
	contact_fax varchar(20) NULL,
	email varchar(100) NULL,
	ctype varchar(1) NULL
)
GO

-- Operating places: same pages as op_company, ToxicUC33.Public.DLPlaceDetailData
CREATE TABLE op_place (
	place_no varchar(8) NULL,
	comp_name nvarchar(100) NULL,
	add3 nvarchar(200) NULL,
	boss nvarchar(50) NULL,
	boss_id varchar(10) NULL,
	contact_name nvarchar(50) NULL,
	contact_tel1 varchar(5) NULL,
	contact_tel2 varchar(10) NULL,
	contact_tel3 varchar(10) NULL,
	contact_tel4 varchar(10) NULL,
	contact_fax varchar(20) NULL,
	email varchar(100) NULL,
	ctype varchar(1) NULL
)
GO

-- Foreign / upstream companies: SearFac, Public.DLUpCompany
CREATE TABLE UDCompany (
	CNo varchar(8) NULL,
	PlaceNo varchar(8) NULL,
	FCNo varchar(20) NULL,
	FCName nvarchar(100) NULL,
	Addr nvarchar(200) NULL,
	kind varchar(1) NULL
)
GO

-- Public.DLUpCompany
CREATE TABLE UDCompany_Permit (
	CNo varchar(8) NULL,
	PlaceNo varchar(8) NULL,
	FCNo varchar(20) NULL,
	perKind varchar(2) NULL
)
GO

-- ============================================================================================
-- Code tables
-- ============================================================================================

-- UC1-2, UC1-3, Delive, UCSearFac (city list)
CREATE TABLE CityCode (
	CityCode varchar(1) NULL,
	CityName nvarchar(10) NULL
)
GO

-- UC1-2, UC1-3, Delive, UCSearFac (town list)
CREATE TABLE PostCode (
	PostCode varchar(3) NULL,
	PostName nvarchar(10) NULL,
	CityCode varchar(1) NULL
)
GO

-- UC1-2, UC1-3 (road list)
CREATE TABLE RoadCode (
	RoadName nvarchar(50) NULL,
	PostCode varchar(3) NULL
)
GO

-- Counties: ShowPrintList.AutoListIENo, ToxicUC33.Public.DLPlaceDetailData, Print_Junk, Print_001Junk
CREATE TABLE C_COUNTY (
	COUNTY_CO varchar(1) NULL,
	COUNTY_NA nvarchar(10) NULL,
	id int NULL
)
GO

-- Issuing agencies: ShowPrintList.AutoListNo, DeliveQuery, Look*Data
CREATE TABLE GOVT (
	GOVNO varchar(2) NULL,
	GOVNAME nvarchar(50) NULL,
	GOVABR nvarchar(10) NULL
)
GO

-- Auto-grant settings per agency: ShowPrintList.GtStateCheck, ShowPrintFList.GtStateCheck
CREATE TABLE List6GPSet (
	GovNo varchar(2) NULL,
	SgList varchar(1) NULL,
	SgListM varchar(1) NULL,
	NtList varchar(1) NULL,
	NtListM varchar(1) NULL,
	FList varchar(1) NULL
)
GO

-- Toxic chemicals: Public.DLToxicData, UC31-*, Junk pages, Delive, Look*Data
CREATE TABLE C_toxic (
	toxic_no varchar(5) NULL,
	cname nvarchar(100) NULL,
	cname_u nvarchar(100) NULL,
	class varchar(10) NULL,
	Del varchar(1) NULL
)
GO

-- Customs commodity codes: Delive (through Public.DataRd)
CREATE TABLE CCC_Code (
	ccc_no varchar(20) NULL,
	ccc_name nvarchar(200) NULL
)
GO

-- ============================================================================================
-- Permits
-- ============================================================================================

-- Permits (許可證): Public, UC2-2, UC31-1, AgentSet, Delive, ShowPrintList, usp_QueryPermitV/V2
CREATE TABLE permit_doc (
	per_no nvarchar(50) NULL,
	c_no varchar(8) NULL,
	place_no varchar(8) NULL,
	del varchar(1) NULL,
	del_date datetime NULL,
	toxic_qty nvarchar(50) NULL
)
GO

-- Registrations (登記備查): Public, UC2-2, UC31-1, Delive, ShowPrintList, usp_QueryPermitV/V2
CREATE TABLE permit1_doc (
	per_no1 nvarchar(50) NULL,
	per_no2 nvarchar(50) NULL,
	c_no varchar(8) NULL,
	place_no varchar(8) NULL,
	del varchar(1) NULL,
	del_date datetime NULL,
	toxic_qty nvarchar(50) NULL
)
GO

-- Approvals (核可文件; del '4' = valid): Public, UC2-2, UC31-1, AgentSet, Delive, ShowPrintList, usp_QueryPermitV/V2
CREATE TABLE permit2_doc (
	per_no nvarchar(50) NULL,
	c_no varchar(8) NULL,
	place_no varchar(8) NULL,
	del varchar(1) NULL,
	del_date datetime NULL,
	toxic_qty nvarchar(50) NULL
)
GO

-- Class-4 documents: Public.DropDownListData, UC2-2
CREATE TABLE permit3_doc (
	per_no nvarchar(50) NULL,
	c_no varchar(8) NULL,
	place_no varchar(8) NULL,
	Del varchar(1) NULL
)
GO

-- Class-4 documents' chemicals: Public.DropDownListData, UC2-2
CREATE TABLE permit3_toxic (
	per_no nvarchar(50) NULL,
	Doc_no nvarchar(20) NULL,
	Doc_no1 nvarchar(20) NULL,
	del varchar(1) NULL,
	Del_time datetime NULL
)
GO

-- Storage places of a permit: Public.DropDownListData "11", UC31-1
CREATE TABLE permit_store (
	per_no nvarchar(50) NULL,
	store_no varchar(8) NULL,
	store_name nvarchar(100) NULL
)
GO

-- Chemicals of a permit: Public.DLPermitData, UC31-1, Delive, usp_QueryPermitV/V2
CREATE TABLE permit_toxic (
	per_no nvarchar(50) NULL,
	toxic_no varchar(5) NULL,
	cname nvarchar(100) NULL,
	content_no1 varchar(5) NULL,
	content_no2 varchar(5) NULL,
	content_no3 varchar(5) NULL,
	qty1 varchar(20) NULL,
	qty2 varchar(20) NULL,
	qty3 varchar(20) NULL,
	qty4 varchar(20) NULL,
	qty5 varchar(20) NULL,
	qty6 varchar(20) NULL,
	qty7 varchar(20) NULL,
	qty8 varchar(20) NULL,
	qty9 varchar(20) NULL,
	qty10 varchar(20) NULL,
	qty11 varchar(20) NULL,
	qty12 varchar(20) NULL,
	qty13 varchar(20) NULL,
	qty14 varchar(20) NULL,
	qty15 varchar(20) NULL,
	qty_unit nvarchar(10) NULL
)
GO

-- Chemicals of a registration: Public.DLPermitData, UC31-1, Delive, usp_QueryPermitV/V2
CREATE TABLE permit1_toxic (
	per_no1 nvarchar(50) NULL,
	per_no2 nvarchar(50) NULL,
	toxic_no varchar(5) NULL,
	cname nvarchar(100) NULL,
	content_no1 varchar(5) NULL,
	content_no2 varchar(5) NULL,
	content_no3 varchar(5) NULL,
	qty1 varchar(20) NULL,
	qty2 varchar(20) NULL,
	qty3 varchar(20) NULL,
	qty4 varchar(20) NULL,
	qty5 varchar(20) NULL,
	qty6 varchar(20) NULL,
	qty7 varchar(20) NULL,
	qty8 varchar(20) NULL,
	qty9 varchar(20) NULL,
	qty10 varchar(20) NULL,
	qty11 varchar(20) NULL,
	qty12 varchar(20) NULL,
	qty13 varchar(20) NULL,
	qty14 varchar(20) NULL,
	qty15 varchar(20) NULL,
	qty_unit nvarchar(10) NULL
)
GO

-- Chemicals of an approval: Public.DLPermitData, UC31-1, Delive, usp_QueryPermitV/V2
CREATE TABLE permit2_toxic (
	per_no nvarchar(50) NULL,
	toxic_no varchar(5) NULL,
	cname nvarchar(100) NULL,
	content_no1 varchar(5) NULL,
	content_no2 varchar(5) NULL,
	content_no3 varchar(5) NULL,
	qty1 varchar(20) NULL,
	qty2 varchar(20) NULL,
	qty3 varchar(20) NULL,
	qty4 varchar(20) NULL,
	qty5 varchar(20) NULL,
	qty6 varchar(20) NULL,
	qty7 varchar(20) NULL,
	qty8 varchar(20) NULL,
	qty9 varchar(20) NULL,
	qty10 varchar(20) NULL,
	qty11 varchar(20) NULL,
	qty12 varchar(20) NULL,
	qty13 varchar(20) NULL,
	qty14 varchar(20) NULL,
	qty15 varchar(20) NULL,
	qty_unit nvarchar(10) NULL
)
GO

-- Agent permits (positional INSERT ... VALUES: exactly these 4 columns in this order): AgentSet, UC31-1
CREATE TABLE AgentSetData (
	Per_no nvarchar(50) NULL,
	C_no varchar(8) NULL,
	Place_no varchar(8) NULL,
	Agent_State varchar(1) NULL
)
GO

-- ============================================================================================
-- UC31 operation records
-- ============================================================================================

-- Declaration headers: UC31-11, UC31-12, UC31-2, UC31-Print, UC31_MPrint
CREATE TABLE T_R_HANDLE_NEW (
	Pkid int IDENTITY(1,1) PRIMARY KEY,
	C_NO varchar(8) NULL,
	PLACE_NO varchar(8) NULL,
	TOXIC_NO varchar(5) NULL,
	YEAR varchar(3) NULL,
	SEASON varchar(1) NULL,
	PER_NO nvarchar(50) NULL,
	PER_NO_1 nvarchar(50) NULL,
	PER_NO1 nvarchar(50) NULL,
	PER_NO1_1 nvarchar(50) NULL,
	USE_NO nvarchar(50) NULL,
	FourNo nvarchar(50) NULL,
	APP_DATE varchar(7) NULL,
	LAST_MONTH varchar(2) NULL,
	LAST_QTY float NULL,
	wname nvarchar(50) NULL,
	last_unit nvarchar(10) NULL,
	consistenc nvarchar(50) NULL,
	Keyin_name nvarchar(50) NULL,
	Keyin_date varchar(20) NULL,
	Status nvarchar(10) NULL,
	Kind varchar(1) NULL,
	Boss nvarchar(50) NULL
)
GO

-- Monthly detail rows: UC31-11, UC31-12, UC31-2, UC31-Print, UC31_MPrint
CREATE TABLE T_R_SUMMARY_NEW (
	C_NO varchar(8) NULL,
	PLACE_NO varchar(8) NULL,
	TOXIC_NO varchar(5) NULL,
	YEAR varchar(3) NULL,
	SEASON varchar(1) NULL,
	MONTH int NULL,
	SERIAL_NO int NULL,
	Status nvarchar(10) NULL,
	Kind varchar(1) NULL,
	consistenc nvarchar(50) NULL,
	HD_PER_NO nvarchar(50) NULL,
	HD_PER_NO_1 nvarchar(50) NULL,
	HD_PER1_NO nvarchar(50) NULL,
	HD_PER1_NO_1 nvarchar(50) NULL,
	HD_USE_NO nvarchar(50) NULL,
	MAKE_QTY float NULL,
	PER_NO_MAK nvarchar(100) NULL,
	MAKE_DESC nvarchar(20) NULL,
	USE_QTY float NULL,
	use_goal_c nvarchar(100) NULL,
	USE_DESC nvarchar(20) NULL,
	JUNK_QTY float NULL,
	per_no_junk nvarchar(100) NULL,
	JUNK_DESC nvarchar(20) NULL,
	IMPORT_QTY float NULL,
	PER_NO_IMP nvarchar(100) NULL,
	IMPORT_DESC nvarchar(20) NULL,
	EXPORT_QTY float NULL,
	PER_NO_EXP nvarchar(100) NULL,
	EXPORT_DESC nvarchar(20) NULL,
	SELL_QTY float NULL,
	PER_NO_SEL nvarchar(100) NULL,
	SELL_DESC nvarchar(20) NULL,
	SAVE_QTY float NULL,
	PER_NO_SAV nvarchar(100) NULL,
	STORE_DESC nvarchar(20) NULL,
	OTHER_QTY float NULL,
	PER_NO_OTH nvarchar(100) NULL,
	OTHER_DESC nvarchar(20) NULL,
	STORE_QTY float NULL,
	targetplace nvarchar(100) NULL,
	Notes nvarchar(200) NULL
)
GO

-- ============================================================================================
-- UC33 waste declarations (Junk)
-- ============================================================================================

-- Declarations: Q_Junk_State, Junk_Mod, Junk_001M, Print_Junk, Print_001Junk, ToxicUC33.Public.getDataID
CREATE TABLE Junk_State (
	ID varchar(18) NULL,
	C_No varchar(8) NULL,
	Place_No varchar(8) NULL,
	Per_No nvarchar(50) NULL,
	Place_Action varchar(10) NULL,
	Junk_Time varchar(7) NULL,
	Junk_City varchar(1) NULL,
	Junk_Toxic varchar(5) NULL,
	Junk_Name nvarchar(100) NULL,
	Junk_Amount float NULL,
	Junk_Unit nvarchar(10) NULL,
	Photo_Name nvarchar(100) NULL,
	Note ntext NULL,
	SignName nvarchar(50) NULL,
	Boss nvarchar(50) NULL,
	BossID varchar(10) NULL,
	Comp_Name nvarchar(100) NULL,
	Comp_Addr nvarchar(200) NULL,
	CompPlace_Addr nvarchar(200) NULL,
	Contact_Tel1 varchar(5) NULL,
	Contact_Tel2 varchar(10) NULL,
	Contact_Tel3 varchar(10) NULL,
	Contact_Tel4 varchar(10) NULL,
	EMail varchar(100) NULL,
	Toxic001_Flag varchar(1) NULL,
	Edit_State varchar(1) NULL,
	Edit_Name nvarchar(50) NULL,
	Edit_Date datetime NULL,
	Creat_Name nvarchar(50) NULL,
	Creat_Date datetime NULL
)
GO

-- History of Junk_State: Q_Junk_State (SELECT *, getdate(), @CNO: Junk_State's columns in order + Del_Date, Del_Name), Junk_Mod, Junk_001M
CREATE TABLE Junk_State_m (
	ID varchar(18) NULL,
	C_No varchar(8) NULL,
	Place_No varchar(8) NULL,
	Per_No nvarchar(50) NULL,
	Place_Action varchar(10) NULL,
	Junk_Time varchar(7) NULL,
	Junk_City varchar(1) NULL,
	Junk_Toxic varchar(5) NULL,
	Junk_Name nvarchar(100) NULL,
	Junk_Amount float NULL,
	Junk_Unit nvarchar(10) NULL,
	Photo_Name nvarchar(100) NULL,
	Note ntext NULL,
	SignName nvarchar(50) NULL,
	Boss nvarchar(50) NULL,
	BossID varchar(10) NULL,
	Comp_Name nvarchar(100) NULL,
	Comp_Addr nvarchar(200) NULL,
	CompPlace_Addr nvarchar(200) NULL,
	Contact_Tel1 varchar(5) NULL,
	Contact_Tel2 varchar(10) NULL,
	Contact_Tel3 varchar(10) NULL,
	Contact_Tel4 varchar(10) NULL,
	EMail varchar(100) NULL,
	Toxic001_Flag varchar(1) NULL,
	Edit_State varchar(1) NULL,
	Edit_Name nvarchar(50) NULL,
	Edit_Date datetime NULL,
	Creat_Name nvarchar(50) NULL,
	Creat_Date datetime NULL,
	Del_Date datetime NULL,
	Del_Name varchar(20) NULL
)
GO

-- Items of an ordinary declaration: Junk_Mod, Print_Junk, Q_Junk_State
CREATE TABLE Junk_State_Detail (
	ID varchar(18) NULL,
	AutoID int NULL,
	Junk_Name nvarchar(100) NULL,
	Toxic_No varchar(5) NULL,
	Toxic_No2 varchar(5) NULL,
	Toxic_No3 varchar(5) NULL,
	Toxic_Quantity float NULL,
	Toxic_Quantity2 float NULL,
	Toxic_Quantity3 float NULL,
	Toxic_Unit nvarchar(10) NULL,
	Toxic_Unit2 nvarchar(10) NULL,
	Toxic_Unit3 nvarchar(10) NULL,
	Junk_Amount float NULL,
	Junk_Unit nvarchar(10) NULL,
	Junk_Place nvarchar(100) NULL,
	Note nvarchar(200) NULL
)
GO

-- History of Junk_State_Detail (Q_Junk_State: SELECT a.*, b.Edit_Date, b.Edit_Name, getdate(), @CNO; Junk_Mod: named)
CREATE TABLE Junk_State_Detail_m (
	ID varchar(18) NULL,
	AutoID int NULL,
	Junk_Name nvarchar(100) NULL,
	Toxic_No varchar(5) NULL,
	Toxic_No2 varchar(5) NULL,
	Toxic_No3 varchar(5) NULL,
	Toxic_Quantity float NULL,
	Toxic_Quantity2 float NULL,
	Toxic_Quantity3 float NULL,
	Toxic_Unit nvarchar(10) NULL,
	Toxic_Unit2 nvarchar(10) NULL,
	Toxic_Unit3 nvarchar(10) NULL,
	Junk_Amount float NULL,
	Junk_Unit nvarchar(10) NULL,
	Junk_Place nvarchar(100) NULL,
	Note nvarchar(200) NULL,
	Edit_Date datetime NULL,
	Edit_Name nvarchar(50) NULL,
	Del_Date datetime NULL,
	Del_Name varchar(20) NULL
)
GO

-- Equipment of a "001" (PCB) declaration: Junk_001M, Print_001Junk, Q_Junk_State
CREATE TABLE Junk_State_001Detail (
	ID varchar(18) NULL,
	AutoID int NULL,
	NUM int NULL,
	Junk_Name nvarchar(100) NULL,
	MakeFac nvarchar(100) NULL,
	MakeNo nvarchar(50) NULL,
	Type nvarchar(50) NULL,
	MakeYM varchar(5) NULL,
	StopDate varchar(7) NULL,
	Junk_Place nvarchar(100) NULL,
	Note nvarchar(200) NULL
)
GO

-- History of Junk_State_001Detail (Q_Junk_State: SELECT a.*, b.Edit_Date, b.Edit_Name, getdate(), @CNO; Junk_001M: named)
CREATE TABLE Junk_State_001Detail_m (
	ID varchar(18) NULL,
	AutoID int NULL,
	NUM int NULL,
	Junk_Name nvarchar(100) NULL,
	MakeFac nvarchar(100) NULL,
	MakeNo nvarchar(50) NULL,
	Type nvarchar(50) NULL,
	MakeYM varchar(5) NULL,
	StopDate varchar(7) NULL,
	Junk_Place nvarchar(100) NULL,
	Note nvarchar(200) NULL,
	Edit_Date datetime NULL,
	Edit_Name nvarchar(50) NULL,
	Del_Date datetime NULL,
	Del_Name varchar(20) NULL
)
GO

-- ============================================================================================
-- UC35 transport manifests
-- ============================================================================================

-- Manifest headers: Delive/ShowPrintList, DeliveFList, DeliveQuery, Look*Data, ResponseInfo, eps_tra, procedures
CREATE TABLE List6App_1 (
	AutoNumber uniqueidentifier NULL,
	ListNo1 char(2) NULL,
	ListNo2 char(8) NULL,
	ListNo3 char(5) NULL,
	ListNo4 char(3) NULL,
	ListNo5 char(4) NULL,
	ListIENo1 varchar(9) NULL,
	ListIENo2 varchar(4) NULL,
	ListIENo3 varchar(1) NULL,
	EPSState nvarchar(10) NULL,
	MTime char(1) NULL,
	SelfDesNo nvarchar(50) NULL,
	AppType varchar(2) NULL,
	WayType varchar(50) NULL,
	PackType varchar(4) NULL,
	GSPType varchar(1) NULL,
	GSPer_No nvarchar(100) NULL,
	GoodsName nvarchar(50) NULL,
	ConUnit varchar(4) NULL,
	Toxic_No_1 varchar(5) NULL,
	ToxicCon_1 varchar(30) NULL,
	Toxic_No_2 varchar(5) NULL,
	ToxicCon_2 varchar(30) NULL,
	Toxic_No_3 varchar(5) NULL,
	ToxicCon_3 varchar(30) NULL,
	CCC_Code char(15) NULL,
	GOPType varchar(1) NULL,
	GOPer_No nvarchar(50) NULL,
	GOC_No varchar(8) NULL,
	GOCIP varchar(8) NULL,
	GOName nvarchar(50) NULL,
	GOAddr nvarchar(100) NULL,
	GOEc nvarchar(50) NULL,
	GOETel_Area nvarchar(3) NULL,
	GOETel_No nvarchar(8) NULL,
	GOETel_Exit nvarchar(8) NULL,
	GOEmail nvarchar(50) NULL,
	MoveType nvarchar(4) NULL,
	GMName nvarchar(50) NULL,
	GMAddr_City nvarchar(6) NULL,
	GMAddr_Town nvarchar(12) NULL,
	GMAddr_Road nvarchar(50) NULL,
	GMAddr_Village nvarchar(50) NULL,
	GMAddr_Neighbor varchar(5) NULL,
	GMAddr_Lane varchar(5) NULL,
	GMAddr_No varchar(5) NULL,
	GMAddr_Floor varchar(5) NULL,
	GMAddr_Room varchar(5) NULL,
	GMEc nvarchar(50) NULL,
	GMETel_Area varchar(3) NULL,
	GMETel_No varchar(8) NULL,
	GMETel_Exit varchar(8) NULL,
	GAPType varchar(1) NULL,
	GAPer_No nvarchar(50) NULL,
	GAC_No varchar(8) NULL,
	GAName nvarchar(50) NULL,
	GAAddr nvarchar(100) NULL,
	GACnP nvarchar(50) NULL,
	GACTel_Area varchar(3) NULL,
	GACTel_No varchar(8) NULL,
	GACTel_Exit varchar(8) NULL,
	GAEmail nvarchar(50) NULL,
	StartPtC_No varchar(8) NULL,
	StartPtName nvarchar(50) NULL,
	StartPtAddr nvarchar(150) NULL,
	StartPtAddr_City nvarchar(6) NULL,
	StartPtAddr_Town nvarchar(12) NULL,
	StartPtAddr_Road nvarchar(50) NULL,
	StartPtAddr_Village nvarchar(50) NULL,
	StartPtAddr_Neighbor varchar(5) NULL,
	StartPtAddr_Lane varchar(5) NULL,
	StartPtAddr_No varchar(5) NULL,
	StartPtAddr_Floor varchar(5) NULL,
	StartPtAddr_Room varchar(5) NULL,
	EndPtC_No varchar(8) NULL,
	EndPtName nvarchar(50) NULL,
	EndPtAddr nvarchar(150) NULL,
	EndPtAddr_City nvarchar(6) NULL,
	EndPtAddr_Town nvarchar(12) NULL,
	EndPtAddr_Road nvarchar(50) NULL,
	EndPtAddr_Village nvarchar(50) NULL,
	EndPtAddr_Neighbor varchar(5) NULL,
	EndPtAddr_Lane varchar(5) NULL,
	EndPtAddr_No varchar(5) NULL,
	EndPtAddr_Floor varchar(5) NULL,
	EndPtAddr_Room varchar(5) NULL,
	ApplyName nvarchar(50) NULL,
	KeyinName nvarchar(50) NULL,
	AppDate smalldatetime NULL,
	KeyinDate smalldatetime NULL,
	State char(1) NULL,
	DvePnBkWay nvarchar(10) NULL,
	HandleDate datetime NULL,
	Handler varchar(50) NULL,
	OldListNo varchar(500) NULL,
	Note nvarchar(500) NULL,
	TrPlan varchar(30) NULL,
	ExDoc varchar(30) NULL
)
GO

-- History of List6App_1 (named columns + LogDate): ShowPrintList.InsertApp1Data, DeliveFList.EPSStateUpdate
CREATE TABLE List6App_1_log (
	AutoNumber uniqueidentifier NULL,
	ListNo1 char(2) NULL,
	ListNo2 char(8) NULL,
	ListNo3 char(5) NULL,
	ListNo4 char(3) NULL,
	ListNo5 char(4) NULL,
	ListIENo1 varchar(9) NULL,
	ListIENo2 varchar(4) NULL,
	ListIENo3 varchar(1) NULL,
	EPSState nvarchar(10) NULL,
	MTime char(1) NULL,
	SelfDesNo nvarchar(50) NULL,
	AppType varchar(2) NULL,
	WayType varchar(50) NULL,
	PackType varchar(4) NULL,
	GSPType varchar(1) NULL,
	GSPer_No nvarchar(100) NULL,
	GoodsName nvarchar(50) NULL,
	ConUnit varchar(4) NULL,
	Toxic_No_1 varchar(5) NULL,
	ToxicCon_1 varchar(30) NULL,
	Toxic_No_2 varchar(5) NULL,
	ToxicCon_2 varchar(30) NULL,
	Toxic_No_3 varchar(5) NULL,
	ToxicCon_3 varchar(30) NULL,
	CCC_Code char(15) NULL,
	GOPType varchar(1) NULL,
	GOPer_No nvarchar(50) NULL,
	GOC_No varchar(8) NULL,
	GOCIP varchar(8) NULL,
	GOName nvarchar(50) NULL,
	GOAddr nvarchar(100) NULL,
	GOEc nvarchar(50) NULL,
	GOETel_Area nvarchar(3) NULL,
	GOETel_No nvarchar(8) NULL,
	GOETel_Exit nvarchar(8) NULL,
	GOEmail nvarchar(50) NULL,
	MoveType nvarchar(4) NULL,
	GMName nvarchar(50) NULL,
	GMAddr_City nvarchar(6) NULL,
	GMAddr_Town nvarchar(12) NULL,
	GMAddr_Road nvarchar(50) NULL,
	GMAddr_Village nvarchar(50) NULL,
	GMAddr_Neighbor varchar(5) NULL,
	GMAddr_Lane varchar(5) NULL,
	GMAddr_No varchar(5) NULL,
	GMAddr_Floor varchar(5) NULL,
	GMAddr_Room varchar(5) NULL,
	GMEc nvarchar(50) NULL,
	GMETel_Area varchar(3) NULL,
	GMETel_No varchar(8) NULL,
	GMETel_Exit varchar(8) NULL,
	GAPType varchar(1) NULL,
	GAPer_No nvarchar(50) NULL,
	GAC_No varchar(8) NULL,
	GAName nvarchar(50) NULL,
	GAAddr nvarchar(100) NULL,
	GACnP nvarchar(50) NULL,
	GACTel_Area varchar(3) NULL,
	GACTel_No varchar(8) NULL,
	GACTel_Exit varchar(8) NULL,
	GAEmail nvarchar(50) NULL,
	StartPtC_No varchar(8) NULL,
	StartPtName nvarchar(50) NULL,
	StartPtAddr nvarchar(150) NULL,
	StartPtAddr_City nvarchar(6) NULL,
	StartPtAddr_Town nvarchar(12) NULL,
	StartPtAddr_Road nvarchar(50) NULL,
	StartPtAddr_Village nvarchar(50) NULL,
	StartPtAddr_Neighbor varchar(5) NULL,
	StartPtAddr_Lane varchar(5) NULL,
	StartPtAddr_No varchar(5) NULL,
	StartPtAddr_Floor varchar(5) NULL,
	StartPtAddr_Room varchar(5) NULL,
	EndPtC_No varchar(8) NULL,
	EndPtName nvarchar(50) NULL,
	EndPtAddr nvarchar(150) NULL,
	EndPtAddr_City nvarchar(6) NULL,
	EndPtAddr_Town nvarchar(12) NULL,
	EndPtAddr_Road nvarchar(50) NULL,
	EndPtAddr_Village nvarchar(50) NULL,
	EndPtAddr_Neighbor varchar(5) NULL,
	EndPtAddr_Lane varchar(5) NULL,
	EndPtAddr_No varchar(5) NULL,
	EndPtAddr_Floor varchar(5) NULL,
	EndPtAddr_Room varchar(5) NULL,
	ApplyName nvarchar(50) NULL,
	KeyinName nvarchar(50) NULL,
	AppDate smalldatetime NULL,
	KeyinDate smalldatetime NULL,
	State char(1) NULL,
	DvePnBkWay nvarchar(10) NULL,
	HandleDate datetime NULL,
	Handler varchar(50) NULL,
	OldListNo varchar(500) NULL,
	Note nvarchar(500) NULL,
	TrPlan varchar(30) NULL,
	ExDoc varchar(30) NULL,
	LogDate datetime NULL
)
GO

-- Manifest lines (one per trip; ONumber = parent line's AutoNumber or list no.): ShowPrintList, ShowPrintFList, DeliveFList, DeliveQuery, Look*Data, ResponseInfo, eps_tra
CREATE TABLE List6App_2 (
	AutoNumber uniqueidentifier NULL,
	ListNo1 char(2) NULL,
	ListNo2 char(8) NULL,
	ListNo3 char(5) NULL,
	ListNo4 char(3) NULL,
	ListNo5 char(4) NULL,
	MoveDate datetime NULL,
	MoveWt decimal(18,3) NULL,
	WtUnit nvarchar(10) NULL,
	MoveCarNo nvarchar(50) NULL,
	MovePName nvarchar(50) NULL,
	ModItem nvarchar(500) NULL,
	CarKind varchar(1) NULL,
	ValidDate datetime NULL,
	ONumber varchar(36) NULL
)
GO

-- History of List6App_2 (named columns): ShowPrintList.InsertApp2Data
CREATE TABLE List6App_2_log (
	AutoNumber uniqueidentifier NULL,
	ListNo1 char(2) NULL,
	ListNo2 char(8) NULL,
	ListNo3 char(5) NULL,
	ListNo4 char(3) NULL,
	ListNo5 char(4) NULL,
	MoveDate datetime NULL,
	MoveWt decimal(18,3) NULL,
	WtUnit nvarchar(10) NULL,
	MoveCarNo nvarchar(50) NULL,
	LogDate datetime NULL,
	ModItem nvarchar(500) NULL
)
GO

-- Sub-copy (副聯) change applications: ShowPrintFList.ExecInsert, LookFData, DeliveQuery, usp_List6App_GetNew_ID
CREATE TABLE List6App_3 (
	AutoNumber uniqueidentifier NULL,
	ListNo1 char(2) NULL,
	ListNo2 char(8) NULL,
	ListNo3 char(5) NULL,
	ListNo4 char(3) NULL,
	ListNo5 char(4) NULL,
	ListIENo varchar(14) NULL,
	FListNo varchar(36) NULL,
	SelfDesNo nvarchar(50) NULL,
	State char(1) NULL,
	AppType nvarchar(100) NULL,
	ApplyName nvarchar(100) NULL,
	CName nvarchar(100) NULL,
	CEc nvarchar(100) NULL,
	CETel_Area varchar(6) NULL,
	CETel_No varchar(16) NULL,
	CETel_Exit varchar(16) NULL,
	CMTel_Area varchar(6) NULL,
	CMTel_No varchar(16) NULL,
	AppDate datetime NULL,
	HandleDate datetime NULL,
	KeyInDate datetime NULL,
	KeyInName nvarchar(20) NULL,
	Note nvarchar(500) NULL
)
GO

-- ============================================================================================
-- EPS certificate exchange and its logs
-- ============================================================================================

-- eps_tra.ClientAction_log, cs_Trade (ToxicUC35)
CREATE TABLE Login_WSActionLog (
	LoginDateTime datetime NULL,
	LoginIP varchar(50) NULL,
	ActionMessge nvarchar(500) NULL,
	Memo nvarchar(200) NULL,
	Type varchar(2) NULL
)
GO

-- EpsWebService/cs_Trade.ClientAction_log (ToxicService.asmx)
CREATE TABLE Login_ToxicActionLog (
	LoginDateTime datetime NULL,
	LoginIP varchar(50) NULL,
	ActionMessge nvarchar(500) NULL,
	Memo nvarchar(200) NULL,
	Type varchar(2) NULL
)
GO

-- eps_tra.TradeFail_log, cs_Trade (ToxicUC35)
CREATE TABLE Trade_FailLog (
	TradeNO varchar(50) NULL,
	PermitNO nvarchar(100) NULL,
	ActMod nvarchar(10) NULL
)
GO

-- Documents held by the EPS certificate service stand-in (stubs/EpsService/EPS0020.cs), one per document number
CREATE TABLE EPS_Document (
	DocNo varchar(50) NULL,
	DocXml ntext NULL,
	ChanDate datetime NULL
)
GO

-- Customs X801 message header: ToxicService.asmx (cs_Trade), eps_tra, cs_Trade (ToxicUC35)
CREATE TABLE Trade_X801T1 (
	transaction_id varchar(50) NULL,
	vanid varchar(50) NULL,
	copy_receiver_id varchar(50) NULL,
	message_function varchar(10) NULL,
	transport_type varchar(10) NULL,
	ie_indicator varchar(10) NULL,
	decl_no varchar(50) NULL,
	customs_message_id varchar(50) NULL,
	party_id varchar(50) NULL,
	party_name nvarchar(200) NULL,
	party_addr nvarchar(200) NULL,
	goods_declaration_date varchar(20) NULL,
	dateof_arrival_port varchar(20) NULL,
	dateof_loading varchar(20) NULL,
	buyer_country varchar(10) NULL,
	country varchar(10) NULL,
	loading_port varchar(20) NULL,
	locationof_goods nvarchar(100) NULL,
	conveyance_ref_no varchar(50) NULL,
	currency varchar(10) NULL,
	rateof_exchange varchar(20) NULL,
	marks nvarchar(200) NULL,
	document_type varchar(10) NULL,
	mawb varchar(50) NULL,
	hawb varchar(50) NULL,
	AddDateTime datetime NULL
)
GO

-- History of Trade_X801T1 (named columns + ChanDate)
CREATE TABLE Trade_X801T1_LOG (
	transaction_id varchar(50) NULL,
	vanid varchar(50) NULL,
	copy_receiver_id varchar(50) NULL,
	message_function varchar(10) NULL,
	transport_type varchar(10) NULL,
	ie_indicator varchar(10) NULL,
	decl_no varchar(50) NULL,
	customs_message_id varchar(50) NULL,
	party_id varchar(50) NULL,
	party_name nvarchar(200) NULL,
	party_addr nvarchar(200) NULL,
	goods_declaration_date varchar(20) NULL,
	dateof_arrival_port varchar(20) NULL,
	dateof_loading varchar(20) NULL,
	buyer_country varchar(10) NULL,
	country varchar(10) NULL,
	loading_port varchar(20) NULL,
	locationof_goods nvarchar(100) NULL,
	conveyance_ref_no varchar(50) NULL,
	currency varchar(10) NULL,
	rateof_exchange varchar(20) NULL,
	marks nvarchar(200) NULL,
	document_type varchar(10) NULL,
	mawb varchar(50) NULL,
	hawb varchar(50) NULL,
	AddDateTime datetime NULL,
	ChanDate datetime NULL
)
GO

-- Customs X801 containers: ToxicService.asmx (cs_Trade), eps_tra
CREATE TABLE Trade_X801T2 (
	transaction_id varchar(50) NULL,
	container_no varchar(50) NULL
)
GO

-- History of Trade_X801T2
CREATE TABLE Trade_X801T2_LOG (
	transaction_id varchar(50) NULL,
	container_no varchar(50) NULL,
	ChanDate datetime NULL
)
GO

-- Customs X801 goods items: ToxicService.asmx (cs_Trade), eps_tra
CREATE TABLE Trade_X801T3 (
	transaction_id varchar(50) NULL,
	decl_item_no varchar(10) NULL,
	ccccode varchar(20) NULL,
	goods_name nvarchar(200) NULL,
	brand nvarchar(100) NULL,
	model nvarchar(100) NULL,
	spec nvarchar(200) NULL,
	product_country varchar(10) NULL,
	net_weight varchar(20) NULL,
	dec1_quantity varchar(20) NULL,
	dec1_quantity_unit varchar(10) NULL,
	customs_value varchar(20) NULL,
	certificate_no varchar(50) NULL,
	certificate_item_no varchar(10) NULL,
	duty_regime_type varchar(10) NULL
)
GO

-- History of Trade_X801T3
CREATE TABLE Trade_X801T3_Log (
	transaction_id varchar(50) NULL,
	decl_item_no varchar(10) NULL,
	ccccode varchar(20) NULL,
	goods_name nvarchar(200) NULL,
	brand nvarchar(100) NULL,
	model nvarchar(100) NULL,
	spec nvarchar(200) NULL,
	product_country varchar(10) NULL,
	net_weight varchar(20) NULL,
	dec1_quantity varchar(20) NULL,
	dec1_quantity_unit varchar(10) NULL,
	customs_value varchar(20) NULL,
	certificate_no varchar(50) NULL,
	certificate_item_no varchar(10) NULL,
	duty_regime_type varchar(10) NULL,
	ChanDate datetime NULL
)
GO

-- Non-controlled toxic certificates: eps_tra.wsTradeData "S" (not reached by any page)
CREATE TABLE uncontrol_toxic (
	id varchar(20) NULL,
	cname nvarchar(100) NULL,
	chkdate datetime NULL,
	pasdate datetime NULL,
	newdate datetime NULL,
	ccc_no varchar(20) NULL,
	nu_cname nvarchar(100) NULL
)
GO

-- ============================================================================================
-- Questionnaire (Vote)
-- ============================================================================================

-- Questionnaires: Vote/WebForm1, invesshow, invesresult, admin/default
CREATE TABLE investitle (
	invesid int IDENTITY(1,1) PRIMARY KEY,
	title nvarchar(200) NULL,
	description ntext NULL,
	used varchar(1) NULL,
	memberonly varchar(1) NULL,
	showresult varchar(1) NULL
)
GO

-- Questions: invesshow, invesresult, admin/invesquestion
CREATE TABLE invesquestion (
	questionid int IDENTITY(1,1) PRIMARY KEY,
	invesid int NULL,
	question nvarchar(500) NULL,
	qtype varchar(1) NULL,
	qnum int NULL
)
GO

-- Answer options: invesshow, invesresult, admin/invesoption, admin/invesquestion
CREATE TABLE invesoption (
	optionid int IDENTITY(1,1) PRIMARY KEY,
	questionid int NULL,
	optiontext nvarchar(500) NULL
)
GO

-- Answers: invesshow, invesresult
CREATE TABLE invesdata (
	invesid int NULL,
	questionid int NULL,
	optionid int NULL,
	notes nvarchar(2000) NULL,
	username nvarchar(100) NULL,
	ip varchar(50) NULL
)
GO

-- ============================================================================================
-- Leftovers of other systems that code in src/ToxicWeb still names (no page reaches them)
-- ============================================================================================

-- Recycling-fee rates: Public.getItem
CREATE TABLE Rate_List (
	Item nvarchar(100) NULL,
	annual_apply varchar(10) NULL,
	PartItem varchar(200) NULL,
	ReportType01 varchar(1) NULL,
	ReportType02 varchar(1) NULL,
	ReportType03 varchar(1) NULL,
	ReportType04 varchar(1) NULL,
	ReportType05 varchar(1) NULL,
	ReportType06 varchar(1) NULL,
	ReportType14 varchar(1) NULL
)
GO

-- Company classes (tseadb..B_base_cla): Public.getItem
CREATE TABLE B_base_cla (
	com_ctr_no varchar(10) NULL,
	cla_type_no varchar(3) NULL,
	list_no1 varchar(1) NULL,
	list_no2 varchar(1) NULL,
	list_no3 varchar(1) NULL
)
GO

-- Report types: Public.getItem
CREATE TABLE ReportType (
	ReportType varchar(2) NULL,
	ReportName nvarchar(50) NULL,
	IndexID int NULL
)
GO

-- Report columns: Public.getTypeRow
CREATE TABLE ReportColumn (
	ReportType int NULL,
	StartPeriod varchar(4) NULL,
	EndPeriod varchar(4) NULL,
	IndexID int NULL,
	ColumnEn varchar(50) NULL,
	ColumnCh nvarchar(50) NULL
)
GO

-- Yearly companies (tseadb..v_YearCom): Public.chkYearCom
CREATE TABLE v_YearCom (
	Com_ctr_no varchar(10) NULL
)
GO

-- Recycling-fee declarations: Public.OutputDataSet
CREATE TABLE Business (
	AutoID int NULL,
	Com_ctr_no varchar(10) NULL,
	Period varchar(4) NULL,
	ReportType varchar(2) NULL,
	Supplier_no varchar(20) NULL,
	Import_no varchar(20) NULL,
	Container_product_no varchar(20) NULL,
	SellCom_no varchar(20) NULL,
	SellCom_name nvarchar(100) NULL,
	Material_no varchar(20) NULL,
	Rate decimal(18,4) NULL,
	Empty decimal(18,4) NULL,
	Empty_Plus decimal(18,4) NULL,
	Volume decimal(18,4) NULL,
	SellAmount decimal(18,4) NULL,
	SellWeight decimal(18,4) NULL,
	BusinessAmount decimal(18,4) NULL,
	BusinessWeight decimal(18,4) NULL,
	SelfProductAmount decimal(18,4) NULL,
	OtherBusinessAmount decimal(18,4) NULL,
	ImportAmount decimal(18,4) NULL,
	ImportWeight decimal(18,4) NULL,
	SellReduceAmount decimal(18,4) NULL,
	SellReduceWeight decimal(18,4) NULL,
	ExportAmount decimal(18,4) NULL,
	ExportWeight decimal(18,4) NULL,
	OtherProductAmount decimal(18,4) NULL,
	OtherExportAmount decimal(18,4) NULL,
	MustpayAmount decimal(18,4) NULL,
	MustpayWeight decimal(18,4) NULL,
	MustpayUSDollar decimal(18,4) NULL,
	ImportUSDollar decimal(18,4) NULL,
	ReduceUSDollar decimal(18,4) NULL,
	MustpayMoney decimal(18,4) NULL,
	Note nvarchar(500) NULL
)
GO

-- Recycling-fee deductions: Public.OutputDataSet
CREATE TABLE Business_B (
	AutoID int NULL,
	ThisID int NULL,
	Com_ctr_no varchar(10) NULL,
	Period varchar(4) NULL,
	ReportType varchar(2) NULL,
	ReportMain varchar(20) NULL,
	Sell_com_no varchar(20) NULL,
	Rmport_date varchar(10) NULL,
	Rmport_no varchar(20) NULL,
	Invoice_date varchar(10) NULL,
	Invoice_no varchar(20) NULL,
	Deduct_Amount decimal(18,4) NULL,
	Deduct_Weight decimal(18,4) NULL,
	ReduceUSDollar decimal(18,4) NULL,
	Note nvarchar(500) NULL
)
GO

-- Recycling-fee declarations, class 04: Public.OutputDataSet
CREATE TABLE Business04 (
	AutoID int NULL,
	Com_ctr_no varchar(10) NULL,
	Period varchar(4) NULL,
	A1_01 decimal(18,4) NULL,
	A1_02 decimal(18,4) NULL,
	A3_01 decimal(18,4) NULL,
	A3_02 decimal(18,4) NULL,
	B2_01 decimal(18,4) NULL,
	B2_02 decimal(18,4) NULL,
	B2_03 decimal(18,4) NULL,
	SelfProductAmount decimal(18,4) NULL,
	ImportAmount decimal(18,4) NULL,
	OtherExportAmount decimal(18,4) NULL,
	OtherProductAmount decimal(18,4) NULL,
	OtherBusinessAmount decimal(18,4) NULL,
	MustpayAmount decimal(18,4) NULL
)
GO

-- Recycling-fee declarations, class 04 details: Public.OutputDataSet
CREATE TABLE Business04_B (
	AutoID int NULL,
	Com_ctr_no varchar(10) NULL,
	Period varchar(4) NULL,
	Fac_no varchar(20) NULL,
	Fac_name nvarchar(100) NULL,
	Amount decimal(18,4) NULL,
	Class varchar(10) NULL
)
GO

-- Recycling-fee declarations, class 09: Public.OutputDataSet
CREATE TABLE Business09 (
	AutoID int NULL,
	Com_ctr_no varchar(10) NULL,
	Period varchar(4) NULL,
	ReportType varchar(2) NULL,
	OtherBusinessNo varchar(20) NULL,
	OtherBusinessName nvarchar(100) NULL,
	AnoOtherBusinessNo varchar(20) NULL,
	AnoOtherBusinessName nvarchar(100) NULL,
	Material_no varchar(20) NULL,
	Empty decimal(18,4) NULL,
	Empty_Plus decimal(18,4) NULL,
	Volume decimal(18,4) NULL,
	OtherProductAmount decimal(18,4) NULL,
	OtherProductWeight decimal(18,4) NULL,
	BuyWeight decimal(18,4) NULL,
	BuyAmount decimal(18,4) NULL,
	Note nvarchar(500) NULL
)
GO

-- Special-supply documents: cs_Trade (ToxicUC35) "G"
CREATE TABLE Online_Ggreement (
	TradeNo varchar(50) NULL,
	ID varchar(20) NULL,
	cno varchar(10) NULL,
	MDCMakeNation nvarchar(50) NULL,
	MDCExpNation nvarchar(50) NULL,
	MDCCName nvarchar(100) NULL,
	MDCspec1 nvarchar(100) NULL,
	MDCspec2 nvarchar(100) NULL,
	MDCQty varchar(20) NULL,
	MDCQtyUNit nvarchar(10) NULL
)
GO

-- Special-supply applications: cs_Trade (ToxicUC35) "G"
CREATE TABLE Online_Apply (
	ID varchar(20) NULL,
	CheckDateTime datetime NULL,
	ApplyDateTime datetime NULL,
	AdcDate datetime NULL,
	ModDateTime datetime NULL
)
GO

-- Factories: cs_Trade (ToxicUC35) "G", "A", "P"
CREATE TABLE B_Fact (
	contrcode varchar(10) NULL,
	tax_no varchar(10) NULL,
	name nvarchar(100) NULL,
	email varchar(100) NULL,
	FactMail varchar(100) NULL
)
GO

-- Licences: cs_Trade (ToxicUC35) "A", "P"
CREATE TABLE Permit_Lic1Doc (
	TradeNo varchar(50) NULL,
	Per_NO nvarchar(50) NULL,
	c_no varchar(10) NULL,
	valid_date datetime NULL,
	app_date datetime NULL,
	adc_date datetime NULL,
	mcountry nvarchar(50) NULL,
	CName nvarchar(100) NULL,
	spec1 varchar(10) NULL,
	Spec2 nvarchar(100) NULL
)
GO

-- Licence authorisations: cs_Trade (ToxicUC35) "A", "P"
CREATE TABLE Permit_Lic1Authorization (
	per_no nvarchar(50) NULL,
	CNO varchar(10) NULL,
	GoodsQty varchar(20) NULL,
	GoodsQtyUnit nvarchar(10) NULL,
	StartDate datetime NULL,
	FinishDate datetime NULL,
	AddDateTime datetime NULL,
	ModDateTime datetime NULL
)
GO

-- Specifications: cs_Trade (ToxicUC35) "A", "P"
CREATE TABLE B_Spec (
	ID varchar(10) NULL,
	Name nvarchar(100) NULL
)
GO

-- ============================================================================================
-- Stored procedures (not in the repository; written from their callers)
-- ============================================================================================

-- usp_List6App_GetNew_ID: next 4-digit serial (ListNo5) of a manifest number
-- ListNo1 (agency, @SGVOT) + ListNo2 (control no., @Fac_No) + ListNo3 (toxic no., @ToxicNo) + ListNo4 (ROC year, @Year).
-- 0001 when no number with that prefix exists, else the highest one + 1. The highest is taken over every table that
-- holds manifest numbers (List6App_1 headers, List6App_2 lines, List6App_3 sub-copy applications), since sub-copy
-- numbers (DeliveFList) live only in List6App_2/List6App_3. Nothing is reserved: calls before the INSERT give the
-- same number (DeliveFList/ShowPrintFList call it several times for one row). No result set: callers read the OUTPUT.
-- Callers: ShowPrintList.AutoListNo (positional, then Select @@New_ID [New_ID]), ShowPrintFList.AutoListNo, DeliveFList.AutoListNo
CREATE PROCEDURE usp_List6App_GetNew_ID
	@Fac_No char(8),
	@Year char(3),
	@SGVOT char(2),
	@ToxicNo char(5),
	@New_ID char(4) OUTPUT
AS
BEGIN
	DECLARE @Max1 varchar(4), @Max2 varchar(4), @Max3 varchar(4), @Max varchar(4), @Next int
	SELECT @Max1 = max(ListNo5) FROM List6App_1
		WHERE ListNo1 = @SGVOT AND ListNo2 = @Fac_No AND ListNo3 = @ToxicNo AND ListNo4 = @Year
	SELECT @Max2 = max(ListNo5) FROM List6App_2
		WHERE ListNo1 = @SGVOT AND ListNo2 = @Fac_No AND ListNo3 = @ToxicNo AND ListNo4 = @Year
	SELECT @Max3 = max(ListNo5) FROM List6App_3
		WHERE ListNo1 = @SGVOT AND ListNo2 = @Fac_No AND ListNo3 = @ToxicNo AND ListNo4 = @Year
	SET @Max = isnull(@Max1, '0000')
	IF isnull(@Max2, '0000') > @Max
		SET @Max = @Max2
	IF isnull(@Max3, '0000') > @Max
		SET @Max = @Max3
	SET @Next = cast(@Max as int) + 1
	SET @New_ID = right('0000' + cast(@Next as varchar(4)), 4)
END
GO

-- usp_List6App_GetNew_ID2: next 4-digit serial (ListIENo2) of a customs sign-review number (import/export manifest)
-- ListIENo1 = @EPJ2 ('EPJ2') + @GOVTNo (county code) + @ImportExport ('1' export / '2' import) + @ToxicNo (3 digits);
-- ListIENo3 is a check digit the caller computes. 0001 when none exists, else the highest + 1. No result set.
-- Caller: ShowPrintList.AutoListIENo (positional, then Select @@New_ID [New_ID])
CREATE PROCEDURE usp_List6App_GetNew_ID2
	@EPJ2 char(4),
	@GOVTNo char(1),
	@ImportExport char(1),
	@ToxicNo char(3),
	@New_ID char(4) OUTPUT
AS
BEGIN
	DECLARE @Prefix varchar(9), @Max varchar(4), @Next int
	SET @Prefix = @EPJ2 + @GOVTNo + @ImportExport + @ToxicNo
	SELECT @Max = max(ListIENo2) FROM List6App_1 WHERE ListIENo1 = @Prefix
	SET @Next = cast(isnull(@Max, '0000') as int) + 1
	SET @New_ID = right('0000' + cast(@Next as varchar(4)), 4)
END
GO

-- usp_QueryPermitV: permits / registrations / approvals and their holders for the counterpart picker
-- (UCSearFac, B = S, X, E, AO; grid dtgNo: PerType, Per_No, C_No, Comp_Name).
-- @PType '*' = every kind, else LIKE on the kind ('%備查%' = registrations); @Per_no LIKE on number, control no. or name;
-- @wheretype '1' = any holder, else only that control/place no.; @Toxic '000' = any chemical, else its 3-digit number.
-- @Cno (the caller's place no.) is accepted and not used.
CREATE PROCEDURE usp_QueryPermitV
	@Cno varchar(8),
	@PType nvarchar(20),
	@Per_no nvarchar(100),
	@wheretype varchar(8),
	@Toxic varchar(5)
AS
BEGIN
	SELECT DISTINCT Q.PerType, Q.Per_No, Q.C_No, Q.Comp_Name
	FROM (
		SELECT N'許可證' PerType, a.per_no Per_No, a.c_no C_No, isnull(c.comp_name, '') Comp_Name,
			isnull(a.place_no, '') Place_No, isnull(t.toxic_no, '') ToxicNo, isnull(t.content_no1, '') Content1
		FROM permit_doc a
			LEFT JOIN permit_toxic t ON a.per_no = t.per_no
			LEFT JOIN op_company c ON a.c_no = c.c_no
		WHERE isnull(a.del, '') = ''
		UNION
		SELECT N'登記備查' PerType, a.per_no1 Per_No, a.c_no C_No, isnull(c.comp_name, '') Comp_Name,
			isnull(a.place_no, '') Place_No, isnull(t.toxic_no, '') ToxicNo, isnull(t.content_no1, '') Content1
		FROM permit1_doc a
			LEFT JOIN permit1_toxic t ON isnull(a.per_no1, '') = isnull(t.per_no1, '') AND isnull(a.per_no2, '') = isnull(t.per_no2, '')
			LEFT JOIN op_company c ON a.c_no = c.c_no
		WHERE isnull(a.del, '') = '' AND isnull(a.per_no1, '') <> ''
		UNION
		SELECT N'登記備查' PerType, a.per_no2 Per_No, a.c_no C_No, isnull(c.comp_name, '') Comp_Name,
			isnull(a.place_no, '') Place_No, isnull(t.toxic_no, '') ToxicNo, isnull(t.content_no1, '') Content1
		FROM permit1_doc a
			LEFT JOIN permit1_toxic t ON isnull(a.per_no1, '') = isnull(t.per_no1, '') AND isnull(a.per_no2, '') = isnull(t.per_no2, '')
			LEFT JOIN op_company c ON a.c_no = c.c_no
		WHERE isnull(a.del, '') = '' AND isnull(a.per_no2, '') <> ''
		UNION
		SELECT N'核可文件' PerType, a.per_no Per_No, a.c_no C_No, isnull(c.comp_name, '') Comp_Name,
			isnull(a.place_no, '') Place_No, isnull(t.toxic_no, '') ToxicNo, isnull(t.content_no1, '') Content1
		FROM permit2_doc a
			LEFT JOIN permit2_toxic t ON a.per_no = t.per_no
			LEFT JOIN op_company c ON a.c_no = c.c_no
		WHERE isnull(a.del, '4') = '4'
	) Q
	WHERE (@PType = '*' OR Q.PerType LIKE @PType)
		AND (Q.Per_No LIKE @Per_no OR Q.C_No LIKE @Per_no OR Q.Comp_Name LIKE @Per_no)
		AND (@wheretype = '1' OR Q.C_No = @wheretype OR Q.Place_No = @wheretype)
		AND (@Toxic = '000' OR Q.ToxicNo = @Toxic OR left(Q.Content1, 3) = @Toxic)
	ORDER BY Q.C_No, Q.Per_No
END
GO

-- usp_QueryPermitV2: as usp_QueryPermitV, one row per permit and operating place (UCSearFac, B = O, A;
-- grid dtgNo2: PerType, Per_No, C_No, Comp_Name, Place_No, Place_Name, PerKind). PerKind is the operation a permit
-- allows, read from the permit number's 4th character as AgentSet does (輸 -> 輸入, 販 -> 販賣 ...); UCSearFac hides
-- the place button for 販賣/輸入 rows.
CREATE PROCEDURE usp_QueryPermitV2
	@Cno varchar(8),
	@PType nvarchar(20),
	@Per_no nvarchar(100),
	@wheretype varchar(8),
	@Toxic varchar(5)
AS
BEGIN
	SELECT DISTINCT Q.PerType, Q.Per_No, Q.C_No, Q.Comp_Name, Q.Place_No, Q.Place_Name, Q.PerKind
	FROM (
		SELECT N'許可證' PerType, a.per_no Per_No, a.c_no C_No, isnull(c.comp_name, '') Comp_Name,
			CASE WHEN isnull(a.place_no, '') <> '' THEN a.place_no ELSE a.c_no END Place_No,
			isnull(isnull(p.comp_name, c.comp_name), '') Place_Name,
			CASE right(left(a.per_no, 4), 1) WHEN N'輸' THEN N'輸入' WHEN N'販' THEN N'販賣' WHEN N'製' THEN N'製造'
				WHEN N'使' THEN N'使用' WHEN N'貯' THEN N'貯存' ELSE '' END PerKind,
			isnull(t.toxic_no, '') ToxicNo, isnull(t.content_no1, '') Content1
		FROM permit_doc a
			LEFT JOIN permit_toxic t ON a.per_no = t.per_no
			LEFT JOIN op_company c ON a.c_no = c.c_no
			LEFT JOIN op_place p ON (CASE WHEN isnull(a.place_no, '') <> '' THEN a.place_no ELSE a.c_no END) = p.place_no
		WHERE isnull(a.del, '') = ''
		UNION
		SELECT N'登記備查' PerType, a.per_no1 Per_No, a.c_no C_No, isnull(c.comp_name, '') Comp_Name,
			CASE WHEN isnull(a.place_no, '') <> '' THEN a.place_no ELSE a.c_no END Place_No,
			isnull(isnull(p.comp_name, c.comp_name), '') Place_Name, '' PerKind,
			isnull(t.toxic_no, '') ToxicNo, isnull(t.content_no1, '') Content1
		FROM permit1_doc a
			LEFT JOIN permit1_toxic t ON isnull(a.per_no1, '') = isnull(t.per_no1, '') AND isnull(a.per_no2, '') = isnull(t.per_no2, '')
			LEFT JOIN op_company c ON a.c_no = c.c_no
			LEFT JOIN op_place p ON (CASE WHEN isnull(a.place_no, '') <> '' THEN a.place_no ELSE a.c_no END) = p.place_no
		WHERE isnull(a.del, '') = '' AND isnull(a.per_no1, '') <> ''
		UNION
		SELECT N'登記備查' PerType, a.per_no2 Per_No, a.c_no C_No, isnull(c.comp_name, '') Comp_Name,
			CASE WHEN isnull(a.place_no, '') <> '' THEN a.place_no ELSE a.c_no END Place_No,
			isnull(isnull(p.comp_name, c.comp_name), '') Place_Name, '' PerKind,
			isnull(t.toxic_no, '') ToxicNo, isnull(t.content_no1, '') Content1
		FROM permit1_doc a
			LEFT JOIN permit1_toxic t ON isnull(a.per_no1, '') = isnull(t.per_no1, '') AND isnull(a.per_no2, '') = isnull(t.per_no2, '')
			LEFT JOIN op_company c ON a.c_no = c.c_no
			LEFT JOIN op_place p ON (CASE WHEN isnull(a.place_no, '') <> '' THEN a.place_no ELSE a.c_no END) = p.place_no
		WHERE isnull(a.del, '') = '' AND isnull(a.per_no2, '') <> ''
		UNION
		SELECT N'核可文件' PerType, a.per_no Per_No, a.c_no C_No, isnull(c.comp_name, '') Comp_Name,
			CASE WHEN isnull(a.place_no, '') <> '' THEN a.place_no ELSE a.c_no END Place_No,
			isnull(isnull(p.comp_name, c.comp_name), '') Place_Name, '' PerKind,
			isnull(t.toxic_no, '') ToxicNo, isnull(t.content_no1, '') Content1
		FROM permit2_doc a
			LEFT JOIN permit2_toxic t ON a.per_no = t.per_no
			LEFT JOIN op_company c ON a.c_no = c.c_no
			LEFT JOIN op_place p ON (CASE WHEN isnull(a.place_no, '') <> '' THEN a.place_no ELSE a.c_no END) = p.place_no
		WHERE isnull(a.del, '4') = '4'
	) Q
	WHERE (@PType = '*' OR Q.PerType LIKE @PType)
		AND (Q.Per_No LIKE @Per_no OR Q.C_No LIKE @Per_no OR Q.Comp_Name LIKE @Per_no OR Q.Place_Name LIKE @Per_no)
		AND (@wheretype = '1' OR Q.C_No = @wheretype OR Q.Place_No = @wheretype)
		AND (@Toxic = '000' OR Q.ToxicNo = @Toxic OR left(Q.Content1, 3) = @Toxic)
	ORDER BY Q.C_No, Q.Per_No, Q.Place_No
END
GO

-- usp_ByEPS_SqlToXml1: the HeaderSection row of the EPS certificate document of an import/export manifest
-- (same columns as eps_tra.wsTradeData "X"). Dates arrive as text (DateTime.ToString(), or test strings in xml.aspx);
-- text that is long enough to be a date is written yyyy-mm-dd, anything else as given.
-- Callers: DeliveFList.chkEPSState (all parameters by name), ToxicUC35/xml.aspx (no @MoveStartDate)
CREATE PROCEDURE usp_ByEPS_SqlToXml1
	@ListIENo1 varchar(9),
	@ListIENo2 varchar(4),
	@ListIENo3 varchar(1),
	@GSPer_No nvarchar(100) = '',
	@comp_ID varchar(10) = '',
	@MoveStartDate varchar(30) = '',
	@MoveDate varchar(30) = '',
	@AppDate varchar(30) = '',
	@HandleDate varchar(30) = '',
	@ListNo2 varchar(8) = '',
	@comp_name nvarchar(100) = ''
AS
BEGIN
	DECLARE @PermitNo varchar(14), @CompName nvarchar(100), @ListName nvarchar(100), @EMail nvarchar(100), @TradeType varchar(1)
	DECLARE @ValidDateStart varchar(30), @ValidDate varchar(30), @ApplyDate varchar(30), @PermitDate varchar(30)
	SET @PermitNo = isnull(@ListIENo1, '') + isnull(@ListIENo2, '') + isnull(@ListIENo3, '')
	SELECT TOP 1 @ListName = GOName, @EMail = GOEmail FROM List6App_1
		WHERE ListIENo1 = @ListIENo1 AND ListIENo2 = @ListIENo2 AND ListIENo3 = @ListIENo3
	SET @CompName = isnull(@comp_name, '')
	IF @CompName = ''
		SET @CompName = isnull(@ListName, '')
	IF @CompName = ''
		SELECT TOP 1 @CompName = isnull(comp_name, '') FROM op_company WHERE c_no = @ListNo2
	IF right(left(isnull(@ListIENo1, ''), 6), 1) = '1'
		SET @TradeType = 'E'
	ELSE
		SET @TradeType = 'I'
	IF len(isnull(@MoveStartDate, '')) >= 8
		SET @ValidDateStart = convert(char(10), convert(datetime, @MoveStartDate), 120)
	ELSE
		SET @ValidDateStart = isnull(@MoveStartDate, '')
	IF len(isnull(@MoveDate, '')) >= 8
		SET @ValidDate = convert(char(10), convert(datetime, @MoveDate), 120)
	ELSE
		SET @ValidDate = isnull(@MoveDate, '')
	IF len(isnull(@AppDate, '')) >= 8
		SET @ApplyDate = convert(char(10), convert(datetime, @AppDate), 120)
	ELSE
		SET @ApplyDate = isnull(@AppDate, '')
	IF len(isnull(@HandleDate, '')) >= 8
		SET @PermitDate = convert(char(10), convert(datetime, @HandleDate), 120)
	ELSE
		SET @PermitDate = isnull(@HandleDate, '')
	SELECT @PermitNo PermitNo, isnull(@GSPer_No, '') PermitName, isnull(@comp_ID, '') CompanyID, @CompName CompanyName,
		isnull(@EMail, '') EMail, @TradeType TradeType, @ValidDateStart ValidDateStart, @ValidDate ValidDate,
		@ApplyDate ApplyDate, @PermitDate PermitDate, '' LoadingDate, '' BuyerNation, '' DecNation, '' StartPort,
		'' PermitQty, '' WasteDocType, convert(varchar(19), getdate(), 120) ChanDate
END
GO

-- usp_ByEPS_SqlToXml2: the DetailSection row of the EPS certificate document (same columns as eps_tra.wsTradeData "X").
-- @MoveWt is the moved quantity (DeliveFList sends it in kg with @WtUnit=''); 公噸/公克 are turned into kg.
-- Caller: DeliveFList.chkEPSState (parameters by name)
CREATE PROCEDURE usp_ByEPS_SqlToXml2
	@CCC_Code varchar(20) = '',
	@GoodsName nvarchar(100) = '',
	@WtUnit nvarchar(10) = '',
	@MoveWt varchar(30) = ''
AS
BEGIN
	DECLARE @Code varchar(20), @Weight varchar(30)
	SET @Code = replace(replace(isnull(@CCC_Code, ''), '.', ''), '-', '')
	SET @Weight = isnull(@MoveWt, '')
	IF @Weight <> '' AND @WtUnit = N'公噸'
		SET @Weight = cast(cast(@Weight as decimal(18,3)) * 1000 as varchar(30))
	IF @Weight <> '' AND @WtUnit = N'公克'
		SET @Weight = cast(cast(@Weight as decimal(18,3)) / 1000 as varchar(30))
	SELECT '1' PermitItem, @Code CCCCode, '' MakeNation, isnull(@GoodsName, '') GoodsName, '' GoodsType, '' GoodsSpec,
		@Weight GoodsWeight, '' GoodsQty, '' GoodsQtyUnit
END
GO

-- Reference rows: counties and postal districts (UC1-2, UC1-3 address lists)
INSERT INTO CityCode (CityCode, CityName) VALUES ('A',N'臺北市'),('B',N'臺中市'),('C',N'基隆市'),('D',N'臺南市'),('E',N'高雄市'),('F',N'新北市'),('G',N'宜蘭縣'),('H',N'桃園市'),('I',N'嘉義市'),('J',N'新竹縣'),('K',N'苗栗縣'),('M',N'南投縣'),('N',N'彰化縣'),('O',N'新竹市'),('P',N'雲林縣'),('Q',N'嘉義縣'),('T',N'屏東縣'),('U',N'花蓮縣'),('V',N'臺東縣'),('W',N'金門縣'),('X',N'澎湖縣'),('Z',N'連江縣')
GO
INSERT INTO PostCode (PostCode, PostName, CityCode) VALUES ('100',N'中正區','A'),('103',N'大同區','A'),('104',N'中山區','A'),('105',N'松山區','A'),('106',N'大安區','A'),('108',N'萬華區','A'),('110',N'信義區','A'),('111',N'士林區','A'),('112',N'北投區','A'),('114',N'內湖區','A'),('115',N'南港區','A'),('116',N'文山區','A')
GO
INSERT INTO PostCode (PostCode, PostName, CityCode) VALUES ('400',N'中區','B'),('401',N'東區','B'),('402',N'南區','B'),('403',N'西區','B'),('404',N'北區','B'),('406',N'北屯區','B'),('407',N'西屯區','B'),('408',N'南屯區','B'),('411',N'太平區','B'),('412',N'大里區','B'),('413',N'霧峰區','B'),('414',N'烏日區','B'),('420',N'豐原區','B'),('421',N'后里區','B'),('422',N'石岡區','B'),('423',N'東勢區','B'),('424',N'和平區','B'),('426',N'新社區','B'),('427',N'潭子區','B'),('428',N'大雅區','B'),('429',N'神岡區','B'),('432',N'大肚區','B'),('433',N'沙鹿區','B'),('434',N'龍井區','B'),('435',N'梧棲區','B'),('436',N'清水區','B'),('437',N'大甲區','B'),('438',N'外埔區','B'),('439',N'大安區','B')
GO
INSERT INTO PostCode (PostCode, PostName, CityCode) VALUES ('200',N'仁愛區','C'),('201',N'信義區','C'),('202',N'中正區','C'),('203',N'中山區','C'),('204',N'安樂區','C'),('205',N'暖暖區','C'),('206',N'七堵區','C')
GO
INSERT INTO PostCode (PostCode, PostName, CityCode) VALUES ('700',N'中西區','D'),('701',N'東區','D'),('702',N'南區','D'),('704',N'北區','D'),('708',N'安平區','D'),('709',N'安南區','D'),('710',N'永康區','D'),('711',N'歸仁區','D'),('712',N'新化區','D'),('713',N'左鎮區','D'),('714',N'玉井區','D'),('715',N'楠西區','D'),('716',N'南化區','D'),('717',N'仁德區','D'),('718',N'關廟區','D'),('719',N'龍崎區','D'),('720',N'官田區','D'),('721',N'麻豆區','D'),('722',N'佳里區','D'),('723',N'西港區','D'),('724',N'七股區','D'),('725',N'將軍區','D'),('726',N'學甲區','D'),('727',N'北門區','D'),('730',N'新營區','D'),('731',N'後壁區','D'),('732',N'白河區','D'),('733',N'東山區','D'),('734',N'六甲區','D'),('735',N'下營區','D'),('736',N'柳營區','D'),('737',N'鹽水區','D'),('741',N'善化區','D'),('742',N'大內區','D'),('743',N'山上區','D'),('744',N'新市區','D'),('745',N'安定區','D')
GO
INSERT INTO PostCode (PostCode, PostName, CityCode) VALUES ('800',N'新興區','E'),('801',N'前金區','E'),('802',N'苓雅區','E'),('803',N'鹽埕區','E'),('804',N'鼓山區','E'),('805',N'旗津區','E'),('806',N'前鎮區','E'),('807',N'三民區','E'),('811',N'楠梓區','E'),('812',N'小港區','E'),('813',N'左營區','E'),('814',N'仁武區','E'),('815',N'大社區','E'),('820',N'岡山區','E'),('821',N'路竹區','E'),('822',N'阿蓮區','E'),('823',N'田寮區','E'),('824',N'燕巢區','E'),('825',N'橋頭區','E'),('826',N'梓官區','E'),('827',N'彌陀區','E'),('828',N'永安區','E'),('829',N'湖內區','E'),('830',N'鳳山區','E'),('831',N'大寮區','E'),('832',N'林園區','E'),('833',N'鳥松區','E'),('840',N'大樹區','E'),('842',N'旗山區','E'),('843',N'美濃區','E'),('844',N'六龜區','E'),('845',N'內門區','E'),('846',N'杉林區','E'),('847',N'甲仙區','E'),('848',N'桃源區','E'),('849',N'那瑪夏區','E'),('851',N'茂林區','E'),('852',N'茄萣區','E')
GO
INSERT INTO PostCode (PostCode, PostName, CityCode) VALUES ('207',N'萬里區','F'),('208',N'金山區','F'),('220',N'板橋區','F'),('221',N'汐止區','F'),('222',N'深坑區','F'),('223',N'石碇區','F'),('224',N'瑞芳區','F'),('226',N'平溪區','F'),('227',N'雙溪區','F'),('228',N'貢寮區','F'),('231',N'新店區','F'),('232',N'坪林區','F'),('233',N'烏來區','F'),('234',N'永和區','F'),('235',N'中和區','F'),('236',N'土城區','F'),('237',N'三峽區','F'),('238',N'樹林區','F'),('239',N'鶯歌區','F'),('241',N'三重區','F'),('242',N'新莊區','F'),('243',N'泰山區','F'),('244',N'林口區','F'),('247',N'蘆洲區','F'),('248',N'五股區','F'),('249',N'八里區','F'),('251',N'淡水區','F'),('252',N'三芝區','F'),('253',N'石門區','F')
GO
INSERT INTO PostCode (PostCode, PostName, CityCode) VALUES ('260',N'宜蘭市','G'),('261',N'頭城鎮','G'),('262',N'礁溪鄉','G'),('263',N'壯圍鄉','G'),('264',N'員山鄉','G'),('265',N'羅東鎮','G'),('266',N'三星鄉','G'),('267',N'大同鄉','G'),('268',N'五結鄉','G'),('269',N'冬山鄉','G'),('270',N'蘇澳鎮','G'),('272',N'南澳鄉','G')
GO
INSERT INTO PostCode (PostCode, PostName, CityCode) VALUES ('320',N'中壢區','H'),('324',N'平鎮區','H'),('325',N'龍潭區','H'),('326',N'楊梅區','H'),('327',N'新屋區','H'),('328',N'觀音區','H'),('330',N'桃園區','H'),('333',N'龜山區','H'),('334',N'八德區','H'),('335',N'大溪區','H'),('336',N'復興區','H'),('337',N'大園區','H'),('338',N'蘆竹區','H')
GO
INSERT INTO PostCode (PostCode, PostName, CityCode) VALUES ('600',N'東區','I'),('600',N'西區','I')
GO
INSERT INTO PostCode (PostCode, PostName, CityCode) VALUES ('302',N'竹北市','J'),('303',N'湖口鄉','J'),('304',N'新豐鄉','J'),('305',N'新埔鎮','J'),('306',N'關西鎮','J'),('307',N'芎林鄉','J'),('308',N'寶山鄉','J'),('310',N'竹東鎮','J'),('311',N'五峰鄉','J'),('312',N'橫山鄉','J'),('313',N'尖石鄉','J'),('314',N'北埔鄉','J'),('315',N'峨眉鄉','J')
GO
INSERT INTO PostCode (PostCode, PostName, CityCode) VALUES ('350',N'竹南鎮','K'),('351',N'頭份市','K'),('352',N'三灣鄉','K'),('353',N'南庄鄉','K'),('354',N'獅潭鄉','K'),('356',N'後龍鎮','K'),('357',N'通霄鎮','K'),('358',N'苑裡鎮','K'),('360',N'苗栗市','K'),('361',N'造橋鄉','K'),('362',N'頭屋鄉','K'),('363',N'公館鄉','K'),('364',N'大湖鄉','K'),('365',N'泰安鄉','K'),('366',N'銅鑼鄉','K'),('367',N'三義鄉','K'),('368',N'西湖鄉','K'),('369',N'卓蘭鎮','K')
GO
INSERT INTO PostCode (PostCode, PostName, CityCode) VALUES ('540',N'南投市','M'),('541',N'中寮鄉','M'),('542',N'草屯鎮','M'),('544',N'國姓鄉','M'),('545',N'埔里鎮','M'),('546',N'仁愛鄉','M'),('551',N'名間鄉','M'),('552',N'集集鎮','M'),('553',N'水里鄉','M'),('555',N'魚池鄉','M'),('556',N'信義鄉','M'),('557',N'竹山鎮','M'),('558',N'鹿谷鄉','M')
GO
INSERT INTO PostCode (PostCode, PostName, CityCode) VALUES ('500',N'彰化市','N'),('502',N'芬園鄉','N'),('503',N'花壇鄉','N'),('504',N'秀水鄉','N'),('505',N'鹿港鎮','N'),('506',N'福興鄉','N'),('507',N'線西鄉','N'),('508',N'和美鎮','N'),('509',N'伸港鄉','N'),('510',N'員林市','N'),('511',N'社頭鄉','N'),('512',N'永靖鄉','N'),('513',N'埔心鄉','N'),('514',N'溪湖鎮','N'),('515',N'大村鄉','N'),('516',N'埔鹽鄉','N'),('520',N'田中鎮','N'),('521',N'北斗鎮','N'),('522',N'田尾鄉','N'),('523',N'埤頭鄉','N'),('524',N'溪州鄉','N'),('525',N'竹塘鄉','N'),('526',N'二林鎮','N'),('527',N'大城鄉','N'),('528',N'芳苑鄉','N'),('530',N'二水鄉','N')
GO
INSERT INTO PostCode (PostCode, PostName, CityCode) VALUES ('300',N'東區','O'),('300',N'北區','O'),('300',N'香山區','O')
GO
INSERT INTO PostCode (PostCode, PostName, CityCode) VALUES ('630',N'斗南鎮','P'),('631',N'大埤鄉','P'),('632',N'虎尾鎮','P'),('633',N'土庫鎮','P'),('634',N'褒忠鄉','P'),('635',N'東勢鄉','P'),('636',N'臺西鄉','P'),('637',N'崙背鄉','P'),('638',N'麥寮鄉','P'),('640',N'斗六市','P'),('643',N'林內鄉','P'),('646',N'古坑鄉','P'),('647',N'莿桐鄉','P'),('648',N'西螺鎮','P'),('649',N'二崙鄉','P'),('651',N'北港鎮','P'),('652',N'水林鄉','P'),('653',N'口湖鄉','P'),('654',N'四湖鄉','P'),('655',N'元長鄉','P')
GO
INSERT INTO PostCode (PostCode, PostName, CityCode) VALUES ('602',N'番路鄉','Q'),('603',N'梅山鄉','Q'),('604',N'竹崎鄉','Q'),('605',N'阿里山鄉','Q'),('606',N'中埔鄉','Q'),('607',N'大埔鄉','Q'),('608',N'水上鄉','Q'),('611',N'鹿草鄉','Q'),('612',N'太保市','Q'),('613',N'朴子市','Q'),('614',N'東石鄉','Q'),('615',N'六腳鄉','Q'),('616',N'新港鄉','Q'),('621',N'民雄鄉','Q'),('622',N'大林鎮','Q'),('623',N'溪口鄉','Q'),('624',N'義竹鄉','Q'),('625',N'布袋鎮','Q')
GO
INSERT INTO PostCode (PostCode, PostName, CityCode) VALUES ('900',N'屏東市','T'),('901',N'三地門鄉','T'),('902',N'霧臺鄉','T'),('903',N'瑪家鄉','T'),('904',N'九如鄉','T'),('905',N'里港鄉','T'),('906',N'高樹鄉','T'),('907',N'鹽埔鄉','T'),('908',N'長治鄉','T'),('909',N'麟洛鄉','T'),('911',N'竹田鄉','T'),('912',N'內埔鄉','T'),('913',N'萬丹鄉','T'),('920',N'潮州鎮','T'),('921',N'泰武鄉','T'),('922',N'來義鄉','T'),('923',N'萬巒鄉','T'),('924',N'崁頂鄉','T'),('925',N'新埤鄉','T'),('926',N'南州鄉','T'),('927',N'林邊鄉','T'),('928',N'東港鎮','T'),('929',N'琉球鄉','T'),('931',N'佳冬鄉','T'),('932',N'新園鄉','T'),('940',N'枋寮鄉','T'),('941',N'枋山鄉','T'),('942',N'春日鄉','T'),('943',N'獅子鄉','T'),('944',N'車城鄉','T'),('945',N'牡丹鄉','T'),('946',N'恆春鎮','T'),('947',N'滿州鄉','T')
GO
INSERT INTO PostCode (PostCode, PostName, CityCode) VALUES ('970',N'花蓮市','U'),('971',N'新城鄉','U'),('972',N'秀林鄉','U'),('973',N'吉安鄉','U'),('974',N'壽豐鄉','U'),('975',N'鳳林鎮','U'),('976',N'光復鄉','U'),('977',N'豐濱鄉','U'),('978',N'瑞穗鄉','U'),('979',N'萬榮鄉','U'),('981',N'玉里鎮','U'),('982',N'卓溪鄉','U'),('983',N'富里鄉','U')
GO
INSERT INTO PostCode (PostCode, PostName, CityCode) VALUES ('950',N'臺東市','V'),('951',N'綠島鄉','V'),('952',N'蘭嶼鄉','V'),('953',N'延平鄉','V'),('954',N'卑南鄉','V'),('955',N'鹿野鄉','V'),('956',N'關山鎮','V'),('957',N'海端鄉','V'),('958',N'池上鄉','V'),('959',N'東河鄉','V'),('961',N'成功鎮','V'),('962',N'長濱鄉','V'),('963',N'太麻里鄉','V'),('964',N'金峰鄉','V'),('965',N'大武鄉','V'),('966',N'達仁鄉','V')
GO
INSERT INTO PostCode (PostCode, PostName, CityCode) VALUES ('890',N'金沙鎮','W'),('891',N'金湖鎮','W'),('892',N'金寧鄉','W'),('893',N'金城鎮','W'),('894',N'烈嶼鄉','W'),('896',N'烏坵鄉','W')
GO
INSERT INTO PostCode (PostCode, PostName, CityCode) VALUES ('880',N'馬公市','X'),('881',N'西嶼鄉','X'),('882',N'望安鄉','X'),('883',N'七美鄉','X'),('884',N'白沙鄉','X'),('885',N'湖西鄉','X')
GO
INSERT INTO PostCode (PostCode, PostName, CityCode) VALUES ('209',N'南竿鄉','Z'),('210',N'北竿鄉','Z'),('211',N'莒光鄉','Z'),('212',N'東引鄉','Z')
GO
