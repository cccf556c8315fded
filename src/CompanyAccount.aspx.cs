using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Profile;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.SqlClient;
using System.IO;
using System.Collections.ObjectModel;
using NORROZA;

public partial class CompanyAccount : System.Web.UI.Page
{

    /// <summary>
    /// Captured once, when the page object is constructed for the current request.
    /// </summary>
    DateTime UTC = DateTime.Now.ToUniversalTime();
    GlobalDateTime GetDateTime = new GlobalDateTime();
    /// <summary>
    /// One Cryptography instance for the page; ExamControls, ViewCandidateDetails, RecentExam and
    /// drBillType_SelectedIndexChanged pass their parameter strings through its Encrypt before
    /// putting the result under a single query key.
    /// </summary>
    Cryptography enc = new Cryptography();
    ReadOnlyCollection<TimeZoneInfo> timeZones;
    
    
    
    /// <summary>
    /// Page_Load runs before any control event handler, so the exam controls start disabled on
    /// every request and only a later handler in the same request, such as ShowExamControls, can
    /// turn them back on for the response being rendered.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        lblExaminationControls.Enabled = false;
        lnkExaminationControls.Enabled = false;
        lnkMailingSystem.Enabled = false;
        lnkViewCandidateDetails.Enabled = false;
        lnkStopReceivingApplication.Enabled = false;
        lnkViewExamResult.Enabled = false;

        lblExaminationControls.ForeColor = System.Drawing.Color.LightGray;
        lnkExaminationControls.ForeColor = System.Drawing.Color.LightGray;
        lnkMailingSystem.ForeColor = System.Drawing.Color.LightGray;
        lnkViewCandidateDetails.ForeColor = System.Drawing.Color.LightGray;
        lnkStopReceivingApplication.ForeColor = System.Drawing.Color.LightGray;
        lnkViewExamResult.ForeColor = System.Drawing.Color.LightGray;

        // A company id in query value "a" replaces whatever the session held, so pages that link
        // back with ?a= switch the session to that company.
        if (Page.Request.QueryString["a"] != null)
        {
            Session["comuid"] = Page.Request.QueryString["a"];
        }

