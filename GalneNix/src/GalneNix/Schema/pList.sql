-- pList.mdb: the list of recent projects (ConvertContext.GetHistoryProject, AddDataToHSDB,
-- DeleteDataFromHSDB by id or by projectFilePath; Domain holds the project type).
CREATE TABLE pgList (
    id INTEGER PRIMARY KEY AUTOINCREMENT,
    xmbh TEXT,
    xmmc TEXT,
    projectFilePath TEXT,
    Domain TEXT
);
