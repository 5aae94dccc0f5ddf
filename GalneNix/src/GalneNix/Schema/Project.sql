-- Tables of a project file (*.ezcp, *.etcp) and of the supplementary file (BFCurrentProjectFilePath),
-- as the code reads and writes them. ImportCommon.CopyDB runs this on a new SQLite file.
-- Row_ID is an autonumber where the code orders or sorts by it.

-- The section. ConvertContext.addDataToDB/updateDataToDB/UpdateDomain/UpdateQDType (BeiZhu)/
-- UpdateDQInfo (B1)/Updateversion (B2)/importEcoFJ; MainForm.setBiaoDuanGrid reads it.
CREATE TABLE PingBiao_BiaoDuan (
    BiaoDuanGuid TEXT,
    RowGuid TEXT,
    BiaoDuanNo TEXT,
    BiaoDuanName TEXT,
    JianSheDanWei TEXT,
    ZBR_UnitName TEXT,
    Domain TEXT,
    BeiZhu TEXT,
    B1 TEXT,
    B2 TEXT
);

-- Bidder and compiler details of the section: ConvertContext.UpdateQD (b1), GetTouBiaoInfo;
-- MainForm.setBiaoDuanGrid/setInfo fields written by addXMInfoToDB.
CREATE TABLE PingBiao_KaiBiaoTouBiao (
    BiaoDuanGuid TEXT,
    b1 TEXT,
    DanWeiName TEXT,
    FaRenDb TEXT,
    ZaoJiaRXM TEXT,
    ZaoJiaRBH TEXT,
    ZhengShuYX TEXT,
    ComeTime TEXT,
    ZiShengPmName TEXT,
    LeaveTime TEXT,
    TouBiaoTotal REAL,
    GongQi REAL,
    BzjMoney REAL,
    BaoZhengJin REAL,
    Zlcn TEXT,
    XiangMuJL TEXT,
    XMJL TEXT,
    Dblx INTEGER
);

