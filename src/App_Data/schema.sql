-- CompanyAccount: the tables and columns that CompanyAccount.aspx.cs reads and writes (T-SQL).
CREATE TABLE JobLogInC (
    ID varchar(50) NOT NULL PRIMARY KEY,
    Activated varchar(1),
    PayableUser varchar(1),
    ExamPayableUser varchar(1),
    TotalDayForActivarion int
)
GO
CREATE TABLE JobMasterC (
    ID varchar(50) NOT NULL PRIMARY KEY,
    comName nvarchar(200),
    comEmail nvarchar(200),
    CompanyLogo varchar(500),
    PaymentDate varchar(20)
)
GO
CREATE TABLE JobExamDetails (
    ExamID varchar(50) NOT NULL PRIMARY KEY,
    ComUid varchar(50),
    JobID varchar(50),
    ExamDate datetime,
    ExamRequestUser varchar(1),
    ExamPayableUser varchar(1),
    ExamEndStatus varchar(1),
    ApplicabilityStatus varchar(1),
    ExamStartTime datetime,
    ExamEndTime datetime
)
GO
CREATE TABLE ExamSchedule (
    ExamID varchar(50) NOT NULL,
    NoOfSlot varchar(50) NOT NULL,
    StartTime varchar(50),
    SlotStatus varchar(1),
    CanStartSlot varchar(1),
    PRIMARY KEY (ExamID, NoOfSlot)
)
GO
CREATE TABLE Exam_SlotDetails (
    ExamID varchar(50) NOT NULL,
    SlotNo varchar(50) NOT NULL,
    SelectedSlot varchar(50),
    SlotDate varchar(20)
)
GO
CREATE TABLE Exam_SlotTImeDetails (
    SlotNo varchar(50) NOT NULL PRIMARY KEY,
    TimeSlot varchar(50)
)
GO
CREATE TABLE Exam_SlotWiseExamDetails (
    ExamID varchar(50) NOT NULL,
    SlotNo varchar(50) NOT NULL,
    SlotStartTime datetime,
    SlotEndTime datetime,
    SlotStatus varchar(1),
    PRIMARY KEY (ExamID, SlotNo)
)
GO
CREATE TABLE Exam_SelectedCandidate (
    ExamID varchar(50) NOT NULL,
    CandidateID varchar(50) NOT NULL
)
GO
CREATE PROCEDURE sp_insert_into_slot_details
    @ExamID varchar(50),
    @SlotNo varchar(50),
    @SlotStartTime datetime,
    @SlotEndTime datetime,
    @SlotStatus varchar(50)
AS
BEGIN
    insert into Exam_SlotWiseExamDetails (ExamID, SlotNo, SlotStartTime, SlotEndTime, SlotStatus)
    values (@ExamID, @SlotNo, @SlotStartTime, @SlotEndTime, @SlotStatus)
END
GO
