/*
 * Checks where each menu link of the account page leads: each test seeds a company, opens the page
 * through a new Browser, posts back one link and compares the redirect Location, the body or
 * stored values.
 */
using Xunit;

// J3 to J15: the links of the menu.
[Collection("site")]
public class MenuTests
{
    [Fact]
    public void SearchingCandidatesNeedsAPaidAndActivatedAccount()
    {
        // A company made with defaults may search candidates.
        Assert.Equal("/Company_CandidateResumeShow.aspx", new Browser().Open(Site.Company("Paid Co")).PostBack("lnkInterview").Location);
        // Unpaid or inactive accounts get no redirect; the body offers the payment link with the
        // activation message.
        foreach (string company in new[] { Site.Company("Unpaid Co", payable: "0"), Site.Company("Inactive Co", activated: "0") })
        {
            var page = new Browser().Open(company).PostBack("lnkInterview");
            Assert.Null(page.Location);
            Assert.Contains($"<a href=PaymentMode.aspx?id='{company}'>", page.Body);
            Assert.Contains("Please Activate Your Account For This Facility.", page.Body);
        }
    }

    [Fact]
    public void EachMenuLinkSendsToItsPage()
    {
        string company = Site.Company("Menu Co");
        var links = new Dictionary<string, string>
        {
            ["lnkGeneralJob"] = "/JobUpload.aspx?JobType=0",
            ["lnkHotJob"] = "/JobUpload.aspx?JobType=1",
            ["lnkEditCompanyInformation"] = "/CompanyUpdatePage.aspx",
            ["lnkViewUploadedJob"] = "/CompanyUploadedJobView.aspx",
            ["lnkOnilneExamForm"] = "/ExaminationForm.aspx",
            ["lnkPayFOrOnlineExam"] = "/CompanyExamControl.aspx",
            ["lnkConfigureExam"] = "/ConfigureOnlineExam.aspx",
            ["lnkReport"] = "/Contact.aspx?status=1c",
            ["lnkChangePass"] = "/CompanyPasswordChange.aspx",
            ["lnkRenewAccount"] = "/PaymentMode.aspx?id=" + company,
            ["lnkViewAccInfo"] = "/CompanyAccountInfo.aspx",
        };
        // A fresh Browser for each link keeps one postback's redirect from affecting the next.
        foreach (var link in links)
            Assert.Equal(link.Value, new Browser().Open(company).PostBack(link.Key).Location);
    }

    [Fact]
    public void UpdatingTheLogoDeletesTheOldOne()
    {
        // A unique file name keeps runs from sharing a logo file.
        string file = $"logo-{Guid.NewGuid():N}.png";
        File.WriteAllText(Path.Combine(Site.Root, "src", file), "png");
        string company = Site.Company("Logo Co", logo: file);

        // The first click clears CompanyLogo, deletes the file and goes to the update page.
        Assert.Equal("/CompanyUpdatePage.aspx", new Browser().Open(company).PostBack("lnkUpdateLogo").Location);
        Assert.Equal("", Site.Scalar("select CompanyLogo from JobMasterC where ID=@p0", company));
        Assert.False(File.Exists(Path.Combine(Site.Root, "src", file)));

        // With no logo left, the same link passes the company as comuid.
        Assert.Equal("/CompanyUpdatePage.aspx?comuid=" + company, new Browser().Open(company).PostBack("lnkUpdateLogo").Location);
    }

    [Fact]
    public void EachBillTypeSendsToItsEncryptedReceipt()
    {
        string company = Site.Company("Bill Co");
        string[] types = { "Registration", "OnlineExam", "jidGeneralJob", "jidHotJob" };
        // Options 1 to 4 are picked, skipping option 0, and option n must decrypt to the bill type
        // at index n - 1.
        for (int index = 1; index <= 4; index++)
        {
            var page = new Browser().Open(company).PostBack("lnkBillingInfo");
            var options = System.Text.RegularExpressions.Regex.Matches(page.Options("drBillType"), "<option value=\"([^\"]*)\"");
            page.Select("drBillType", options[index].Groups[1].Value);
            Assert.StartsWith("/PaymentReceipt.aspx?SXDWScb_7sqsXw_cvbD=", page.Location);
            Assert.Equal($"PayeeID={company}&mode=1&type={types[index - 1]}", Site.Decrypt(page.Location));
        }
    }
}