-- Single works (Parent_No empty) and unit works (Parent_No = the single work's number): the tree,
-- AddGCToDB, AddDw, DeleteDw, ClearDWGC, IsEpointexcel (QuFeiLB), xmlcontent (MacAdress),
-- importEcoFJ; btnView_Click reads YearFlag (a workbook as base64) where GCType='2'.
CREATE TABLE PingBiao_ZB_DanWeiGC (
    Row_ID INTEGER PRIMARY KEY AUTOINCREMENT,
    RowGuid TEXT,
    BiaoDuanGuid TEXT,
    DanWeiGuid TEXT,
    DanWeiName TEXT,
    RecordType TEXT,
    GCType TEXT,
    bh TEXT,
    DanWeiGCNo TEXT,
    DanWeiGCName TEXT,
    Parent_No TEXT,
    SpecialtyName TEXT,
    Gcmc TEXT,
    QuFeiLB TEXT,
    MacAdress TEXT,
    YearFlag TEXT
);

-- Project structure names and numbers (DanWeiName = level "1", "2", "3"): UI/BuildProject.
CREATE TABLE PingBiao_PSCanS (
    BiaoDuanGuid TEXT,
    DanWeiGCNo TEXT,
    DanWeiGCName TEXT,
    DanWeiName TEXT
);

-- ConvertContext.GetPingBiao_PSCLCheck (host call).
CREATE TABLE PingBiao_PSCLCheck (
    BiaoDuanGuid TEXT,
    DanWeiGCNo TEXT,
    DanWeiGCName TEXT
);

-- ConvertContext.GetDwTouBiaoInfo (host call).
CREATE TABLE PingBiao_TouBiao_DetailBaoJia (
    BiaoDuanGuid TEXT,
    DanWeiGCNo TEXT,
    DanWeiGCName TEXT
);

-- Tables of a unit with no sheet in a batch import (BookMarkName, one per line):
-- Pldrbtn_Click, clearZBInfoMx, refreshZBInfoMx, Infoshow.
CREATE TABLE PingBiao_ZBInfoMx (
    BiaoDuanGuid TEXT,
    Attribute1 TEXT,
    Attribute2 TEXT,
    BookMarkName TEXT,
    MarkValue TEXT
);

-- clearZBInfoMx, EditBggscw (OperateType = unit name, FromIP = unit number, UserGuid = table,
-- SubSystemCode = error kind), UpdateZJ/SelectZJ (BelongXiaQuCode).
CREATE TABLE Sys_OperationLog (
    OperateType TEXT,
    FromIP TEXT,
    UserGuid TEXT,
    SubSystemCode TEXT,
    BelongXiaQuCode TEXT
);

-- Stored workbooks and the tender bill: SaveBinFile, DelBinFile, Form_ChooseFileTB (招标清单),
-- GenBtn_Click and btnView_Click. ContentType stays NULL for imported workbooks.
CREATE TABLE Frame_AttachStorage (
    AttachGuid TEXT,
    AttachFileName TEXT,
    Content BLOB,
    CliengTag TEXT,
    ContentType TEXT
);

-- PDF tables (TableInfo SaveDateTable of tables with no header cells, and the 单项工程汇总表 tab):
-- ImportPDF, GetPDFData, SelectSheet; SaveBinFile also keeps a copy of each workbook here.
CREATE TABLE QingDan_ZTB_Pdffile (
    TableGuid TEXT,
    BiaoDuanGuid TEXT,
    DanWeiGuid TEXT,
    DanWeiGCNo TEXT,
    DanWeiGCName TEXT,
    BinFile BLOB,
    PdfPath TEXT
);

-- Bill items, tender. TableInfo tables zbqd-01/zbqd-03 (ImportTable, GetProjectData, ClearData).
CREATE TABLE PingBiao_ZB_QingDanItem (
    Row_ID INTEGER PRIMARY KEY AUTOINCREMENT,
    BiaoDuanGuid TEXT,
    DanWeiGuid TEXT,
    DanWeiGCNo TEXT,
    DanWeiGCName TEXT,
    OperateUserName TEXT,
    OrderNum TEXT,
    QingDanNO TEXT,
    QingDanName TEXT,
    Xmtz TEXT,
    Unit TEXT,
    Quantity REAL,
    Lb TEXT
);

-- Bill items, bid. TableInfo tables tbqd-01/tbqd-03; the price columns after Lb are set by the
-- ImportTable updates (QingDanItemDEZJ/RCJHL) and read by QBMainForm (ZongHeUnitPrice).
CREATE TABLE PingBiao_TB_QingDanItem (
    Row_ID INTEGER PRIMARY KEY AUTOINCREMENT,
    BiaoDuanGuid TEXT,
    DanWeiGuid TEXT,
    DanWeiGCNo TEXT,
    DanWeiGCName TEXT,
    OperateUserName TEXT,
    OrderNum TEXT,
    QingDanNO TEXT,
    QingDanName TEXT,
    Xmtz TEXT,
    Unit TEXT,
    Quantity REAL,
    ZongHeUnitPrice REAL,
    ZongHeTotalPrice REAL,
    Lb TEXT,
    Xmbm TEXT,
    Jsgz TEXT,
    YearFlag INTEGER,
    LaborUnitPrice REAL,
    MaterialUnitPrice REAL,
    MachineUnitPrice REAL,
    Fcjj REAL,
    Sbjj REAL,
    EquipmentRate REAL,
    RestRate REAL,
    LawfeeRate REAL
);

-- Measure items, tender. TableInfo tables zbcs-01/zbcs-03.
CREATE TABLE PingBiao_ZB_MeasureItem_Main (
    Row_ID INTEGER PRIMARY KEY AUTOINCREMENT,
    BiaoDuanGuid TEXT,
    DanWeiGuid TEXT,
    DanWeiGCNo TEXT,
    DanWeiGCName TEXT,
    OperateUserName TEXT,
    OrderNum TEXT,
    MeasureItemID TEXT,
    MeasureItemName TEXT,
    Jsjc TEXT,
    Fl REAL,
    JE REAL,
    Lb TEXT
);

-- Measure items, bid. TableInfo tables tbcs-01/tbcs-03; GetData(sql, no, name, where, lb) adds
-- Mc_OK and BelongXiaQuCode.
CREATE TABLE PingBiao_TB_Csxm1Mx (
    Row_ID INTEGER PRIMARY KEY AUTOINCREMENT,
    BiaoDuanGuid TEXT,
    DanWeiGuid TEXT,
    DanWeiGCNo TEXT,
    DanWeiGCName TEXT,
    OperateUserName TEXT,
    OrderNum TEXT,
    MeasureItemID TEXT,
    MeasureItemName TEXT,
    Jsjc TEXT,
    Fl REAL,
    JE REAL,
    Lb TEXT,
    Mc_OK TEXT,
    BelongXiaQuCode TEXT
);

-- Bid summary (工程量清单计价汇总表). TableInfo table tbhz-03; GenBtn_Click (ObraVan) needs rows here
-- for a bid of project type 3.
CREATE TABLE PingBiao_TB_FywjMx (
    Row_ID INTEGER PRIMARY KEY AUTOINCREMENT,
    BiaoDuanGuid TEXT,
    DanWeiGuid TEXT,
    DanWeiGCNo TEXT,
    DanWeiGCName TEXT,
    OperateUserName TEXT,
    OrderNum TEXT,
    Xmmc TEXT,
    JE REAL,
    Lb TEXT
);

-- Specialist provisional sums of a bid (专业工程暂估价表). TableInfo table tbzyzg (project type 2), whose
-- import screen gives each row the bill items chosen in selectQd (QingDanNOs, comma separated).
CREATE TABLE PingBiao_TB_ZhuanYeGCZGJMX (
    Row_ID INTEGER PRIMARY KEY AUTOINCREMENT,
    BiaoDuanGuid TEXT,
    DanWeiGuid TEXT,
    DanWeiGCNo TEXT,
    DanWeiGCName TEXT,
    OrderNum TEXT,
    Zmmc TEXT,
    JE REAL,
    QingDanNOs TEXT,
    Lb TEXT
);

-- ImportTable (project type 1) turns bill rows of type 3 and 4 into these, and updates
-- PingBiao_TB_MeasureItem from PingBiao_TB_MeasureItemDEZJ rows.
CREATE TABLE PingBiao_ZB_MeasureItem (
    BiaoDuanGuid TEXT,
    DanWeiGCNo TEXT,
    DanWeiGCName TEXT,
    OrderNum TEXT,
    MeasureItemID TEXT,
    MeasureItemName TEXT,
    Xmtz TEXT,
    GCType TEXT,
    Unit TEXT,
    Quantity REAL,
    HJBHF REAL,
    AQSGF REAL,
    Bz TEXT,
    Hlb TEXT,
    SummaryFlag TEXT
);

CREATE TABLE PingBiao_TB_MeasureItem (
    BiaoDuanGuid TEXT,
    DanWeiGuid TEXT,
    DanWeiGCNo TEXT,
    DanWeiGCName TEXT,
    OrderNum TEXT,
    MeasureItemID TEXT,
    MeasureItemName TEXT,
    Xmtz TEXT,
    GCType TEXT,
    Unit TEXT,
    Quantity REAL,
    ZongHeUnitPrice REAL,
    ZongHeTotalPrice REAL,
    Bz TEXT,
    Hlb TEXT,
    SummaryFlag TEXT,
    LaborUnitPrice REAL,
    MaterialUnitPrice REAL,
    MachineUnitPrice REAL,
    RGFJC REAL,
    RCJJC REAL
);

-- Bid summary by fee part: btnImportExcel_Click (project type 2) checks it has rows.
CREATE TABLE PingBiao_TB_QdFb (
    BiaoDuanGuid TEXT,
    DanWeiGuid TEXT,
    DanWeiGCNo TEXT,
    DanWeiGCName TEXT
);

-- Bid clearing results: written by the clearing library (QingBiaoHelper; QingDanNO/QingDanName name the bill item,
-- measure or summary row, ErrorContent holds the bid's values, RightContent the tender's or the computed ones),
-- counted per section and bidder by QBMainForm, whose 一键导出 writes the QingDanAccordCheck rows, emptied by
-- MainForm.ClearFhxCheck.
CREATE TABLE PingBiao_Eval_QingDanAccordCheck (
    BiaoDuanGuid TEXT,
    DanWeiGuid TEXT,
    DanWeiGCNo TEXT,
    DanWeiGCName TEXT,
    QingDanNO TEXT,
    QingDanName TEXT,
    ErrorType TEXT,
    ErrorContent TEXT,
    RightContent TEXT
);

CREATE TABLE PingBiao_Eval_MeasureAccordCheck (
    BiaoDuanGuid TEXT,
    DanWeiGuid TEXT,
    DanWeiGCNo TEXT,
    DanWeiGCName TEXT,
    QingDanNO TEXT,
    QingDanName TEXT,
    ErrorType TEXT,
    ErrorContent TEXT,
    RightContent TEXT
);

CREATE TABLE PingBiao_Eval_OtherAccordCheck (
    BiaoDuanGuid TEXT,
    DanWeiGuid TEXT,
    DanWeiGCNo TEXT,
    DanWeiGCName TEXT,
    QingDanNO TEXT,
    QingDanName TEXT,
    ErrorType TEXT,
    ErrorContent TEXT,
    RightContent TEXT
);

CREATE TABLE PingBiao_Eval_MathErrors (
    BiaoDuanGuid TEXT,
    DanWeiGuid TEXT,
    DanWeiGCNo TEXT,
    DanWeiGCName TEXT,
    QingDanNO TEXT,
    QingDanName TEXT,
    ErrorType TEXT,
    ErrorContent TEXT,
    RightContent TEXT
);

CREATE TABLE PingBiao_Eval_QuFeiCheck (
    BiaoDuanGuid TEXT,
    DanWeiGuid TEXT,
    DanWeiGCNo TEXT,
    DanWeiGCName TEXT,
    QingDanNO TEXT,
    QingDanName TEXT,
    ErrorType TEXT,
    ErrorContent TEXT,
    RightContent TEXT
);

-- QBMainForm counts rows with abs(CalJE-TouBiaoJE)>0.5.
CREATE TABLE PingBiao_Eval_QuFeiErrors (
    BiaoDuanGuid TEXT,
    DanWeiGuid TEXT,
    DanWeiGCNo TEXT,
    DanWeiGCName TEXT,
    QingDanNO TEXT,
    QingDanName TEXT,
    ErrorType TEXT,
    ErrorContent TEXT,
    RightContent TEXT,
    CalJE REAL,
    TouBiaoJE REAL
);

CREATE TABLE PingBiao_Eve_Resource (
    BiaoDuanGuid TEXT,
    DanWeiGuid TEXT,
    DanWeiGCNo TEXT,
    DanWeiGCName TEXT,
    QingDanNO TEXT,
    QingDanName TEXT,
    ErrorType TEXT,
    ErrorContent TEXT,
    RightContent TEXT
);