        // Every later step reads Session["comuid"].ToString(), so without a session id the request
        // ends in a redirect before any database access.
        if (Session["comuid"] != null)
        {
            // The exam list is bound only on the first GET; on postbacks the dropdown keeps its
            // items and the user's selection from view state, which the selection handlers depend
            // on.
            if (!Page.IsPostBack)
            {
                SelectAllExamID();
            }

            // Order matters: the expiry check runs before anything is shown, and
            // DisplayCompanyName must store ViewState["CompanyName"] before the welcome line reads
            // it, because calling ToString on a missing key throws.
            UpdatePayableUser();
            DisplayCompanyName();
            lblWelComeCompany.Text = "Welcome, " + this.ViewState["CompanyName"].ToString() + " (" + Session["comuid"].ToString() + ")";
            DisplayCompanyLogo();
        }
        else
        {
            Response.Redirect("Home.aspx");
        }
    }

    

    /// <summary>
    /// Reads comEmail for the session's company into ViewState["CompanyEmail"], inside a
    /// transaction that holds only this one read.
    /// </summary>
    void DisplayCompanyEmail()
    {
        string myConnectionCommon = GlobalConnection.common();
        SqlConnection SCon = new SqlConnection(myConnectionCommon);
        SqlCommand SCmd = null;
        SqlTransaction STran = null;
        string SelectCompanyEmail = "select comEmail from JobMasterC where ID=@ID";
        try
        {
            SCon.Open();
            STran = SCon.BeginTransaction();
            SCmd = new SqlCommand(SelectCompanyEmail, SCon);
            SCmd.Parameters.AddWithValue("@ID", Session["comuid"].ToString());
            SCmd.Transaction = STran;
            string Email = (string)SCmd.ExecuteScalar();
            if (Email != null || Email != "")
            {
                STran.Commit();
                ViewState["CompanyEmail"] = Email;
            }
            else
            {
                STran.Rollback();
            }
        }
        catch (Exception ex)
        {
            // The error text goes straight into the response body rather than into Label1.
            Response.Write(ex.Message);
            STran.Rollback();
        }
        finally
        {
            SCon.Close();
            SCon.Dispose();
            STran.Dispose();
            SCmd.Dispose();
        }
    }


    protected void LinkButton2_Click(object sender, EventArgs e)
    {

        Response.Redirect("CompanyUploadedJobView.aspx");
    }
    /// <summary>
    /// Candidate resume search opens only when JobLogInC has both PayableUser = "1" and Activated =
    /// "1" for the company; both reads share one transaction, which is committed on the success
    /// path and rolled back otherwise.
    /// </summary>
    protected void LinkButton3_Click(object sender, EventArgs e)
    {
        // The CandidateSearch flag is set before the checks, so it stays set in the session even
        // when access is refused.
        Session["CandidateSearch"] = "1";
        string myConnectionCommon = GlobalConnection.common();
        SqlConnection SCon = new SqlConnection(myConnectionCommon);
        SqlCommand SCmd = null;
        SqlTransaction STran = null;
        try
        {
            SCon.Open();
            STran = SCon.BeginTransaction();

            string SelectActivated = "select Activated from JobLogInC where ID=@ID";
            string SelectPayableUser = "select PayableUser from JobLogInC where ID=@ID";

            SCmd = new SqlCommand(SelectPayableUser, SCon);
            SCmd.Parameters.AddWithValue("@ID", Session["comuid"].ToString());
            SCmd.Transaction = STran;

            // ExecuteScalar returns null when the company has no JobLogInC row, which fails the
            // "1" test and shows the activation link; a NULL column comes back as DBNull, the
            // string cast throws, and the catch puts the exception message in Label1.
            string PayableUser = (string)SCmd.ExecuteScalar();
            if (PayableUser == "1")
            {
                SCmd = new SqlCommand(SelectActivated, SCon);
                SCmd.Parameters.AddWithValue("@ID", Session["comuid"].ToString());
                SCmd.Transaction = STran;
                string Activated = (string)SCmd.ExecuteScalar();
                if (Activated == "1")
                {
                    STran.Commit();
                    // Response.Redirect ends the request by raising ThreadAbortException; the
                    // catch below receives it and sets Label1, but the runtime raises it again
                    // after the catch, so the browser still gets the redirect.
                    Response.Redirect("Company_CandidateResumeShow.aspx");
                }
                else
                {
                    STran.Rollback();
                    Label1.Visible = true;
                    // The message carries a link to PaymentMode.aspx with the company id under
                    // query key "a".
                    Label1.Text = "&nbsp;Please Activate Your Account For This Facility<a href=PaymentMode.aspx?a=" + Session["comuid"].ToString() + "> Click Here</a>&nbsp;";
                }
            }
            else
            {
                Label1.Visible = true;
                Label1.Text = "&nbsp;Please Activate Your Account For This Facility<a href=PaymentMode.aspx?a=" + Session["comuid"].ToString() + "> Click Here</a>&nbsp;";
                STran.Rollback();
            }
        }
        catch (Exception ex)
        {
            Label1.Visible = true;
            Label1.Text = ex.Message;
        }
        finally
        {
            SCon.Close();
            SCon.Dispose();
            SCmd.Dispose();
            STran.Dispose();
        }
    }

    /// <summary>
    /// Runs the same two-flag check as LinkButton3_Click and is reached through lnkInterview_Click;
    /// it differs only in the refusal markup, whose PaymentMode.aspx link passes the id under key
    /// "id" wrapped in single quotes.
    /// </summary>
    void SearchCandidate()
    {
        Session["CandidateSearch"] = "1";
        string myConnectionCommon = GlobalConnection.common();
        SqlConnection SCon = new SqlConnection(myConnectionCommon);
        SqlCommand SCmd = null;
        SqlTransaction STran = null;
        try
        {
            SCon.Open();
            STran = SCon.BeginTransaction();

            string SelectActivated = "select Activated from JobLogInC where ID=@ID";
            string SelectPayableUser = "select PayableUser from JobLogInC where ID=@ID";

            SCmd = new SqlCommand(SelectPayableUser, SCon);
            SCmd.Parameters.AddWithValue("@ID", Session["comuid"].ToString());
            SCmd.Transaction = STran;

            string PayableUser = (string)SCmd.ExecuteScalar();
            if (PayableUser == "1")
            {
                SCmd = new SqlCommand(SelectActivated, SCon);
                SCmd.Parameters.AddWithValue("@ID", Session["comuid"].ToString());
                SCmd.Transaction = STran;
                string Activated = (string)SCmd.ExecuteScalar();
                if (Activated == "1")
                {
                    STran.Commit();
                    Response.Redirect("Company_CandidateResumeShow.aspx");
                }
                else
                {
                    STran.Rollback();
                    Label1.Text = "<a href=PaymentMode.aspx?id='" + Session["comuid"].ToString() + "'><span class=font_menu>Please Activate Your Account For This Facility.<font color=red>Click Here</font></span></a>";
                    Label1.Visible = true;
                }
            }
            else
            {
                Label1.Text = "<a href=PaymentMode.aspx?id='" + Session["comuid"].ToString() + "'><span class=font>Please Activate Your Account For This Facility.<font color=red>Click Here</font></span></a>";
                Label1.Visible = true;
                STran.Rollback();
            }
        }
        catch (Exception ex)
        {

            Label1.Visible = true;
            Label1.Text = ex.Message;
        }
        finally
        {
            SCon.Close();
            SCon.Dispose();
            SCmd.Dispose();
            STran.Dispose();
        }
    }

    /// <summary>
    /// Clears the company's logo: it reads the stored path, blanks the CompanyLogo column, deletes
    /// the file, and sends the user to CompanyUpdatePage.aspx to upload a new one. No transaction
    /// is used, so if the file delete throws after the update, the column stays blank and Label1
    /// shows the exception text.
    /// </summary>
    void RemoveChangeLogo()
    {
        string myConnectionCommon = GlobalConnection.common();
        SqlConnection SCon = new SqlConnection(myConnectionCommon);
        try
        {
            SCon.Open();
            string SelectLogo = "select CompanyLogo from JobMasterC where ID=@ID";
            SqlCommand SCmd = new SqlCommand(SelectLogo, SCon);
            SCmd.Parameters.AddWithValue("@ID", Session["comuid"].ToString());
            string Logo = (string)SCmd.ExecuteScalar();

            string RemoveLogo = "update JobMasterC set CompanyLogo=@CompanyLogo where ID=@ID";
            SqlCommand SCmd1 = new SqlCommand(RemoveLogo, SCon);
            // A null from a missing company row also passes this test; the update then matches no
            // row, R is 0, and the failure message is shown.
            if (Logo != "")
            {
                SqlParameter P_ID = new SqlParameter("@ID", SqlDbType.VarChar, 50);
                P_ID.Value = Session["comuid"].ToString();
                SCmd1.Parameters.Add(P_ID);

                SqlParameter P_Logo = new SqlParameter("@CompanyLogo", SqlDbType.VarChar, 500);
                P_Logo.Value = "";
                SCmd1.Parameters.Add(P_Logo);

                int R = SCmd1.ExecuteNonQuery();
                if (R == 1)
                {
                    Label1.Visible = true;
                    Label1.Text = "&nbsp;Logo Deleted Successfully Please Upload Fresh Logo&nbsp;";
                    // Server.MapPath resolves the stored path relative to the current page's
                    // folder; the success text set just above is not seen, because the redirect
                    // ends the response.
                    File.Delete(Server.MapPath(@".\" + Logo));
                    Response.Redirect("CompanyUpdatePage.aspx");
                }
                else
                {
                    Label1.Visible = true;
                    Label1.Text = "&nbsp;Deletion Process Failed,Please Tyr Again&nbsp;";
                }
            }
            else
            {
                // With no logo stored, nothing is deleted and the company id is passed to the
                // update page under key "comuid".
                Response.Redirect("CompanyUpdatePage.aspx?comuid=" + Session["comuid"].ToString() + "");
            }
        }
        catch (Exception ex)
        {
            Label1.Visible = true;
            Label1.Text = ex.Message;
        }

        finally
        {
            SCon.Close();
        }
    }

    #region -------  Exam Procedures -----------

    /// <summary>
    /// Opens the external exam system in mode 3 for the exam selected in drAllExamID, once both a
    /// job id and an exam date have been read for it.
    /// </summary>
    void ExamControls()
    {
        string JobID = fetch_jobid();
        string ExamDate = fetch_examdate();
        //encryption
        UrlEncode Enc = new UrlEncode();
        // Both fetch helpers return "" when their query throws. A missing exam row gives a null
        // job id, which passes this test, and an exam date made from DateTime.MinValue, because
        // Convert.ToDateTime(null) returns that value.
        if (JobID != "" && ExamDate != "")
        {

            // The plain parameter string holds the company id, mode, exam id, job id, exam date
            // and company name; only the encrypted form reaches the URL, and Redirect with true
            // ends the response.
            string FinalUrl2 = "a=" + Session["comuid"].ToString() + "&mode=3&examid=" + drAllExamID.SelectedItem.Text + "&jobid=" + JobID + "&examdate=" + ExamDate + "&comname=" + this.ViewState["CompanyName"].ToString() + "";
            string Id = enc.Encrypt(FinalUrl2);
            Response.Redirect("http://www.jobportal.example/Job/OnlineExamSystem/Company_login.aspx?SXDWScb_7sqsXw_cvbD=" + Id, true);
        }
    }

    /// <summary>
    /// Looks up JobID in JobExamDetails for the exam id shown in drAllExamID. The result is "" when
    /// the query throws, and null when no row matches, since casting a null ExecuteScalar result to
    /// string gives null.
    /// </summary>
    string fetch_jobid()
    {
        string JobID = "";
        string myConnectionCommon = GlobalConnection.common();
        SqlConnection SCon = new SqlConnection(myConnectionCommon);
        SqlCommand SCmd = null;

        try
        {
            SCon.Open();
            string SelectExamDetails = "select JobID from JobExamDetails where ExamID=@ExamID";
            SCmd = new SqlCommand(SelectExamDetails, SCon);
            SCmd.Parameters.AddWithValue("@ExamID", drAllExamID.SelectedItem.Text);
            JobID = (string)SCmd.ExecuteScalar();
        }
        catch (Exception ex)
        {
            Label1.Visible = true;
            Label1.Text = ex.Message;
        }
        finally
        {

            SCon.Close();
            SCon.Dispose();
            SCmd.Dispose();

        }

        return JobID;

    }

    /// <summary>
    /// Looks up the exam date for the exam selected in drAllExamID and returns it as text, or ""
    /// when the query throws.
    /// </summary>
    string fetch_examdate()
    {
        string ExamDate = "";
        string myConnectionCommon = GlobalConnection.common();
        SqlConnection SCon = new SqlConnection(myConnectionCommon);
        SqlCommand SCmd = null;

        try
        {
            SCon.Open();
            string SelectExamDetails = "select ExamDate from JobExamDetails where ExamID=@ExamID";
            SCmd = new SqlCommand(SelectExamDetails, SCon);
            SCmd.Parameters.AddWithValue("@ExamID", drAllExamID.SelectedItem.Text);
            // In the custom format "MM/dd/yyyy" the slash stands for the current culture's date
            // separator, so the text uses slashes only when the culture's separator is a slash.
            ExamDate = Convert.ToDateTime(SCmd.ExecuteScalar()).ToString("MM/dd/yyyy");

        }
        catch (Exception ex)
        {
            Label1.Visible = true;
            Label1.Text = ex.Message;
        }
        finally
        {

            SCon.Close();
            SCon.Dispose();
            SCmd.Dispose();
        }

        return ExamDate;
    }

    /// <summary>
    /// Depends on CheckForOnlineExam having just written ViewState["PayableForExam"]; "1" opens the
    /// mailing page and any other value asks for the online exam form first.
    /// </summary>
    void CompanyMailingSystem()
    {
        CheckForOnlineExam();
        if (this.ViewState["PayableForExam"].ToString() == "1")
        {
            Response.Redirect("CompanyMailingSystem.aspx", true);
        }
        else
        {
            Label1.Visible = true;
            Label1.Text = "&nbsp;Please Fill Up Online Exam Form First&nbsp;";
        }
    }
    /// <summary>
    /// Sets ViewState["PayableForExam"] to "1" only when JobLogInC has both ExamPayableUser = "1"
    /// and Activated = "1" for the company, and to "0" when either read gives anything else.
    /// </summary>
    void CheckForOnlineExam()
    {
        string myConnectionCommon = GlobalConnection.common();
        SqlConnection SCon = new SqlConnection(myConnectionCommon);
        SqlCommand SCmd = null;
        SqlTransaction STran = null;
        try
        {
            SCon.Open();
            STran = SCon.BeginTransaction();
            string SelectActivated = "select Activated from JobLogInC where ID=@ID";

            string SelectPayableUser = "select ExamPayableUser from JobLogInC where ID=@ID";

            SCmd = new SqlCommand(SelectPayableUser, SCon);
            SCmd.Parameters.AddWithValue("@ID", Session["comuid"].ToString());
            SCmd.Transaction = STran;

            string PayableUser = (string)SCmd.ExecuteScalar();
            if (PayableUser == "1")
            {
                SCmd = new SqlCommand(SelectActivated, SCon);
                SCmd.Parameters.AddWithValue("@ID", Session["comuid"].ToString());
                SCmd.Transaction = STran;
                string Activated = (string)SCmd.ExecuteScalar();
                if (Activated == "1")
                {
                    STran.Commit();
                    this.ViewState["PayableForExam"] = "1";
                }
                else
                {
                    this.ViewState["PayableForExam"] = "0";
                    STran.Rollback();
                }
            }
            else
            {
                this.ViewState["PayableForExam"] = "0";
                STran.Rollback();
            }
        }
        catch (Exception ex)
        {
            Label1.Visible = true;
            Label1.Text = ex.Message;
        }
        finally
        {
            SCon.Close();
            SCon.Dispose();
            SCmd.Dispose();
            STran.Dispose();
        }
    }

    /// <summary>
    /// Opens the external exam system in mode 1 with encrypted parameters. CheckForOnlineExam
    /// refreshes ViewState["PayableForExam"], but the redirect here depends only on a real exam
    /// being selected.
    /// </summary>
    void ViewCandidateDetails()
    {
        CheckForOnlineExam();
        // Both lookups run before the selection check, so with the placeholder selected they query
        // using the placeholder's text.
        string JobID = fetch_jobid();
        string ExamDate = fetch_examdate();
        if (drAllExamID.SelectedIndex != 0)
        {
            string FinalUrl2 = "a=" + Session["comuid"].ToString() + "&mode=1&examid=" + drAllExamID.SelectedItem.Text + "&jobid=" + JobID + "&examdate=" + ExamDate + "&comname=" + this.ViewState["CompanyName"].ToString() + "";
            string Id = enc.Encrypt(FinalUrl2);
            Response.Redirect("http://www.jobportal.example/Job/OnlineExamSystem/Company_login.aspx?SXDWScb_7sqsXw_cvbD=" + Id, true);
        }
    }
    /// <summary>
    /// Opens the external exam system in mode 2 with the trimmed selected exam id; it does not test
    /// the selection, so the placeholder text is sent when no exam is chosen.
    /// </summary>
    void RecentExam()
    {
        string FinalUrl2 = "a=" + Session["comuid"].ToString() + "&mode=2&comname=" + this.ViewState["CompanyName"].ToString() + "&examid=" + drAllExamID.SelectedItem.Text.Trim() + "";
        string Id = enc.Encrypt(FinalUrl2);
        Response.Redirect("http://www.jobportal.example/Job/OnlineExamSystem/Company_login.aspx?SXDWScb_7sqsXw_cvbD=" + Id, true);
    }

    /// <summary>
    /// Fills drExamID with the company's exams that have a slot with SlotStatus 1, each item text
    /// joined as "ExamID,first six characters of SlotNo,ComUid". For example ExamID "E1", SlotNo
    /// "SLOT01X" and ComUid "C9" give "E1,SLOT01,C9"; the backup and result handlers split this
    /// text at its first and last comma, so an exam id must not contain a comma.
    /// </summary>
    void SelectStoppedExamID()
    {
        string myConnectionCommon = GlobalConnection.common();
        SqlConnection SCon = new SqlConnection(myConnectionCommon);
        SqlCommand SCmd = null;
        DataSet ds = null;
        SqlDataAdapter da = null;

        try
        {
            SCon.Open();
            string SelectExamID = "select b.ExamID+','+Substring(b.SlotNo,1,6)+','+a.ComUid A from JobExamDetails a ,Exam_SlotWiseExamDetails b where b.SlotStatus=1 and a.ExamID=b.ExamID and a.ComUid=@ComUid";
            SCmd = new SqlCommand(SelectExamID, SCon);
            SCmd.Parameters.AddWithValue("@ComUid", Session["comuid"].ToString());
            da = new SqlDataAdapter();
            da.SelectCommand = SCmd;
            ds = new DataSet();
            da.Fill(ds);
            drExamID.DataSource = ds;
            drExamID.DataBind();

            // The placeholder at index 0 has value "0", and the handlers that use this list test
            // SelectedIndex != 0 before splitting its text.
            drExamID.Items.Insert(0, new ListItem("Select Exam ID For Back Up", "0"));
        }
        catch (Exception ex)
        {
            Label1.Text = ex.Message;
            Label1.Visible = true;
        }
        finally
        {
            SCon.Close();
            SCon.Dispose();
            SCmd.Dispose();
        }
    }

    /// <summary>
    /// Loads every Exam_SelectedCandidate row for the exam id taken from the drExamID text; Fill
    /// opens and closes the adapter's connection itself, so SCon is never opened here.
    /// </summary>
    protected DataSet GetExamResult()
    {
        string myConnectionCommon = GlobalConnection.common();
        SqlConnection SCon = new SqlConnection(myConnectionCommon);
        SqlDataAdapter da = null;
        DataSet ds = null;

        try
        {
            da = new SqlDataAdapter("select * from Exam_SelectedCandidate where ExamID=@ExamID", SCon);
            // The exam id is the text before the first comma, e.g. "E1,SLOT01,C9" gives "E1"; text
            // without a comma makes IndexOf return -1, Substring throws, and Label1 shows the
            // message.
            da.SelectCommand.Parameters.AddWithValue("@ExamID", drExamID.SelectedItem.Text.Substring(0, drExamID.SelectedItem.Text.IndexOf(",")));
            ds = new DataSet();
            da.Fill(ds);
        }
        catch (Exception ex)
        {
            Label1.Text = ex.Message;
            Label1.Visible = true;
        }
        finally
        {
            da.Dispose();
            ds.Dispose();
        }
        return ds;
    }

    /// <summary>
    /// Deletes every Exam_SelectedCandidate row for the exam id before the first comma in
    /// drExamID's text; the transaction commits only when at least one row was removed and is
    /// rolled back when none matched.
    /// </summary>
    void RemoveExamResult()
    {
        string myConnectionCommon = GlobalConnection.common();
        SqlConnection SCon = new SqlConnection(myConnectionCommon);
        SqlCommand SCmd = null;
        SqlTransaction STran = null;

        try
        {
            SCon.Open();
            STran = SCon.BeginTransaction();
            string ExamID = drExamID.SelectedItem.Text.Substring(0, drExamID.SelectedItem.Text.IndexOf(","));
            string DeleteExamResult = "delete from Exam_SelectedCandidate where ExamID=@ExamID";
            SCmd = new SqlCommand(DeleteExamResult, SCon);
            SCmd.Parameters.AddWithValue("@ExamID", ExamID);
            SCmd.Transaction = STran;
            int Delete = SCmd.ExecuteNonQuery();
            if (Delete > 0)
            {
                STran.Commit();
                Label1.Text = "Backup Process Of Exam Result Succeded";
                Label1.Visible = true;

            }
            else
            {
                STran.Rollback();
                Label1.Text = "Backup Process Of Exam Result Failed";
                Label1.Visible = true;
            }
        }
        catch (Exception ex)
        {
            Label1.Text = ex.Message;
            Label1.Visible = true;
        }
        finally
        {
            SCon.Close();
            SCon.Dispose();
            SCmd.Dispose();
            STran.Dispose();
        }
    }

    /// <summary>
    /// Exports the selected exam's results as a download and then deletes them from the database.
    /// The header and the DataGrid markup are rendered into a StringWriter first, the format branch
    /// sets the content type and file name and runs RemoveExamResult, and only then is the captured
    /// text written and the response ended.
    /// </summary>
    protected void getExamDataHTMLReport()
    {
        try
        {
            DataSet ds = GetExamResult();

            StringWriter sw = new StringWriter();
            HtmlTextWriter htw = new HtmlTextWriter(sw);

            DataGrid dvcd = new DataGrid();
            dvcd.DataSource = ds;

            string ExamID = drExamID.SelectedItem.Text.Substring(0, drExamID.SelectedItem.Text.IndexOf(","));
            // The slot text lies between the first and last comma: for "E1,SLOT01,C9" the first
            // comma is at 2 and the last at 9, so Substring(3, 9 - 2 - 1) gives "SLOT01", and the
            // company id after the last comma is "C9".
            string ExamSlot = drExamID.SelectedItem.Text.Substring(drExamID.SelectedItem.Text.IndexOf(",") + 1, drExamID.SelectedItem.Text.LastIndexOf(",") - drExamID.SelectedItem.Text.IndexOf(",") - 1);
            string ComUid = drExamID.SelectedItem.Text.Substring(drExamID.SelectedItem.Text.LastIndexOf(",") + 1);
            // The backup time uses the server's local clock and the current culture's day and
            // month names.
            htw.WriteLine("<font color=red>Back Up Of Table Exam_SelectedCandidate(Result Of Online Exam)</font>" + "<br>" + "<b>" + "<font color=blue>" + "Company ID:" + ComUid + ", Exam ID:" + ExamID + ", Slot No:" + ExamSlot + "</font>" + "</b>" + "<br>" + "Backup Time:" + DateTime.Now.ToString("dddd, MMMM dd, yyyy h:mm tt"));


            dvcd.HeaderStyle.Font.Bold = true;
            dvcd.DataBind();
            dvcd.RenderControl(htw);
            // Index 1 sends a Word document, 2 an Excel file and 3 an HTML file; the deletion runs
            // inside a branch, so when no branch matches, the report is still written but no rows
            // are removed.
            if (drp_backupformat.SelectedIndex == 1)
            {
                Response.ContentType = "application/vnd.ms-word";
                Response.AddHeader("Content-Disposition", "attachment; filename=Exam_SelectedCandidate.doc");
                RemoveExamResult();
            }
            else if (drp_backupformat.SelectedIndex == 2)
            {
                Response.ContentType = "application/vnd.ms-excel";
                Response.AddHeader("Content-Disposition", "attachment; filename=Exam_SelectedCandidate.xls");
                RemoveExamResult();
            }
            else if (drp_backupformat.SelectedIndex == 3)
            {
                Response.ContentType = "application/octet-stream";
                Response.AddHeader("Content-Disposition", "attachment; filename=Exam_SelectedCandidate.html");
                RemoveExamResult();
            }
            // Because this runs inside an event handler before the page renders, Response.End
            // sends only the buffered report and skips the page markup; the abort it raises passes
            // through the catch below and is raised again.
            this.EnableViewState = false;
            Response.Write(sw.ToString());
            Response.End();
        }
        catch (Exception ex)
        {
            Label1.Text = ex.Message;
            Label1.Visible = true;
        }
    }

    #endregion

    #region -----------  Paying Portion  -------------

    /// <summary>
    /// Sends the company to the payment page with its id under query key "id".
    /// </summary>
    void ModalPage()
    {
        Response.Redirect("PaymentMode.aspx?id=" + Session["comuid"].ToString() + "");
    }

    void ShowCandidateResult()
    {

    }

    /// <summary>
    /// Marks the selected exam as no longer accepting applications by setting ApplicabilityStatus
    /// to '0'. The change commits only when exactly one JobExamDetails row matched; with zero or
    /// several rows it is rolled back and no message is shown.
    /// </summary>
    void StopReceivingApplication()
    {
        if (drAllExamID.SelectedIndex != 0)
        {
            string myConnectionCommon = GlobalConnection.common();
            SqlConnection SCon = new SqlConnection(myConnectionCommon);
            SqlCommand SCmd = null;
            SqlTransaction STran = null;
            try
            {
                SCon.Open();
                string UpdateStatus = "update JobExamDetails set ApplicabilityStatus='0' where ExamID=@ExamID";
                STran = SCon.BeginTransaction();
                SCmd = new SqlCommand(UpdateStatus, SCon);
                SCmd.Parameters.AddWithValue("@ExamID", drAllExamID.SelectedItem.Text);
                SCmd.Transaction = STran;
                int Up = SCmd.ExecuteNonQuery();
                if (Up == 1)
                {
                    STran.Commit();

                    Label1.Visible = true;
                    Label1.Text = "&nbsp;Application Receiving Status For ExamID ( " + drAllExamID.SelectedItem.Text + " ) Is Stopped&nbsp;";
                }
                else
                {
                    STran.Rollback();
                }
            }
            catch (Exception ex)
            {
                Label1.Visible = true;
                Label1.Text = ex.Message;
            }
            finally
            {
                SCon.Close();
                SCon.Dispose();
                SCmd.Dispose();
                STran.Dispose();
            }
        }
        else
        {
            Label1.Visible = true;
            Label1.Text = "&nbsp;Please Select ExamID&nbsp;";
        }
    }


    /// <summary>
    /// Returns the selected exam's date as a short date string in the current culture, or "" when
    /// no exam is selected or the query throws; both of those cases also set a message in Label1.
    /// </summary>
    string ShowExamIDWhichCanStart()
    {
        string Result = "";
        if (drAllExamID.SelectedIndex != 0)
        {

            string myConnectionCommon = GlobalConnection.common();
            SqlConnection SCon = new SqlConnection(myConnectionCommon);
            SqlCommand SCmd = null;
            string SelectDate = "select ExamDate from JobExamDetails where ExamID=@ExamID";
            try
            {
                SCon.Open();
                SCmd = new SqlCommand(SelectDate, SCon);
                SCmd.Parameters.AddWithValue("@ExamID", drAllExamID.SelectedItem.Text);
                Result = Convert.ToDateTime(SCmd.ExecuteScalar()).ToShortDateString();
            }
            catch (Exception ex)
            {
                Label1.Visible = true;
                Label1.Text = ex.Message;
            }
            finally
            {
                SCon.Close();
                SCon.Dispose();
                SCmd.Dispose();
            }
        }
        else
        {
            Label1.Visible = true;
            Label1.Text = "&nbsp;Select Exam ID&nbsp;";
        }
        return Result;
    }

    #endregion

    protected void LinkButton5_Click(object sender, EventArgs e)
    {
        Response.Redirect("CompanyPasswordChange.aspx");
    }

    /// <summary>
    /// Shows the company logo unless the stored value equals the text "No Logo Uploaded". An empty
    /// value, as left by the logo-removal handlers, is not that text, so the image stays visible
    /// with an empty URL.
    /// </summary>
    void DisplayCompanyLogo()
    {
        string myConnectionCommon = GlobalConnection.common();
        SqlConnection SCon = new SqlConnection(myConnectionCommon);
        SqlCommand SCmd = null;
        SqlTransaction STran = null;
        string SelectPict = "select CompanyLogo from JobMasterC where ID=@ID";
        try
        {
            SCon.Open();
            STran = SCon.BeginTransaction();
            SCmd = new SqlCommand(SelectPict, SCon);
            SCmd.Parameters.AddWithValue("@ID", Session["comuid"].ToString());
            SCmd.Transaction = STran;
            string Logo = (string)SCmd.ExecuteScalar();
            if (Logo != "No Logo Uploaded")
            {
                STran.Commit();
                ImgComLogo.ImageUrl = Logo;
                ImgComLogo.Visible = true;
            }
            else
            {
                STran.Rollback();
                ImgComLogo.Visible = false;
            }
        }
        catch (Exception ex)
        {
            Label1.Visible = true;
            Label1.Text = ex.Message;
            STran.Rollback();
        }
        finally
        {
            SCon.Close();
            SCon.Dispose();
            STran.Dispose();
            SCmd.Dispose();
        }
    }

    /// <summary>
    /// Binds the company's distinct exam ids into drAllExamID, then disables each item whose
    /// ExamRequestUser value is not above 2. For example "3" gives 3 and stays selectable, while
    /// "2" gives 2 and is disabled.
    /// </summary>
    void SelectAllExamID()
    {
        string myConnectionCommon = GlobalConnection.common();
        SqlConnection SCon = new SqlConnection(myConnectionCommon);
        SqlCommand SCmd = null;
        SqlDataAdapter da = null;
        DataSet ds = null;
        string SelectExamDetails = "select distinct ExamID from JobExamDetails where ComUid=@ComUid";

        try
        {
            SCon.Open();
            SCmd = new SqlCommand(SelectExamDetails, SCon);
            SCmd.Parameters.AddWithValue("@ComUid", Session["comuid"].ToString());
            da = new SqlDataAdapter();
            da.SelectCommand = SCmd;
            ds = new DataSet();
            da.Fill(ds);
            drAllExamID.DataSource = ds;
            drAllExamID.DataBind();

            drAllExamID.Items.Insert(0, new ListItem("Select Exam ID", "0"));

            // Index 0 is the placeholder, so the loop starts at 1; every lookup reuses the one
            // open connection.
            for (int i = 1; i < drAllExamID.Items.Count; i++)
            {
                string CheckPayableUser = "select ExamRequestUser from JobExamDetails where ExamID=@ExamID";
                SCmd = new SqlCommand(CheckPayableUser, SCon);
                SCmd.Parameters.AddWithValue("@ExamID", drAllExamID.Items[i].Text);
                // Convert.ToInt32 turns a null result (no row) into 0, which disables the item;
                // when several rows share an exam id, ExecuteScalar returns the first row's value.
                int Payable = Convert.ToInt32(SCmd.ExecuteScalar());
                if (Payable > 2)
                {
                    drAllExamID.Items[i].Enabled = true;
                }
                else
                {
                    drAllExamID.Items[i].Enabled = false;
                }
            }
        }
        catch (Exception ex)
        {
            Label1.Visible = true;
            Label1.Text = ex.Message;
        }
        finally
        {
            SCon.Close();
            SCon.Dispose();
            SCmd.Dispose();
        }
    }

    /// <summary>
    /// This functions is used to update the payable user account validity,it calculates 
    /// the days passed since the payment date and compares them with the total days for activation;
    /// when the account has expired the payable user flag is reset
    /// </summary>

    void UpdatePayableUser()
    {
        int totalday = 0;
        string myConnectionCommon = GlobalConnection.common();
        SqlConnection SCon = new SqlConnection(myConnectionCommon);
        SqlTransaction Stran = null;
        SqlCommand SCmd = null;
        try
        {
            SCon.Open();
            Stran = SCon.BeginTransaction();

            // datediff counts whole days from PaymentDate, converted from text with style 103
            // (day/month/year), to the database server's current date.
            string SelectDateDiff = "select datediff(dd,convert(datetime,PaymentDate,103),getdate()) from JobMasterC where ID=@ID";
            string SelectPaymentDate = "select PaymentDate from JobMasterC where ID=@ID";
            string SelectTotalDayForActivation = "select TotalDayForActivarion from JobLoginC where ID=@ID";
            string SelectPayableUser = "select PayableUser from JobLoginC where ID=@ID";

            SCmd = new SqlCommand(SelectPayableUser, SCon);
            SCmd.Parameters.AddWithValue("@ID", Session["comuid"].ToString());
            SCmd.Transaction = Stran;

            string PayableUser = (string)SCmd.ExecuteScalar();

            SCmd = new SqlCommand(SelectPaymentDate, SCon);
            SCmd.Parameters.AddWithValue("@ID", Session["comuid"].ToString());
            SCmd.Transaction = Stran;
            // Convert.ToString returns "" for null and for DBNull, so a missing payment date does
            // not match the "No Payment" marker below and takes the date path.
            string PaymentDate = Convert.ToString(SCmd.ExecuteScalar());

            SCmd = new SqlCommand(SelectTotalDayForActivation, SCon);
            SCmd.Parameters.AddWithValue("@ID", Session["comuid"].ToString());
            SCmd.Transaction = Stran;

            // When the marker is stored, no day counts are read and Session["AccountExpiryDate"]
            // is not written.
            if (PaymentDate != "No Payment")
            {
                // The cast to int requires TotalDayForActivarion to come back as a SQL int; any
                // other type throws, and the catch shows the message.
                totalday = (int)SCmd.ExecuteScalar();
                this.ViewState["TotalDay"] = totalday;

                SCmd = new SqlCommand(SelectDateDiff, SCon);
                SCmd.Parameters.AddWithValue("@ID", Session["comuid"].ToString());
                SCmd.Transaction = Stran;
                int TotalDateDifference = (int)SCmd.ExecuteScalar();

                // The test is strictly greater than: with an allowance of 30 days, day 30 keeps
                // PayableUser at "1" and day 31 resets it to '0', provided it is still "1".
                if (TotalDateDifference > totalday && PayableUser == "1")
                {
                    string UpdatePayableUser = "update JobLoginC set PayableUser='0' where ID=@ID";
                    SCmd = new SqlCommand(UpdatePayableUser, SCon);
                    SCmd.Parameters.AddWithValue("@ID", Session["comuid"].ToString());
                    SCmd.Transaction = Stran;
                    int Update = SCmd.ExecuteNonQuery();
                    if (Update == 1)
                    {
                        Stran.Commit();
                    }
                    else
                    {
                        Stran.Rollback();
                    }
                }
                // Holds the allowed day count rather than a date. When no reset was needed, the
                // transaction is neither committed nor rolled back here, and disposing it in
                // finally rolls it back; that path ran only reads.
                this.Session["AccountExpiryDate"] = totalday;
            }
            else
            {
                Stran.Rollback();

            }
        }
        catch (Exception ex)
        {
            Label1.Visible = true;
            Label1.Text = ex.Message;
        }
        finally
        {
            SCon.Close();
            SCon.Dispose();
            Stran.Dispose();
        }
    }
    protected void LinkButton1_Click(object sender, EventArgs e)
    {
        Response.Redirect("CompanyUpdatePage.aspx");
    }
    /// <summary>
    /// Reveals the bill-type dropdown, whose selection handler sends the company to the matching
    /// receipt page.
    /// </summary>
    protected void LinkButton4_Click(object sender, EventArgs e)
    {

        drBillType.Visible = true;
    }

    /// <summary>
    /// Stores the company name in ViewState["CompanyName"]; Page_Load's welcome line and the exam
    /// URL builders read it from there.
    /// </summary>
    void DisplayCompanyName()
    {
        string myConnectionCommon = GlobalConnection.common();
        SqlConnection SCon = new SqlConnection(myConnectionCommon);
        SqlCommand SCmd = null;
        SqlTransaction STran = null;

        string SelectCompanyName = "select comName from JobMasterC where ID=@ID";

        try
        {
            SCon.Open();
            STran = SCon.BeginTransaction();
            SCmd = new SqlCommand(SelectCompanyName, SCon);
            SCmd.Parameters.AddWithValue("@ID", Session["comuid"].ToString());
            SCmd.Transaction = STran;
            string Com_Name = (string)SCmd.ExecuteScalar();
            if (Com_Name != null || Com_Name != "")
            {
                STran.Commit();
                this.ViewState["CompanyName"] = Com_Name;
            }
            else
            {
                STran.Rollback();
            }
        }
        catch (Exception ex)
        {
            Response.Write(ex.Message);
            STran.Rollback();
        }
        finally
        {
            SCon.Close();
            SCon.Dispose();
            STran.Dispose();
            SCmd.Dispose();
        }
    }

    /// <summary>
    /// Returns ExamRequestUser from the first JobExamDetails row whose ComUid column equals the
    /// text selected in drAllExamID; the result is null when no row matches and "" when the query
    /// throws.
    /// </summary>
    string PaymentLinkForExam()
    {
        string RequestCode = "";
        string myConnectionCommon = GlobalConnection.common();
        SqlConnection SCon = new SqlConnection(myConnectionCommon);
        SqlCommand SCmd = null;

        string SelectPayableUser = "select ExamRequestUser from JobExamDetails where ComUid=@ComUid";
        try
        {
            SCon.Open();

            SCmd = new SqlCommand(SelectPayableUser, SCon);
            SCmd.Parameters.AddWithValue("@ComUid", drAllExamID.SelectedItem.Text);

            RequestCode = (string)SCmd.ExecuteScalar();
        }
        catch (Exception ex)
        {
            Label1.Visible = true;
            Label1.Text = ex.Message;
        }
        finally
        {
            SCon.Close();
            SCon.Dispose();
            SCmd.Dispose();
        }
        return RequestCode;
    }

    /// <summary>
    /// Runs the same steps as RemoveChangeLogo: blank the CompanyLogo column, delete the file once
    /// exactly one row was updated, then redirect to the update page.
    /// </summary>
    protected void LinkButton6_Click(object sender, EventArgs e)
    {
        string myConnectionCommon = GlobalConnection.common();
        SqlConnection SCon = new SqlConnection(myConnectionCommon);
        try
        {
            SCon.Open();
            string SelectLogo = "select CompanyLogo from JobMasterC where ID=@ID";
            SqlCommand SCmd = new SqlCommand(SelectLogo, SCon);
            SCmd.Parameters.AddWithValue("@ID", Session["comuid"].ToString());
            string Logo = (string)SCmd.ExecuteScalar();

            string RemoveLogo = "update JobMasterC set CompanyLogo=@CompanyLogo where ID=@ID";
            SqlCommand SCmd1 = new SqlCommand(RemoveLogo, SCon);
            if (Logo != "")
            {
                SqlParameter P_ID = new SqlParameter("@ID", SqlDbType.VarChar, 50);
                P_ID.Value = Session["comuid"].ToString();
                SCmd1.Parameters.Add(P_ID);

                SqlParameter P_Logo = new SqlParameter("@CompanyLogo", SqlDbType.VarChar, 500);
                P_Logo.Value = "";
                SCmd1.Parameters.Add(P_Logo);

                int R = SCmd1.ExecuteNonQuery();
                if (R == 1)
                {
                    Label1.Visible = true;
                    Label1.Text = "&nbsp;Logo Deleted Successfully Please Upload Fresh Logo&nbsp;";
                    File.Delete(Server.MapPath(@".\" + Logo));
                    Response.Redirect("CompanyUpdatePage.aspx");
                }
                else
                {
                    Label1.Visible = true;
                    Label1.Text = "&nbsp;Deletion Process Failed,Please Tyr Again&nbsp;";
                }
            }
            else
            {
                Response.Redirect("CompanyUpdatePage.aspx?comuid=" + Session["comuid"].ToString() + "");
            }
        }
        catch (Exception ex)
        {
            Label1.Visible = true;
            Label1.Text = ex.Message;
        }

        finally
        {
            SCon.Close();
        }
    }


    protected void lnkComExam_Click(object sender, EventArgs e)
    {
        Response.Redirect("ExaminationForm.aspx");
    }
    protected void lnkComRenew_Click(object sender, EventArgs e)
    {

        Response.Redirect("PaymentMode.aspx");
    }
    /// <summary>
    /// The Exam session flag is set before the redirect so the exam control page receives it.
    /// </summary>
    protected void lnkPayForExam_Click(object sender, EventArgs e)
    {
        Session["Exam"] = "1";
        Response.Redirect("CompanyExamControl.aspx");
    }



    /// <summary>
    /// Counts JobExamDetails rows for this company and the selected exam whose ExamRequestUser is
    /// '3', '4', '5' or '6'. A count above zero enables the six exam controls and gives them a
    /// fixed RGB color; zero disables them and turns them gray, the same state Page_Load starts
    /// with.
    /// </summary>
    void ShowExamControls()
    {
        int Request = 0;
        string myConnectionCommon = GlobalConnection.common();
        SqlConnection SCon = new SqlConnection(myConnectionCommon);
        SqlCommand SCmd = null;
        try
        {
            SCon.Open();
            string ExistingRequest = "select count(*) from JobExamDetails where ComUid=@ComUid and ExamRequestUser IN('3','4','5','6') and ExamID=@ExamID";
            SCmd = new SqlCommand(ExistingRequest, SCon);
            SCmd.Parameters.AddWithValue("@ComUid", Session["comuid"].ToString());
            SCmd.Parameters.AddWithValue("@ExamID", drAllExamID.SelectedItem.Text);
            Request = (int)SCmd.ExecuteScalar();
            if (Request > 0)
            {
                lblExaminationControls.Enabled = true;
                lnkExaminationControls.Enabled = true;
                lnkMailingSystem.Enabled = true;
                lnkViewCandidateDetails.Enabled = true;
                lnkStopReceivingApplication.Enabled = true;
                lnkViewExamResult.Enabled = true;

                lblExaminationControls.ForeColor = System.Drawing.Color.FromArgb(0X0,0X28,0X8e);
                lnkExaminationControls.ForeColor = System.Drawing.Color.FromArgb(0X0,0X28,0X8e);
                lnkMailingSystem.ForeColor = System.Drawing.Color.FromArgb(0X0, 0X28, 0X8e);
                lnkViewCandidateDetails.ForeColor = System.Drawing.Color.FromArgb(0X0, 0X28, 0X8e);
                lnkStopReceivingApplication.ForeColor = System.Drawing.Color.FromArgb(0X0, 0X28, 0X8e);
                lnkViewExamResult.ForeColor = System.Drawing.Color.FromArgb(0X0, 0X28, 0X8e);
            }
            else
            {
                lblExaminationControls.Enabled = false;
                lnkExaminationControls.Enabled = false;
                lnkMailingSystem.Enabled = false;
                lnkViewCandidateDetails.Enabled = false;
                lnkStopReceivingApplication.Enabled = false;
                lnkViewExamResult.Enabled = false;

                lblExaminationControls.ForeColor = System.Drawing.Color.LightGray;
                lnkExaminationControls.ForeColor = System.Drawing.Color.LightGray;
                lnkMailingSystem.ForeColor = System.Drawing.Color.LightGray;
                lnkViewCandidateDetails.ForeColor = System.Drawing.Color.LightGray;
                lnkStopReceivingApplication.ForeColor = System.Drawing.Color.LightGray;
                lnkViewExamResult.ForeColor = System.Drawing.Color.LightGray;
            }
        }
        catch (Exception ex)
        {
            Label1.Visible = true;
            Label1.Text = ex.Message;
        }
        finally
        {
            SCon.Close();
            SCon.Dispose();
            SCmd.Dispose();
        }
    }

    /// <summary>
    /// Runs the same count as ShowExamControls but keeps the result in a local variable and changes
    /// no control.
    /// </summary>
    void ShowExamStartControl()
    {
        int Request = 0;
        string myConnectionCommon = GlobalConnection.common();
        SqlConnection SCon = new SqlConnection(myConnectionCommon);
        SqlCommand SCmd = null;
        try
        {
            SCon.Open();

            string ExistingRequest = "select count(*) from JobExamDetails where ComUid=@ComUid and ExamRequestUser IN('3','4','5','6') and ExamID=@ExamID";
            SCmd = new SqlCommand(ExistingRequest, SCon);
            SCmd.Parameters.AddWithValue("@ComUid", Session["comuid"].ToString());
            SCmd.Parameters.AddWithValue("@ExamID", drAllExamID.SelectedItem.Text);
            Request = (int)SCmd.ExecuteScalar();
        }
        catch (Exception ex)
        {
            Label1.Visible = true;
            Label1.Text = ex.Message;
        }
        finally
        {
            SCon.Close();
            SCon.Dispose();
            SCmd.Dispose();
        }
    }

    /// <summary>
    /// Stores the ExamRequestUser value for this company and the selected exam in
    /// ViewState["ExamStatus"], which drAllExamID_SelectedIndexChanged reads right after this call;
    /// if the query throws, the previous value stays.
    /// </summary>
    void ExamProcess()
    {
        string ExamStatus = "";
        string myConnectionCommon = GlobalConnection.common();
        SqlConnection SCon = new SqlConnection(myConnectionCommon);
        SqlCommand SCmd = null;
        try
        {
            SCon.Open();

            string SelectRequestStatus = "select ExamRequestUser from JobExamDetails where ComUid=@ComUid and ExamID=@ExamID";
            SCmd = new SqlCommand(SelectRequestStatus, SCon);
            SCmd.Parameters.AddWithValue("@ComUid", Session["comuid"].ToString());
            SCmd.Parameters.AddWithValue("@ExamID", drAllExamID.SelectedItem.Text);
            ExamStatus = (string)SCmd.ExecuteScalar();
            ViewState["ExamStatus"] = ExamStatus;
        }
        catch (Exception ex)
        {
            Label1.Visible = true;
            Label1.Text = ex.Message;
        }
        finally
        {
            SCon.Close();
            SCon.Dispose();
            SCmd.Dispose();
        }
    }

    /// <summary>
    /// Binds drExamID with plain exam ids for the company's exams whose request status is '3' to
    /// '6', with ExamEndStatus 0 and ExamPayableUser 1. These items carry no commas, unlike the
    /// list built by SelectStoppedExamID.
    /// </summary>
    void ExamDetails()
    {
        string myConnectionCommon = GlobalConnection.common();
        SqlConnection SCon = new SqlConnection(myConnectionCommon);
        SqlCommand SCmd = null;
        DataSet ds = null;
        SqlDataAdapter da = null;
        try
        {
            SCon.Open();
            string SelectExamDetails = "select ExamID from JobExamDetails where ComUid=@ComUid and ExamRequestUser IN('3','4','5','6') and ExamEndStatus=0 and ExamPayableUser=1";
            SCmd = new SqlCommand(SelectExamDetails, SCon);
            SCmd.Parameters.AddWithValue("@ComUid", Session["comuid"].ToString());
            da = new SqlDataAdapter();
            da.SelectCommand = SCmd;
            ds = new DataSet();
            da.Fill(ds);
            drExamID.DataSource = ds;
            drExamID.DataBind();

            drExamID.Items.Insert(0, new ListItem("Select Exam ID", "0"));
        }
        catch (Exception ex)
        {
            Label1.Visible = true;
            Label1.Text = ex.Message;
        }
        finally
        {
            SCon.Close();
            SCon.Dispose();
            SCmd.Dispose();
        }
    }

    /// <summary>
    /// Fills drSlotNumber with the selected exam's slots that have SlotStatus 0, only when the
    /// exam's ExamRequestUser is '6'. Each item reads "&lt;NoOfSlot&gt; (Start Time:
    /// &lt;StartTime&gt;)", and later code cuts the slot key from the front of that text.
    /// </summary>
    void ViewSlotNumbers()
    {
        if (drAllExamID.SelectedIndex != 0)
        {
            string myConnectionCommon = GlobalConnection.common();
    SqlConnection SCon = new SqlConnection(myConnectionCommon);
    SqlCommand SCmd = null;
    SqlDataAdapter da = null;
    DataSet ds = null;
    try
    {
        SCon.Open();

            string SelectExamDetails = "select a.NoOfSlot+' (Start Time: '+a.StartTime+')' As A from ExamSchedule a,JobExamDetails b where a.ExamID=b.ExamID and a.ExamID=@ExamID and b.ExamRequestUser In('6') and a.SlotStatus=0";
            SCmd = new SqlCommand(SelectExamDetails, SCon);
            SCmd.Parameters.AddWithValue("@ExamID", drAllExamID.SelectedItem.Text);
            da = new SqlDataAdapter();
            ds = new DataSet();
            da.SelectCommand = SCmd;
            da.Fill(ds);

            // With no rows the list is hidden but keeps its earlier items; the placeholder is
            // inserted at index 0 in both branches.
            if (ds.Tables[0].Rows.Count > 0)
            {
                drSlotNumber.Visible = true;
                drSlotNumber.DataSource = ds;
                drSlotNumber.DataBind();
            }
            else
            {
                drSlotNumber.Visible = false;
            }
            drSlotNumber.Items.Insert(0, new ListItem("Select Slot", "0"));
    }
    catch (Exception ex)
    {
        Label1.Visible = true;
        Label1.Text = ex.Message;
    }
    finally
    {
        SCon.Close();
        SCon.Dispose();
        SCmd.Dispose();
    }
        }
        else
        {
            Label1.Visible = true;
            Label1.Text = "&nbsp;Select Exam ID&nbsp;";
        }

}

    /// <summary>
    /// Sends the browser to the stored result spreadsheet for the exam id before the first comma in
    /// the drExamID text; items without a comma make Substring throw, and the exception text
    /// appears in Label1.
    /// </summary>
    protected void drExamID_SelectedIndexChanged(object sender, EventArgs e)
    {
        if (drExamID.SelectedIndex != 0)
        {
            try
            {
                Response.Redirect("http://www.jobportal.example/Job/ExamResult/" + drExamID.SelectedItem.Text.Substring(0, drExamID.SelectedItem.Text.IndexOf(",")) + "Exam_SelectedCandidate.xls");
            }
            catch (Exception ex)
            {
                Label1.Visible = true;
                Label1.Text = ex.Message;
            }
        }
        else
        {
            Label1.Visible = true;
            Label1.Text = "&nbsp;Select Exam ID&nbsp;";
        }
    }

    /// <summary>
    /// Sets the exam's start time to now and its end time ViewState["Slot"] hours later; for
    /// example, a Slot value of 2 puts the end two hours after the start. The cast fails when that
    /// ViewState key is missing, and the update commits only when exactly one row changed.
    /// </summary>
    void UpdateExamDetails()
    {
        int testexamduration = (int)this.ViewState["Slot"];
        string myConnectionCommon = GlobalConnection.common();
        SqlConnection SCon = new SqlConnection(myConnectionCommon);
        SqlCommand SCmd = null;
        SqlTransaction STran = null;
        try
        {
            SCon.Open();
            STran = SCon.BeginTransaction();

            // Both times are placed into the SQL text with DateTime's current-culture formatting,
            // so the database has to accept that date format when it converts them.
            string UpdateExamDetails = "update JobExamDetails set ExamStartTime='" + DateTime.Now + "',ExamEndTime='" + DateTime.Now.AddHours(testexamduration) + "' where ExamID=@ExamID";
            SCmd = new SqlCommand(UpdateExamDetails, SCon);
            SCmd.Parameters.AddWithValue("@ExamID", drExamID.SelectedItem.Text);
            SCmd.Transaction = STran;
            int Update = SCmd.ExecuteNonQuery();
            if (Update == 1)
            {
                STran.Commit();
            }
            else
            {
                STran.Rollback();
            }
        }
        catch (Exception ex)
        {
            STran.Rollback();
            Label1.Visible = true;
            Label1.Text = ex.Message;

        }
        finally
        {
            SCon.Close();
            SCon.Dispose();
            SCmd.Dispose();
            STran.Dispose();
        }
    }

    /// <summary>
    /// Same check and redirect as CompanyMailingSystem, reached through a separate link.
    /// </summary>
    protected void lnkMailing_Click(object sender, EventArgs e)
    {
        CheckForOnlineExam();
        if (this.ViewState["PayableForExam"].ToString() == "1")
        {
            Response.Redirect("CompanyMailingSystem.aspx", true);
        }
        else
        {
            Label1.Visible = true;
            Label1.Text = "&nbsp;Please Fill Up Online Exam Form First&nbsp;";
        }
    }
    /// <summary>
    /// Like ViewCandidateDetails, but the mode 1 parameters go into the URL as plain query values
    /// instead of through enc.Encrypt.
    /// </summary>
    protected void lnkViewCanDetails_Click(object sender, EventArgs e)
    {
        CheckForOnlineExam();
        string JobID = fetch_jobid();
        string ExamDate = fetch_examdate();
        if (drAllExamID.SelectedIndex != 0)
        {
            Response.Redirect("http://www.jobportal.example/Job/OnlineExamSystem/Company_login.aspx?a=" + Session["comuid"].ToString() + "&mode=1&examid=" + drAllExamID.SelectedItem.Text + "&jobid=" + JobID + "&examdate=" + ExamDate + "&comname=" + this.ViewState["CompanyName"].ToString() + "", true);
        }
    }
    /// <summary>
    /// Opens the external exam system in mode 2 with plain query values, and only when
    /// CheckForOnlineExam has just set PayableForExam to "1".
    /// </summary>
    protected void lnkRecentExam_Click(object sender, EventArgs e)
    {
        CheckForOnlineExam();
        if (this.ViewState["PayableForExam"].ToString() == "1")
        {
            Response.Redirect("http://www.jobportal.example/Job/OnlineExamSystem/Company_login.aspx?a=" + Session["comuid"].ToString() + "&mode=2&comname=" + this.ViewState["CompanyName"].ToString() + "", true);
        }
        else
        {
            Label1.Visible = true;
            Label1.Text = "&nbsp;Please Fill Up Online Exam Form First&nbsp;";
        }
    }
    /// <summary>
    /// Opens the external exam system in mode 3 with plain query values once a job id and an exam
    /// date are found; the UrlEncode object created here is not used for the URL.
    /// </summary>
    protected void lnkExamControls_Click(object sender, EventArgs e)
    {
        string JobID = fetch_jobid();

        string ExamDate = fetch_examdate();

        UrlEncode Enc = new UrlEncode();
        string FInalUrl1 = "?a=" + Session["comuid"].ToString() + "&mode=3&examid=" + drAllExamID.SelectedItem.Text + "&jobid=" + JobID + "&examdate=" + ExamDate + "&comname=" + this.ViewState["CompanyName"].ToString() + "";

        if (JobID != "" && ExamDate != "")
        {
            Response.Redirect("http://www.jobportal.example/Job/OnlineExamSystem/Company_login.aspx" + FInalUrl1 + "", true);
        }
    }
    protected void lnkStartExam_Click(object sender, EventArgs e)
    {
        drExamID.Enabled = true;
    }
    /// <summary>
    /// Items 1 to 4 send the company to PaymentReceipt.aspx with an encrypted parameter string.
    /// Items 1 and 2 pass the item text as the type, and item 2 also sets the Exam session flag.
    /// Items 3 and 4 put "jid" in front of the text, so an item text of "X" becomes type=jidX; the
    /// placeholder does nothing.
    /// </summary>
    protected void drBillType_SelectedIndexChanged(object sender, EventArgs e)
    {
        if (drBillType.SelectedIndex == 1)
        {
            string Para1 = "PayeeID=" + Session["comuid"].ToString() + "&mode=1&type=" + drBillType.SelectedItem.Text + "";
            string Enc = enc.Encrypt(Para1);

            Response.Redirect("PaymentReceipt.aspx?SXDWScb_7sqsXw_cvbD=" + Enc, true);
        }
        else if (drBillType.SelectedIndex == 2)
        {

            string Para1 = "PayeeID=" + Session["comuid"].ToString() + "&mode=1&type=" + drBillType.SelectedItem.Text + "";
            string Enc = enc.Encrypt(Para1);
            Session["Exam"] = "1";
            Response.Redirect("PaymentReceipt.aspx?SXDWScb_7sqsXw_cvbD=" + Enc, true);
        }
        else if (drBillType.SelectedIndex == 3)
        {
            string Para1 = "PayeeID=" + Session["comuid"].ToString() + "&mode=1&type=jid" + drBillType.SelectedItem.Text + "";
            string Enc = enc.Encrypt(Para1);
            Response.Redirect("PaymentReceipt.aspx?SXDWScb_7sqsXw_cvbD=" + Enc, true);
        }
        else if (drBillType.SelectedIndex == 4)
        {
            string Para1 = "PayeeID=" + Session["comuid"].ToString() + "&mode=1&type=jid" + drBillType.SelectedItem.Text + "";
            string Enc = enc.Encrypt(Para1);
            Response.Redirect("PaymentReceipt.aspx?SXDWScb_7sqsXw_cvbD=" + Enc, true);

        }
    }

    /// <summary>
    /// Reads CanStartSlot for the selected exam and slot, and returns it, or "" when the query
    /// throws. The slot key is the first six characters of the slot item text, trimmed, so "Slot01
    /// (Start Time: ...)" gives "Slot01"; text shorter than six characters makes Substring throw.
    /// </summary>
    string CanStartExam()
    {
        string CanStartSlot = "";
        string myConnectionCommon = GlobalConnection.common();
        SqlConnection SCon = new SqlConnection(myConnectionCommon);
        SqlCommand SCmd = null;
        try
        {
            SCon.Open();
            string Slot = "select CanStartSlot from ExamSchedule where ExamID=@ExamID and NoOfSlot=@NoOfSlot";
            SCmd = new SqlCommand(Slot, SCon);
            SCmd.Parameters.AddWithValue("@ExamID", drAllExamID.SelectedItem.Text);
            SCmd.Parameters.AddWithValue("@NoOfSlot", drSlotNumber.SelectedItem.Text.Substring(0, 6).Trim());
            CanStartSlot = (string)SCmd.ExecuteScalar();
        }
        catch (Exception ex)
        {
            Label1.Visible = true;
            Label1.Text = ex.Message;
        }
        finally
        {
            SCon.Close();
            SCon.Dispose();
            SCmd.Dispose();
        }
        return CanStartSlot;
    }

    /// <summary>
    /// Starts the selected exam slot when CanStartExam returns "1". A slot-details row is inserted
    /// through sp_insert_into_slot_details and the ExamSchedule slot is marked SlotStatus '1', both
    /// in one transaction; on success the slot is removed from the list and the list is rebuilt.
    /// </summary>
    protected void drSlotNumber_SelectedIndexChanged(object sender, EventArgs e)
    {
        if (drSlotNumber.SelectedIndex != 0)
        {
            if (CanStartExam() == "1")
            {
                // Called here for its Label1 message when no exam is selected; the date string it
                // returns is not kept.
                ShowExamIDWhichCanStart();
                string myConnectionCommon = GlobalConnection.common();

                SqlConnection SCon = new SqlConnection(myConnectionCommon);
                string ExamDate = "";
                string StartTime = "";
                string strStartTime = "";
                string EndTime = "";
                string strEndTime = "";

                SqlCommand SCmd = null;
                SqlTransaction STran = null;
                SqlDataAdapter da = null;
                DataSet ds = null;

                try
                {
                    SCon.Open();
                    string SelectTime = "select b.SlotDate,a.TimeSlot from Exam_SlotTImeDetails a,Exam_SlotDetails b where b.ExamID=@ExamID and b.SelectedSlot=@SelectedSlot and a.SlotNo=b.SlotNo ";
                    SCmd = new SqlCommand(SelectTime, SCon);
                    SCmd.Parameters.AddWithValue("@ExamID", drAllExamID.SelectedItem.Text);
                    SCmd.Parameters.AddWithValue("@SelectedSlot", drSlotNumber.SelectedItem.Text);
                    SCmd.CommandType = CommandType.Text;
                    da = new SqlDataAdapter();
                    ds = new DataSet();
                    da.SelectCommand = SCmd;
                    da.Fill(ds);
                    // The slot's date and time range are cut into local strings here, while the
                    // procedure below receives the current time instead. The cuts assume text like
                    // "09:00AM - 10:00AM": the first seven characters give the start, and the text
                    // two places after the dash gives "10:00AM".
                    if (ds.Tables[0].Rows.Count > 0)
                    {
                        ExamDate = ds.Tables[0].Rows[0]["SlotDate"].ToString();
                        StartTime = ds.Tables[0].Rows[0]["TimeSlot"].ToString();
                        strStartTime = StartTime.Substring(0, 7);

                        string strConStartTime = ExamDate + " " + strStartTime;

                        EndTime = StartTime.Substring(StartTime.IndexOf("-") + 2);

                        string strConEndTime = ExamDate + " " + EndTime;
                    }
                    STran = SCon.BeginTransaction();

                    SCmd = new SqlCommand("sp_insert_into_slot_details", SCon);
                    SCmd.CommandType = CommandType.StoredProcedure;
                    SCmd.Transaction = STran;

                    SqlParameter p_ExamID = SCmd.Parameters.Add("@ExamID", SqlDbType.VarChar, 50);
                    p_ExamID.Value = drAllExamID.SelectedItem.Text;

                    SqlParameter p_SlotNo = SCmd.Parameters.Add("@SlotNo", SqlDbType.VarChar, 50);
                    // SelectedValue is the item's value field rather than its display text, so the
                    // slot number sent here can differ from the text used for the other lookups.
                    p_SlotNo.Value = drSlotNumber.SelectedValue;

                    SqlParameter p_SlotStartTime = SCmd.Parameters.Add("@SlotStartTime", SqlDbType.DateTime, 8);
                    p_SlotStartTime.Value = DateTime.Now;

                    SqlParameter p_SlotEndTime = SCmd.Parameters.Add("@SlotEndTime", SqlDbType.DateTime, 8);
                    // The slot window runs from now to one hour later, which matches the one-hour
                    // duration in the success message.
                    p_SlotEndTime.Value = DateTime.Now.AddHours(1);

                    SqlParameter p_SlotStatus = SCmd.Parameters.Add("@SlotStatus", SqlDbType.VarChar, 50);
                    p_SlotStatus.Value = "0";

                    int InsertSlotDetails = SCmd.ExecuteNonQuery();
                    // ExecuteNonQuery on a stored procedure returns the rows it reports; if the
                    // procedure sets NOCOUNT ON it returns -1, and this path rolls back.
                    if (InsertSlotDetails == 1)
                    {
                        string UpdateExamSchedule = "update ExamSchedule set SlotStatus='1' where ExamID=@ExamID and NoOfSlot=@NoOfSlot";
                        SCmd = new SqlCommand(UpdateExamSchedule, SCon);
                        SCmd.Parameters.AddWithValue("@ExamID", drAllExamID.SelectedItem.Text);
                        // This key is the first seven characters of the item text, e.g. "Slot01 "
                        // with a trailing space; SQL Server ignores trailing spaces when it
                        // compares strings with =, so it matches "Slot01".
                        SCmd.Parameters.AddWithValue("@NoOfSlot", drSlotNumber.SelectedItem.Text.Substring(0, 7));
                        SCmd.Transaction = STran;
                        int UpdateSchedule = SCmd.ExecuteNonQuery();
                        if (UpdateSchedule == 1)
                        {
                            STran.Commit();
                            lblExamShcedule.Visible = true;
                            lblExamShcedule.Text = "&nbsp;Exam Started Successully For" + drSlotNumber.SelectedItem.Text + ".Duration One(1) Hour&nbsp;";
                            drSlotNumber.Items.RemoveAt(drSlotNumber.SelectedIndex);
                            // Rebinding lists only slots with SlotStatus 0, so the slot just
                            // started does not come back.
                            ViewSlotNumbers();
                        }
                        else
                        {
                            STran.Rollback();
                            lblExamShcedule.Visible = true;
                            lblExamShcedule.Text = "";
                            lblExamShcedule.Text = "&nbsp;Please Try Again&nbsp;";
                        }
                    }
                    else
                    {
                        STran.Rollback();
                        lblExamShcedule.Visible = true;
                        lblExamShcedule.Text = "";
                    }

                }
                catch (SqlException SQLex)
                {
                    STran.Rollback();
                    if (SQLex.Number == 2627)
                    {
                        //Exam Already Started(Primary Key Constraint With Error Number 2627
                        Label1.Visible = true;
                        Label1.Text = "&nbsp;Exam Already Started Or Exam Going On&nbsp;";
                    }
                    else
                    {
                        Label1.Visible = true;
                        Label1.Text = SQLex.Message;
                    }

                }
                catch (Exception ex)
                {
                    STran.Rollback();
                    Label1.Visible = true;
                    Label1.Text = ex.Message;
                }
                finally
                {
                    SCon.Close();
                    SCon.Dispose();
                    SCmd.Dispose();

                    STran.Dispose();
                }
            } //canstart=1
            else
            {
                Label1.Visible = true;
                Label1.Text = "&nbsp;Permission From The Administrator Not Approved.Please Contact Us.&nbsp;";
            }
        }//selectedindex!=0
        else
        {
            Label1.Visible = true;
            Label1.Text = "&nbsp;Select Slot Number&nbsp;";
        }
    }
    protected void lnkConfigureExam_Click(object sender, EventArgs e)
    {
        Response.Redirect("ConfigureOnlineExam.aspx");
    }
    protected void lnkComExam_Click1(object sender, EventArgs e)
    {
        Response.Redirect("ExaminationForm.aspx");
    }

    /// <summary>
    /// Order matters: ExamProcess must write ViewState["ExamStatus"] before it is read below.
    /// Status codes 1 to 5 each show a checklist, and every lower code lists the same items as the
    /// code above it plus one more; any other status, such as "6", leaves lblExamShcedule as it
    /// was.
    /// </summary>
    protected void drAllExamID_SelectedIndexChanged(object sender, EventArgs e)
    {
        if (drAllExamID.SelectedIndex != 0)
        {
            ViewSlotNumbers();
            ShowExamControls();
            ExamProcess();

            string Status = (string)ViewState["ExamStatus"];

            if (Status == "3")
            {
                lblExamShcedule.Visible = true;
                lblExamShcedule.Text = "1) You Have Not Filled Up Exam Schedule&nbsp;&nbsp;&nbsp;<br>2) You Have Not Select Any Candidate For Exam&nbsp;&nbsp;&nbsp;<br>3) You Have Not Create Your Question Set";

            }
            else if (Status == "4")
            {
                lblExamShcedule.Visible = true;
                lblExamShcedule.Text = "1) You Have Not Select Any Candidate For Exam&nbsp;&nbsp;&nbsp;<br>2) You Have Not Create Your Question Set";

            }
            else if (Status == "5")
            {
                lblExamShcedule.Visible = true;
                lblExamShcedule.Text = "1) You Have Not Create Your Question Set";

            }
            else if (Status == "2")
            {
                lblExamShcedule.Visible = true;
                lblExamShcedule.Text = "1) No Payment Regarding This Exam&nbsp;&nbsp;&nbsp;<br>2) You Have Not Filled Up Exam Schedule&nbsp;&nbsp;&nbsp;<br>3) You Have Not Select Any Candidate For Exam&nbsp;&nbsp;&nbsp;<br>4) You Have Not Create Your Question Set";

            }
            else if (Status == "1")
            {
                lblExamShcedule.Visible = true;
                lblExamShcedule.Text = "1) Pending For Admin Permission&nbsp;&nbsp;&nbsp;<br>2) No Payment Regarding This Exam&nbsp;&nbsp;&nbsp;<br>3) You Have Not Filled Up Exam Schedule&nbsp;&nbsp;&nbsp;<br>4) You Have Not Select Any Candidate For Exam&nbsp;&nbsp;&nbsp;<br>5) You Have Not Create Your Question Set";

            }
        }
        else
        {
            Label1.Visible = true;
            Label1.Text = "&nbsp;Please Select Exam ID&nbsp;";
            lblExaminationControls.Enabled = false;
            lnkExaminationControls.Enabled = false;
            lnkMailingSystem.Enabled = false;
            lnkViewCandidateDetails.Enabled = false;
            lnkStopReceivingApplication.Enabled = false;
            lnkViewExamResult.Enabled = false;
            lblExamShcedule.Visible = false;

            lblExaminationControls.ForeColor = System.Drawing.Color.LightGray;
            lnkExaminationControls.ForeColor = System.Drawing.Color.LightGray;
            lnkMailingSystem.ForeColor = System.Drawing.Color.LightGray;
            lnkViewCandidateDetails.ForeColor = System.Drawing.Color.LightGray;
            lnkStopReceivingApplication.ForeColor = System.Drawing.Color.LightGray;
            lnkViewExamResult.ForeColor = System.Drawing.Color.LightGray;
        }
    }
    /// <summary>
    /// Exports and deletes results only when both an exam and a format are chosen. The report ends
    /// the response, so the two dropdown resets run only when getExamDataHTMLReport returns without
    /// ending it.
    /// </summary>
    protected void drp_backupformat_SelectedIndexChanged(object sender, EventArgs e)
    {
        if (drExamID.SelectedIndex != 0)
        {
            if (drp_backupformat.SelectedIndex != 0)
            {
                getExamDataHTMLReport();
                drExamID.SelectedIndex = 0;
                drp_backupformat.SelectedIndex = 0;
            }
            else
            {
                Label1.Text = "Please Select BackUp Format";
                Label1.Visible = true;
            }
        }
        else
        {
            Label1.Text = "Please Select ExamID For Back Up";
            Label1.Visible = true;
        }
    }
    protected void lnkInterview_Click(object sender, EventArgs e)
    {
        SearchCandidate();
    }
    /// <summary>
    /// JobType 0 and 1 choose between the general and the hot job upload forms on the same page.
    /// </summary>
    protected void lnkGeneralJob_Click(object sender, EventArgs e)
    {
        Response.Redirect("JobUpload.aspx?JobType=0");
    }
    protected void lnkHotJob_Click(object sender, EventArgs e)
    {
        Response.Redirect("JobUpload.aspx?JobType=1");
    }
    protected void lnkEditCompanyInformation_Click(object sender, EventArgs e)
    {
        Response.Redirect("CompanyUpdatePage.aspx");
    }
    protected void lnkViewUploadedJob_Click(object sender, EventArgs e)
    {
        Response.Redirect("CompanyUploadedJobView.aspx");
    }
    protected void lnkUpdateLogo_Click(object sender, EventArgs e)
    {
        RemoveChangeLogo();
    }
    protected void lnkBillingInfo_Click(object sender, EventArgs e)
    {
        drBillType.Visible = true;
        drBillType.Focus();
    }
    protected void lnkOnilneExamForm_Click(object sender, EventArgs e)
    {
        Response.Redirect("ExaminationForm.aspx");
    }
    protected void lnkPayFOrOnlineExam_Click(object sender, EventArgs e)
    {
        Session["Exam"] = "1";
        Response.Redirect("CompanyExamControl.aspx");
    }
    /// <summary>
    /// Opens the contact page with status value "1c".
    /// </summary>
    protected void lnkReportProblem(object sender, EventArgs e)
    {
        Response.Redirect("Contact.aspx?status=1c");
    }
    protected void lnkChangePass_Click(object sender, EventArgs e)
    {
        Response.Redirect("CompanyPasswordChange.aspx");
    }
    /// <summary>
    /// Shows the backup dropdowns and fills drExamID with items in "ExamID,slot,ComUid" form, which
    /// the backup format and result handlers split at their commas.
    /// </summary>
    protected void lnkBackUpExamResult_Click(object sender, EventArgs e)
    {
        drExamID.Visible = true;
        drp_backupformat.Visible = true;
        SelectStoppedExamID();
    }
    protected void lnkExaminationControls_Click(object sender, EventArgs e)
    {
        ExamControls();
    }
    protected void lnkMailingSystem_Click(object sender, EventArgs e)
    {
        CompanyMailingSystem();
    }
    protected void lnkViewCandidateDetails_Click(object sender, EventArgs e)
    {
        ViewCandidateDetails();
    }
    protected void lnkStopReceivingApplication_Click(object sender, EventArgs e)
    {
        StopReceivingApplication();
    }
    /// <summary>
    /// Runs RecentExam, which opens the external exam system in mode 2 with encrypted parameters
    /// and does not check the selection.
    /// </summary>
    protected void lnkViewExamResult_Click(object sender, EventArgs e)
    {
        RecentExam();
    }
    /// <summary>
    /// Sends the company to PaymentMode.aspx with its id under query key "id".
    /// </summary>
    protected void lnkRenewAccount_Click(object sender, EventArgs e)
    {
        ModalPage();
    }
    protected void lnkViewAccInfo_Click(object sender, EventArgs e)
    {
        Response.Redirect("CompanyAccountInfo.aspx");
    }

}
