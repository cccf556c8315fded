/*
 * Exercises the exam controls of the account page: choosing an exam, starting a slot, the
 * encrypted links to the online exam system, the mailing link, stopping applications and backing
 * up results. Each case builds its rows through Site, drives the page by selects and postbacks,
 * then checks the body, the redirect Location or the database.
 */
using Xunit;

// J16 to J23: the online exam controls.
[Collection("site")]
public class ExamTests
{
    /// <summary>
    /// Prefix that every online exam link must start with; the encrypted query value follows it.
    /// </summary>
    const string OnlineExamSystem = "http://www.jobportal.example/Job/OnlineExamSystem/Company_login.aspx?SXDWScb_7sqsXw_cvbD=";
    /// <summary>
    /// The option text the page builds from slot Slot 1 with start time 10:00 AM.
    /// </summary>
    const string Slot = "Slot 1 (Start Time: 10:00 AM)";

    /// <summary>
    /// Adds an exam with code 6 and two slots: Slot 1 with SlotStatus 0 and Slot 2 with SlotStatus
    /// 1; canStart fills CanStartSlot for both.
    /// </summary>
    static string ScheduledExam(string company, string canStart)
    {
        string exam = Site.Exam(company, "6");
        Site.Sql("insert into ExamSchedule (ExamID, NoOfSlot, StartTime, SlotStatus, CanStartSlot) values (@p0, 'Slot 1', '10:00 AM', '0', @p1), (@p0, 'Slot 2', '02:00 PM', '1', @p1)", exam, canStart);
        return exam;
    }

    [Fact]
    public void ChoosingAnExamShowsItsOpenSlotsControlsAndStatus()
    {
        string company = Site.Company("Exam Co");
        string exam = ScheduledExam(company, "1");
        var page = new Browser().Open(company).Select("drAllExamID", exam);
        Assert.Contains($"<option value=\"{Slot}\">", page.Options("drSlotNumber"));
        // Only Slot 1, whose SlotStatus is 0, may be offered.
        Assert.DoesNotContain("Slot 2", page.Options("drSlotNumber"));
        Assert.Contains("<a id=\"lnkMailingSystem\" href=", page.Body);

        // Exams with codes 3, 4 and 5 each show the first missing setup step, yet the mailing link
        // still becomes active.
        var lines = new Dictionary<string, string>
        {
            ["3"] = "1) You Have Not Filled Up Exam Schedule",
            ["4"] = "1) You Have Not Select Any Candidate For Exam",
            ["5"] = "1) You Have Not Create Your Question Set",
        };
        foreach (var line in lines)
        {
            exam = Site.Exam(company, line.Key);
            page = new Browser().Open(company).Select("drAllExamID", exam);
            Assert.Contains(line.Value, page.Body);
            Assert.Contains("<a id=\"lnkMailingSystem\" href=", page.Body);
        }

        // Going back to option 0 shows the prompt and disables the mailing link again.
        page.Select("drAllExamID", "0");
        Assert.Contains("Please Select Exam ID", page.Body);
        Assert.Contains("<a id=\"lnkMailingSystem\" class=\"aspNetDisabled\"", page.Body);
    }

    [Fact]
    public void StartingASlotRecordsItOnce()
    {
        string company = Site.Company("Slot Co");
        string exam = ScheduledExam(company, "1");
        // Selecting the slot starts it: SlotStatus becomes 1, one detail row is written and the
        // slot leaves the list.
        var page = new Browser().Open(company).Select("drAllExamID", exam).Select("drSlotNumber", Slot);
        Assert.Contains($"Exam Started Successully For{Slot}", page.Body);
        Assert.Equal("1", Site.Scalar("select SlotStatus from ExamSchedule where ExamID=@p0 and NoOfSlot='Slot 1'", exam));
        Assert.Equal(1, Site.Scalar("select count(*) from Exam_SlotWiseExamDetails where ExamID=@p0 and SlotNo=@p1", exam, Slot));
        Assert.DoesNotContain(Slot, page.Options("drSlotNumber"));

        // Resetting SlotStatus offers the slot again, but its detail row already exists, so the
        // page refuses and the row count stays 1.
        Site.Sql("update ExamSchedule set SlotStatus='0' where ExamID=@p0", exam);
        page = new Browser().Open(company).Select("drAllExamID", exam).Select("drSlotNumber", Slot);
        Assert.Contains("Exam Already Started Or Exam Going On", page.Body);
        Assert.Equal(1, Site.Scalar("select count(*) from Exam_SlotWiseExamDetails where ExamID=@p0", exam));

        Assert.Contains("Select Slot Number", page.Select("drSlotNumber", "0").Body);

        // With CanStartSlot 0 the slot cannot be started.
        exam = ScheduledExam(company, "0");
        page = new Browser().Open(company).Select("drAllExamID", exam).Select("drSlotNumber", Slot);
        Assert.Contains("Permission From The Administrator Not Approved", page.Body);
    }

