<%@ Page Language="C#" Src="~/App_Web_logindefault.aspx.6cb53fb3.cs" Inherits="Login_LoginDefault" AutoEventWireup="true" %>
<%@ Register TagPrefix="ft" Namespace="FTWebControl" Assembly="FT.NetNet" %>
<%@ Register TagPrefix="uc" TagName="VKUC" Src="~/UserControls/VKUC.ascx" %>
<script runat="server">
    /// <summary>
    /// The terms link goes to the configured terms page; a first GET in Hindi shows the captions that choosing Hindi shows.
    /// </summary>
    protected override void OnPreRender(System.EventArgs e) {
        this.aTnC.HRef = this.strTnC;
        if (!this.IsPostBack && this.strSelectedCulture == "hi-IN") {
            this.ddlLanguage_SelectedIndexChanged(this.ddlLanguage, e);
        }
        base.OnPreRender(e);
    }
</script>
<!DOCTYPE html>
<html>
<head runat="server">
<meta charset="utf-8" />
<meta id="RegeneratePeriod" runat="server" http-equiv="refresh" />
<title><ft:FTWebLiteral ID="loginpage" runat="server" /></title>
<%= strCSS %>
<script type="text/javascript" src="../JS/Function.js"></script>
<script type="text/javascript" src="../JS/Login.js"></script>
<script type="text/javascript">var bEncryptPwd = <%= (!bMobileDevice && !bTabDevice) ? "true" : "false" %>;</script>
</head>
<body>
<form id="frmLogin" runat="server">
<input type="hidden" id="hidEncryptPwd" runat="server" />
<input type="hidden" id="hidMACAdress" runat="server" />
<div id="CustArea6" runat="server"></div>
<div id="CustArea1" runat="server"></div>
<div id="CustArea2" runat="server"></div>
<div id="CustArea2a" runat="server"></div>
<div id="CustArea2b" runat="server"></div>
<h2><ft:FTWebLiteral ID="loginheader" runat="server" Text="Login" /></h2>
<p><%= strLoginHeaderText %></p>
<p><ft:FTWebLiteral ID="FTWebLabel0" runat="server" Text="Enter your details to log on." /></p>
<ft:FTWebLabel ID="lblLogonMsg" runat="server" />
<asp:ValidationSummary ID="LoginValidationSummary" runat="server" ShowSummary="false" ShowMessageBox="true" CssClass="err" />
<div id="divLogin" runat="server">
<div class="row"><ft:FTWebLabel ID="lblLanguage" runat="server" CssClass="cap" Text="Language:" Visible="false" /><asp:DropDownList ID="ddlLanguage" runat="server" Visible="false" AutoPostBack="true" OnSelectedIndexChanged="ddlLanguage_SelectedIndexChanged" /></div>
<div style="<%= bXPlazaEnabled ? "" : "display:none" %>"><div id="divMemberId" runat="server" class="row"><ft:FTWebLabel ID="FTWebLabel1" runat="server" CssClass="cap" Text="Member Id" /><input type="text" id="txtGroupID" runat="server" /></div></div>
<div class="row"><ft:FTWebLabel ID="clientid" runat="server" CssClass="cap" Text="User Id" /><input type="text" id="txtClientID" runat="server" /></div>
<div class="row"><ft:FTWebLabel ID="password" runat="server" CssClass="cap" Text="Password" /><input type="password" id="txtPassword" runat="server" autocomplete="off" /><span id="spnPwd" runat="server"></span></div>
<div class="row" style="<%= bVirtualKB ? "" : "display:none" %>"><input type="checkbox" id="chkUseVK" runat="server" onclick="document.getElementById('divVK').style.display = this.checked ? 'block' : 'none';" /><ft:FTWebLiteral ID="FTWebcontrol100" runat="server" /><%= useVKCaption %></div>
<div class="row" style="<%= strShowPasswordFlag == "ON" || strShowPasswordFlag == "Y" ? "" : "display:none" %>"><input type="checkbox" id="chkshowpassword" runat="server" onclick="document.getElementById('txtPassword').type = this.checked ? 'text' : 'password';" /><ft:FTWebLiteral ID="FTWebLiteral102" runat="server" Text="Show Password" /></div>
<div class="row"><input type="checkbox" id="chkRememberMyId" runat="server" /><ft:FTWebLiteral ID="FTWebcontrol101" runat="server" /><%= rememberidCaption %></div>
<input type="hidden" id="hidDefaultLoginMode" runat="server" />
<div id="divAppMode" runat="server" visible="false" class="row"><span class="cap"><ft:FTWebLiteral ID="appm" runat="server" /><%= appmodeCaption %></span><input type="radio" id="rRefresh" name="AppMode" runat="server" /><%= refreshCaption %> <input type="radio" id="rStream" name="AppMode" runat="server" /><%= streamCaption %></div>
<div id="dvUseProxy" runat="server" class="row"><ft:FTWebLabel ID="FTWebLabel2" runat="server" CssClass="cap" Text="Use Proxy" /><input type="checkbox" id="chkUseProxy" runat="server" onclick="document.getElementById('divProxy').style.display = this.checked ? 'block' : 'none';" /></div>
<div id="divProxy" runat="server">
<div class="row"><ft:FTWebLabel ID="proxyIp" runat="server" CssClass="cap" Text="Proxy IP : Port" /><input type="text" id="txtProxyIP" runat="server" maxlength="15" /> : <input type="text" id="txtProxyPort" runat="server" maxlength="5" size="5" /></div>
<div class="row"><ft:FTWebLabel ID="proxyUid" runat="server" CssClass="cap" Text="Proxy User Id" /><input type="text" id="txtProxyUid" runat="server" /></div>
<div class="row"><ft:FTWebLabel ID="proxyPwd" runat="server" CssClass="cap" Text="Proxy Password" /><input type="password" id="txtProxyPwd" runat="server" /></div>
<div class="row"><span style="<%= strActiveXFlag == "ON" ? "" : "display:none" %>"><input type="checkbox" id="chkUseActiveX" runat="server" /><ft:FTWebLabel ID="FTWebLabel3" runat="server" Text="Use ActiveX" /></span>
<input type="checkbox" id="chkRememberProxy" runat="server" /><ft:FTWebLabel ID="FTWebLabel4" runat="server" Text="Remember proxy settings" /></div>
<ft:FTWebLabel ID="FTWebLabel5" runat="server" Text="The proxy password is never remembered." />
</div>
<div id="divTnC" runat="server" class="row" style="display:none"><input type="checkbox" id="chkTnC" runat="server" onserverchange="chkTnC_Click" onclick="__doPostBack('chkTnC','')" /><ft:FTWebLiteral ID="FTWebLabelTnC" runat="server" /> <a id="aTnC" runat="server" target="_blank">Terms and Conditions</a></div>
<ft:FTWebRequiredFieldValidator ID="rfvGroupId" runat="server" ControlToValidate="txtGroupID" Display="None" ErrorMessage="Please enter Member Id" />
<ft:FTWebRegularExpressionValidator ID="revGroupId" runat="server" ControlToValidate="txtGroupID" Display="None" ValidationExpression="^[0-9A-Za-z]+$" ErrorMessage="Member Id contains invalid characters" />
<ft:FTWebRequiredFieldValidator ID="rfvClientId" runat="server" ControlToValidate="txtClientID" Display="None" ErrorMessage="Please enter User Id" />
<ft:FTWebRequiredFieldValidator ID="rfvPassword" runat="server" ControlToValidate="txtPassword" Display="None" ErrorMessage="Please enter Password" />
<ft:FTWebRegularExpressionValidator ID="revClientId" runat="server" ControlToValidate="txtClientID" Display="None" ValidationExpression="^[0-9A-Za-z]+$" ErrorMessage="User Id contains invalid characters" />
<ft:FTWebRegularExpressionValidator ID="revPassword" runat="server" ControlToValidate="txtPassword" Display="None" ErrorMessage="Password is not valid" />
<ft:FTWebRegularExpressionValidator ID="revProxyIP" runat="server" ControlToValidate="txtProxyIP" Display="None" ValidationExpression="^\d{1,3}(\.\d{1,3}){3}$" ErrorMessage="Please enter a valid Proxy IP" />
<ft:FTWebRegularExpressionValidator ID="revProxyPort" runat="server" ControlToValidate="txtProxyPort" Display="None" ValidationExpression="^\d{1,5}$" ErrorMessage="Please enter a valid Proxy Port" />
<div id="divLoginButtons" runat="server" class="row">
<div id="divJSEnabled" runat="server"><noscript>Please enable JavaScript to log on.</noscript></div>
<ft:FTWebButton ID="btnLogon" runat="server" Text="Log On" OnClick="btnLogon_Click" OnClientClick="return LogonClick();" />
<ft:FTWebButton ID="btnClear" runat="server" Text="Clear" OnClick="btnClear_Click" CausesValidation="false" />
</div>
<div id="divUserGuide" runat="server" class="row">
<ft:FTWebHyperLink ID="ChangePassword" runat="server" Text="Change Password" />
<ft:FTWebHyperLink ID="ForgotPassword" runat="server" Text="Forgot Password" />
<ft:FTWebHyperLink ID="LoginFAQ" runat="server" Text="Login FAQ" Visible="false" />
<div id="divNewReg" runat="server" style="display:none"><ft:FTWebHyperLink ID="NewRegistration" runat="server" Text="New Registration" NavigateUrl="#" /></div>
</div>
<div id="divVK" style="display:<%= bVirtualKB && chkUseVK.Checked ? "block" : "none" %>"><uc:VKUC ID="VKUC2" runat="server" /></div>
<div id="CustArea3" runat="server"></div>
</div>
<div id="divForceLogin" runat="server" style="display:none">
<p>Do you want to log out the other session and log on?</p>
<ft:FTWebButton ID="btnYes" runat="server" Text="Yes" OnClick="btnYes_Click" ValidationGroup="ForceLogin" />
<ft:FTWebButton ID="btnNo" runat="server" Text="No" OnClick="btnNo_Click" CausesValidation="false" />
<div id="divForceLoginButton" runat="server"></div>
</div>
<div id="divSecondLevelAuth" runat="server" style="display:none">
<table>
<tr><td id="lblOtp1" runat="server"><%= strOtpCaption %></td><td><input type="text" id="txtOtp1" runat="server" autocomplete="off" /> <ft:FTWebButton ID="btnAuthenticate" runat="server" Text="Authenticate" OnClick="btnAuthenticate_Click" CausesValidation="false" /></td></tr>
<tr><td colspan="2"><%= strOtpMsg %><br /><%= strCipherOtpMsg %></td></tr>
<tr><td id="divSynch" runat="server" colspan="2"><ft:FTWebLiteral ID="clickhere" runat="server" Text="To synchronize your token" /> <asp:LinkButton ID="btnClickHere" runat="server" OnClick="btnClickHere_Click" CausesValidation="false">click here</asp:LinkButton></td></tr>
<tr id="divSync" runat="server" visible="false"><td runat="server"><ft:FTWebLiteral ID="syncOtpCap" runat="server" Text="Token synchronization: " /><%= strSyncMsg %></td><td id="lblOtp2" runat="server"><%= strSyncOtpCaption %></td><td runat="server"><input type="text" id="txtOtp2" runat="server" autocomplete="off" /></td></tr>
<tr><td colspan="2"><span id="lbl2FADisc" runat="server"><%= Gen2FADisclaimer %></span></td></tr>
</table>
<div id="divGenPTN" runat="server" style="display:none"><%= passwordCaption %>: <ft:FTWebButton ID="hpGenerateCipher" runat="server" Text="Regenerate" OnClick="hpGenerateCipher_Click" CausesValidation="false" /> <ft:FTWebLiteral ID="lblCoolingPeriodText" runat="server" /></div>
<div id="divDisclaimer" runat="server" style="display:none"><ft:FTWebLiteral ID="tnc" runat="server" Text="The 2FA password is for your use only; by using it you accept the broker's terms for second level authentication." /></div>
<ft:FTWebLabel ID="lblAuth" runat="server" CssClass="err" />
<input type="hidden" id="hidAction" runat="server" value="0" />
<input type="hidden" id="hidCoolingPeriod" runat="server" />
<input type="hidden" id="hidCoolCounter" runat="server" />
<input type="hidden" id="hidCPFlag" runat="server" />
<input type="hidden" id="hidLoginBySSOToken" runat="server" />
<input type="hidden" id="hidStreamMode" runat="server" />
</div>
<div id="CustArea4" runat="server"></div>
<asp:Button ID="btnRedirectFP" runat="server" Text="Forgot Password" OnClick="btnRedirectFP_Click" CausesValidation="false" style="display:none" />
<div id="divAbout" runat="server"></div>
<div id="CustArea5" runat="server"></div>
<div id="CustArea5M" runat="server"></div>
<p><ft:FTWebLiteral ID="footer2" runat="server" Text="Net.Net online trading" /></p>
</form>
</body>
</html>
