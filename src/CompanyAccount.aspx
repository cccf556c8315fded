<%@ Page Language="C#" AutoEventWireup="true" CodeFile="CompanyAccount.aspx.cs" Inherits="CompanyAccount" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>Company Account</title>
</head>
<body>
    <form id="form1" runat="server">
        <h2><asp:Label ID="lblWelComeCompany" runat="server" /></h2>
        <asp:Image ID="ImgComLogo" runat="server" AlternateText="Company Logo" />
        <p><asp:Label ID="Label1" runat="server" Visible="false" /></p>
        <ul>
            <li><asp:LinkButton ID="lnkInterview" runat="server" Text="Search Candidates" OnClick="lnkInterview_Click" /></li>
            <li><asp:LinkButton ID="lnkGeneralJob" runat="server" Text="Post General Job" OnClick="lnkGeneralJob_Click" /></li>
            <li><asp:LinkButton ID="lnkHotJob" runat="server" Text="Post Hot Job" OnClick="lnkHotJob_Click" /></li>
            <li><asp:LinkButton ID="lnkEditCompanyInformation" runat="server" Text="Edit Company Information" OnClick="lnkEditCompanyInformation_Click" /></li>
            <li><asp:LinkButton ID="lnkViewUploadedJob" runat="server" Text="View Uploaded Jobs" OnClick="lnkViewUploadedJob_Click" /></li>
            <li><asp:LinkButton ID="lnkUpdateLogo" runat="server" Text="Update Logo" OnClick="lnkUpdateLogo_Click" /></li>
            <li><asp:LinkButton ID="lnkBillingInfo" runat="server" Text="Billing Information" OnClick="lnkBillingInfo_Click" />
                <asp:DropDownList ID="drBillType" runat="server" Visible="false" AutoPostBack="true" OnSelectedIndexChanged="drBillType_SelectedIndexChanged">
                    <asp:ListItem Value="0">Select Bill Type</asp:ListItem>
                    <asp:ListItem>Registration</asp:ListItem>
                    <asp:ListItem>OnlineExam</asp:ListItem>
                    <asp:ListItem>GeneralJob</asp:ListItem>
                    <asp:ListItem>HotJob</asp:ListItem>
                </asp:DropDownList></li>
            <li><asp:LinkButton ID="lnkOnilneExamForm" runat="server" Text="Online Exam Form" OnClick="lnkOnilneExamForm_Click" /></li>
            <li><asp:LinkButton ID="lnkPayFOrOnlineExam" runat="server" Text="Pay For Online Exam" OnClick="lnkPayFOrOnlineExam_Click" /></li>
            <li><asp:LinkButton ID="lnkConfigureExam" runat="server" Text="Configure Online Exam" OnClick="lnkConfigureExam_Click" /></li>
            <li><asp:LinkButton ID="lnkReport" runat="server" Text="Report A Problem" OnClick="lnkReportProblem" /></li>
            <li><asp:LinkButton ID="lnkChangePass" runat="server" Text="Change Password" OnClick="lnkChangePass_Click" /></li>
            <li><asp:LinkButton ID="lnkRenewAccount" runat="server" Text="Renew Account" OnClick="lnkRenewAccount_Click" /></li>
            <li><asp:LinkButton ID="lnkViewAccInfo" runat="server" Text="Account Information" OnClick="lnkViewAccInfo_Click" /></li>
        </ul>
        <h3>Online Exam</h3>
        <asp:DropDownList ID="drAllExamID" runat="server" DataTextField="ExamID" AutoPostBack="true" OnSelectedIndexChanged="drAllExamID_SelectedIndexChanged" />
        <asp:DropDownList ID="drSlotNumber" runat="server" DataTextField="A" Visible="false" AutoPostBack="true" OnSelectedIndexChanged="drSlotNumber_SelectedIndexChanged" />
        <p><asp:Label ID="lblExamShcedule" runat="server" Visible="false" /></p>
        <asp:Label ID="lblExaminationControls" runat="server" Text="Examination Controls" />
        <ul>
            <li><asp:LinkButton ID="lnkExaminationControls" runat="server" Text="Examination Controls" OnClick="lnkExaminationControls_Click" /></li>
            <li><asp:LinkButton ID="lnkMailingSystem" runat="server" Text="Mailing System" OnClick="lnkMailingSystem_Click" /></li>
            <li><asp:LinkButton ID="lnkViewCandidateDetails" runat="server" Text="Candidate Details" OnClick="lnkViewCandidateDetails_Click" /></li>
            <li><asp:LinkButton ID="lnkStopReceivingApplication" runat="server" Text="Stop Receiving Applications" OnClick="lnkStopReceivingApplication_Click" /></li>
            <li><asp:LinkButton ID="lnkViewExamResult" runat="server" Text="Exam Result" OnClick="lnkViewExamResult_Click" /></li>
            <li><asp:LinkButton ID="lnkBackUpExamResult" runat="server" Text="Back Up Exam Results" OnClick="lnkBackUpExamResult_Click" />
                <asp:DropDownList ID="drExamID" runat="server" DataTextField="A" Visible="false" />
                <asp:DropDownList ID="drp_backupformat" runat="server" Visible="false" AutoPostBack="true" OnSelectedIndexChanged="drp_backupformat_SelectedIndexChanged">
                    <asp:ListItem Value="0">Select BackUp Format</asp:ListItem>
                    <asp:ListItem>Word</asp:ListItem>
                    <asp:ListItem>Excel</asp:ListItem>
                    <asp:ListItem>HTML</asp:ListItem>
                </asp:DropDownList></li>
        </ul>
    </form>
</body>
</html>
