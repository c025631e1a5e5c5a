-- Base schema of the AlmeNia Monitor database and the rows the program needs, as it stands before
-- SplashAlmeNia.ddbbConnection adds its columns and t_ProcessParameters at start-up.
-- Create the file with:  sqlite3 /Almenia/MONITOR/AlmeniaMonitorDDBBv2.mdb < src/Database/AlmeniaMonitorDDBBv2.sql
CREATE TABLE t_User (UserRef INTEGER PRIMARY KEY AUTOINCREMENT, UserName TEXT, PassW TEXT, IsAdm YESNO DEFAULT 0 NOT NULL, Active LONG DEFAULT 1 NOT NULL);
CREATE TABLE t_Logs (LogId INTEGER PRIMARY KEY AUTOINCREMENT, Message MEMO, DateLog LONG, UserId LONG);
CREATE TABLE t_Couples (coupleId INTEGER PRIMARY KEY AUTOINCREMENT, AlmeNia TEXT, QCR TEXT);
CREATE TABLE t_ProcessTemplate (TemplateId INTEGER PRIMARY KEY AUTOINCREMENT, ProductName TEXT, LastUserMod LONG, LastDateMod LONG, Steps SHORT DEFAULT 0, Description MEMO);
CREATE TABLE t_StepTemplate (TemplateStepId INTEGER PRIMARY KEY AUTOINCREMENT, TemplateId LONG, CoupleId LONG, StepName TEXT DEFAULT '', StepNumber SHORT DEFAULT 0, tf LONG DEFAULT 0, isFreez YESNO DEFAULT 0 NOT NULL);
CREATE TABLE t_Process (ProcessId INTEGER PRIMARY KEY AUTOINCREMENT, UserRef LONG, ProcessStart LONG DEFAULT 0, ProcessEnd LONG DEFAULT 0, Lot TEXT, TemplateId LONG, isProcessEnd YESNO DEFAULT 0 NOT NULL);
CREATE TABLE t_Steps (StepId INTEGER PRIMARY KEY AUTOINCREMENT, ProcessId LONG, TemplateStepId LONG, t50 DOUBLE DEFAULT 0 NOT NULL, P DOUBLE DEFAULT 0 NOT NULL, tf SHORT DEFAULT 0 NOT NULL, isTemplate YESNO DEFAULT 0 NOT NULL, isEnd YESNO DEFAULT 0 NOT NULL);
CREATE TABLE t_Value (DataId INTEGER PRIMARY KEY AUTOINCREMENT, ProcessId LONG, StepId LONG, xValue DOUBLE, yValue DOUBLE);
INSERT INTO t_User (UserRef, UserName, PassW, IsAdm, Active) VALUES (1, 'admin', 'admin', 1, 1);
INSERT INTO t_ProcessTemplate (TemplateId, ProductName, LastUserMod, LastDateMod, Steps, Description) VALUES (1, 'noLinked', 1, 0, 0, 'Processes not linked to a folder');