    [Fact]
    public void TheOnlineExamSystemLinksCarryTheExamEncrypted()
    {
        string company = Site.Company("Online Co");
        string exam = Site.Exam(company, "6");
        Browser Page() => new Browser().Open(company).Select("drAllExamID", exam);
        var links = new Dictionary<string, string>
        {
            ["lnkExaminationControls"] = $"a={company}&mode=3&examid={exam}&jobid=J{exam}&examdate=12/24/2026&comname=Online Co",
            ["lnkViewCandidateDetails"] = $"a={company}&mode=1&examid={exam}&jobid=J{exam}&examdate=12/24/2026&comname=Online Co",
            ["lnkViewExamResult"] = $"a={company}&mode=2&comname=Online Co&examid={exam}",
        };
        foreach (var link in links)
        {
            // Each link must redirect to the online exam system, and the value after the prefix
            // must decrypt to that link's query string.
            string location = Page().PostBack(link.Key).Location;
            Assert.StartsWith(OnlineExamSystem, location);
            Assert.Equal(link.Value, Site.Decrypt(location));
        }
    }

    [Fact]
    public void TheMailingSystemNeedsAPaidOnlineExam()
    {
        // Only a company whose examPayable is 1 reaches the mailing system; one with 0 stays on
        // the page with a message.
        string paid = Site.Company("Mail Co", examPayable: "1"), paidExam = Site.Exam(paid, "6");
        Assert.Equal("/CompanyMailingSystem.aspx", new Browser().Open(paid).Select("drAllExamID", paidExam).PostBack("lnkMailingSystem").Location);

        string unpaid = Site.Company("No Mail Co", examPayable: "0"), unpaidExam = Site.Exam(unpaid, "6");
        var page = new Browser().Open(unpaid).Select("drAllExamID", unpaidExam).PostBack("lnkMailingSystem");
        Assert.Contains("Please Fill Up Online Exam Form First", page.Body);
    }

    [Fact]
    public void StoppingApplicationsClosesTheExam()
    {
        string company = Site.Company("Stop Co");
        string exam = Site.Exam(company, "6");
        var page = new Browser().Open(company).Select("drAllExamID", exam).PostBack("lnkStopReceivingApplication");
        Assert.Contains($"Application Receiving Status For ExamID ( {exam} ) Is Stopped", page.Body);
        // Stopping applications sets ApplicabilityStatus to 0 for that exam.
        Assert.Equal("0", Site.Scalar("select ApplicabilityStatus from JobExamDetails where ExamID=@p0", exam));
    }

    [Fact]
    public void BackingUpResultsDownloadsThemAndDeletesTheExamsRows()
    {
        string company = Site.Company("Backup Co");
        string exam = Site.Exam(company, "6", length: 9);
        // The detail row makes the exam appear in the backup list, and the second company's exam,
        // detail row and candidate check that nothing of it leaks into the list or the file.
        Site.Sql("insert into Exam_SlotWiseExamDetails (ExamID, SlotNo, SlotStartTime, SlotEndTime, SlotStatus) values (@p0, @p1, @p2, @p2, '1')", exam, Slot, DateTime.Now);
        // Backup option value: exam, slot and company joined by commas.
        string item = $"{exam},Slot 1,{company}";
        string other = Site.Exam(Site.Company("Other Co"), "6", length: 9);
        Site.Sql("insert into Exam_SlotWiseExamDetails (ExamID, SlotNo, SlotStartTime, SlotEndTime, SlotStatus) values (@p0, @p1, @p2, @p2, '1')", other, Slot, DateTime.Now);
        Site.Sql("insert into Exam_SelectedCandidate (ExamID, CandidateID) values (@p0, 'OTHERCAND')", other);
        var formats = new Dictionary<string, string> { ["Word"] = "application/vnd.ms-word", ["Excel"] = "application/vnd.ms-excel", ["HTML"] = "application/octet-stream" };
        var files = new Dictionary<string, string> { ["Word"] = "doc", ["Excel"] = "xls", ["HTML"] = "html" };
        foreach (var format in formats)
        {
            // A candidate row is added on every pass because each backup deletes the exam's rows.
            Site.Sql("insert into Exam_SelectedCandidate (ExamID, CandidateID) values (@p0, 'CAND1')", exam);
            var page = new Browser().Open(company).PostBack("lnkBackUpExamResult");
            Assert.Contains($"<option value=\"{item}\">", page.Options("drExamID"));
            Assert.DoesNotContain(other, page.Options("drExamID"));
            page.PostBack("drp_backupformat", ("drExamID", item), ("drp_backupformat", format.Key));
            // Each format sets its own content type and a file name with the matching extension.
            Assert.Equal(format.Value, page.Response.Content.Headers.ContentType.MediaType);
            Assert.Equal("Exam_SelectedCandidate." + files[format.Key], page.Response.Content.Headers.ContentDisposition.FileName);
            Assert.Contains($"Company ID:{company}, Exam ID:{exam}, Slot No:Slot 1</font>", page.Body);
            Assert.Contains("<td>CAND1</td>", page.Body);
            Assert.DoesNotContain("OTHERCAND", page.Body);
            Assert.Equal(0, Site.Scalar("select count(*) from Exam_SelectedCandidate where ExamID=@p0", exam));
        }

        // Choosing a format with no exam, or an exam with format 0, gives the matching prompt.
        var form = new Browser().Open(company).PostBack("lnkBackUpExamResult").PostBack("drp_backupformat", ("drp_backupformat", "Word"));
        Assert.Contains("Please Select ExamID For Back Up", form.Body);
        Assert.Contains("Please Select BackUp Format", form.PostBack("drp_backupformat", ("drExamID", item), ("drp_backupformat", "0")).Body);
    }
}
