/*
 * Each test seeds companies and exams with the Site helpers, opens the account page as that
 * company through a new Browser, then asserts on the returned HTML, the redirect Location or a
 * value read back with Site.Scalar.
 */
using Xunit;

// J1 and J2: opening the account page, and the account expiry that runs on every load.
[Collection("site")]
public class AccountPageTests
{
    [Fact]
    public void OpeningThePageWelcomesTheCompanyAndListsItsExams()
    {
        string company = Site.Company("Acme Ltd", logo: "images/acme.png");
        // An exam made with code 3 must be listed as a plain option, and one made with code 2 as a
        // disabled option.
        string ready = Site.Exam(company, "3"), unpaid = Site.Exam(company, "2");
        var page = new Browser().Open(company);

        Assert.Contains($"Welcome, Acme Ltd ({company})", page.Body);
        Assert.Contains("src=\"images/acme.png\"", page.Body);
        Assert.Contains($"<option value=\"{ready}\">{ready}</option>", page.Options("drAllExamID"));
        Assert.Contains($"<option value=\"{unpaid}\" disabled=\"disabled\">", page.Options("drAllExamID"));
        // Before any exam is chosen, the mailing link renders disabled.
        Assert.Contains("<a id=\"lnkMailingSystem\" class=\"aspNetDisabled\"", page.Body);

        // A company made without a logo must not get the logo image element.
        var noLogo = new Browser().Open(Site.Company("Plain Co"));
        Assert.DoesNotContain("id=\"ImgComLogo\"", noLogo.Body);
    }

    [Fact]
    public void WithoutCompanyOrSessionThePageSendsHome()
    {
        // Opening with no company gives a redirect to the home page instead of a body.
        Assert.Equal("/Home.aspx", new Browser().Open(null).Location);
    }

    [Fact]
    public void AnAccountPaidLongerAgoThanItsDaysIsNoLongerPayable()
    {
        // Paid 31 days ago with 30 days turns PayableUser to 0; paid today stays 1, and "No
        // Payment" with 0 days also stays 1.
        string today = DateTime.Today.ToString("dd/MM/yyyy"), ago = DateTime.Today.AddDays(-31).ToString("dd/MM/yyyy");
        string expired = Site.Company("Old Co", paymentDate: ago, days: 30);
        string current = Site.Company("New Co", paymentDate: today, days: 30);
        string unpaid = Site.Company("Free Co", paymentDate: "No Payment", days: 0);
        foreach (string company in new[] { expired, current, unpaid }) new Browser().Open(company);

        Assert.Equal("0", Site.Scalar("select PayableUser from JobLogInC where ID=@p0", expired));
        Assert.Equal("1", Site.Scalar("select PayableUser from JobLogInC where ID=@p0", current));
        Assert.Equal("1", Site.Scalar("select PayableUser from JobLogInC where ID=@p0", unpaid));
    }
}
