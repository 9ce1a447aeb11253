/*
 * Signs a user in from posted fields, from the session user on a forced retry, or from a uId/tkn
 * query-string pair, then shows a one-time-password panel or sends the browser on to trading
 * screens. Page_Load sets captions, validators and device layout, and on non-postback requests
 * binds languages, restores cookies and loads cached HTML fragments. Validate decrypts the posted
 * password before the validators run; Logon calls AuthenticateUser, which stores the session user,
 * and branches on its code. btnAuthenticate_Click finishes the OTP step and calls LoginUser, which
 * writes script that opens the main window. Hidden inputs carry state between postbacks.
 */
using System;
using System.Web;
using System.Web.SessionState;

/// <summary>
/// Code-behind for the login form. Implementing IRequiresSessionState gives it read-write Session
/// access, which AuthenticateUser, LoginUser and the culture logic depend on. The protected control
/// fields below are matched by id to server controls declared in the page markup.
/// </summary>
public class Login_LoginDefault : FT.BasePage, IRequiresSessionState {
    /// <summary>
    /// Meta element whose content attribute is rewritten per request: the 2FA query branch of
    /// Page_Load sets it, and hpGenerateCipher_Click on mobile sets it to the waiting seconds
    /// followed by the reload URL.
    /// </summary>
    protected System.Web.UI.HtmlControls.HtmlMeta RegeneratePeriod;
    protected FTWebControl.FTWebLiteral loginpage;
    /// <summary>
    /// Carries the text 'Decrypted' once Validate has decrypted txtPassword, so a repeated Validate
    /// does not decrypt an already plain value. Logon blanks it when the page is invalid and after
    /// any attempt whose code is neither 10000 nor 10008, so the next posted password is decrypted
    /// again.
    /// </summary>
    protected System.Web.UI.HtmlControls.HtmlInputHidden hidEncryptPwd;
    /// <summary>
    /// Posted MAC value. It is used only when ConfigManager.MAC_CAPTURE is on and IsValidMACAddress
    /// accepts it; then it is appended to the client IP after a comma and, after a successful
    /// login, saved by InsertMacAddress.
    /// </summary>
    protected System.Web.UI.HtmlControls.HtmlInputHidden hidMACAdress;
    protected System.Web.UI.HtmlControls.HtmlGenericControl CustArea6;
    protected System.Web.UI.HtmlControls.HtmlGenericControl CustArea1;
    protected System.Web.UI.HtmlControls.HtmlGenericControl CustArea2;
    protected FTWebControl.FTWebLiteral loginheader;
    protected FTWebControl.FTWebLiteral FTWebLabel0;
    protected FTWebControl.FTWebLabel lblLogonMsg;
    protected System.Web.UI.WebControls.ValidationSummary LoginValidationSummary;
    protected FTWebControl.FTWebLabel lblLanguage;
    protected System.Web.UI.WebControls.DropDownList ddlLanguage;
    protected FTWebControl.FTWebLabel FTWebLabel1;
    protected System.Web.UI.HtmlControls.HtmlInputText txtGroupID;
    protected System.Web.UI.HtmlControls.HtmlGenericControl divMemberId;
    protected FTWebControl.FTWebLabel clientid;
    protected System.Web.UI.HtmlControls.HtmlInputText txtClientID;
    protected FTWebControl.FTWebLabel password;
    protected System.Web.UI.HtmlControls.HtmlInputPassword txtPassword;
    protected System.Web.UI.HtmlControls.HtmlGenericControl spnPwd;
    protected System.Web.UI.HtmlControls.HtmlInputCheckBox chkUseVK;
    protected FTWebControl.FTWebLiteral FTWebcontrol100;
    protected System.Web.UI.HtmlControls.HtmlInputCheckBox chkshowpassword;
    protected FTWebControl.FTWebLiteral FTWebLiteral102;
    protected System.Web.UI.HtmlControls.HtmlInputCheckBox chkRememberMyId;
    protected FTWebControl.FTWebLiteral FTWebcontrol101;
    /// <summary>
    /// Text form of the application mode chosen by SetApplicationMode; it becomes '1' whenever
    /// strFtReserved is not '0', whatever mode was requested.
    /// </summary>
    protected System.Web.UI.HtmlControls.HtmlInputHidden hidDefaultLoginMode;
    protected FTWebControl.FTWebLiteral appm;
    /// <summary>
    /// Mode radio buttons: SetApplicationMode ticks one of them, ClearForm resets to rRefresh, and
    /// AuthenticateUser reads rStream when choosing LoginMode.
    /// </summary>
    protected System.Web.UI.HtmlControls.HtmlInputRadioButton rRefresh;
    protected System.Web.UI.HtmlControls.HtmlInputRadioButton rStream;
    protected System.Web.UI.HtmlControls.HtmlGenericControl divAppMode;
    protected FTWebControl.FTWebLabel FTWebLabel2;
    protected System.Web.UI.HtmlControls.HtmlInputCheckBox chkUseProxy;
    protected System.Web.UI.HtmlControls.HtmlGenericControl dvUseProxy;
    protected FTWebControl.FTWebLabel proxyIp;
    protected System.Web.UI.HtmlControls.HtmlInputText txtProxyIP;
    protected System.Web.UI.HtmlControls.HtmlInputText txtProxyPort;
    protected FTWebControl.FTWebLabel proxyUid;
    protected System.Web.UI.HtmlControls.HtmlInputText txtProxyUid;
    protected FTWebControl.FTWebLabel proxyPwd;
    protected System.Web.UI.HtmlControls.HtmlInputPassword txtProxyPwd;
    protected System.Web.UI.HtmlControls.HtmlInputCheckBox chkUseActiveX;
    protected FTWebControl.FTWebLabel FTWebLabel3;
    protected System.Web.UI.HtmlControls.HtmlInputCheckBox chkRememberProxy;
    protected FTWebControl.FTWebLabel FTWebLabel4;
    protected FTWebControl.FTWebLabel FTWebLabel5;
    protected System.Web.UI.HtmlControls.HtmlGenericControl divProxy;
    protected System.Web.UI.HtmlControls.HtmlInputCheckBox chkTnC;
    protected FTWebControl.FTWebLiteral FTWebLabelTnC;
    protected System.Web.UI.HtmlControls.HtmlAnchor aTnC;
    protected System.Web.UI.HtmlControls.HtmlGenericControl divTnC;
    protected FTWebControl.FTWebRequiredFieldValidator rfvGroupId;
    protected FTWebControl.FTWebRegularExpressionValidator revGroupId;
    protected FTWebControl.FTWebRequiredFieldValidator rfvClientId;
    protected FTWebControl.FTWebRequiredFieldValidator rfvPassword;
    protected FTWebControl.FTWebRegularExpressionValidator revClientId;
    protected FTWebControl.FTWebRegularExpressionValidator revPassword;
    protected FTWebControl.FTWebRegularExpressionValidator revProxyIP;
    protected FTWebControl.FTWebRegularExpressionValidator revProxyPort;
    protected System.Web.UI.HtmlControls.HtmlGenericControl divJSEnabled;
    protected FTWebControl.FTWebButton btnLogon;
    protected FTWebControl.FTWebButton btnClear;
    protected System.Web.UI.HtmlControls.HtmlGenericControl divLoginButtons;
    protected FTWebControl.FTWebHyperLink ChangePassword;
    protected FTWebControl.FTWebHyperLink ForgotPassword;
    protected FTWebControl.FTWebHyperLink LoginFAQ;
    protected FTWebControl.FTWebHyperLink NewRegistration;
    protected System.Web.UI.HtmlControls.HtmlGenericControl divNewReg;
    protected System.Web.UI.HtmlControls.HtmlGenericControl divUserGuide;
    protected VKUC VKUC2;
    protected System.Web.UI.HtmlControls.HtmlGenericControl CustArea3;
    protected System.Web.UI.HtmlControls.HtmlGenericControl divLogin;
    protected FTWebControl.FTWebButton btnYes;
    protected FTWebControl.FTWebButton btnNo;
    protected System.Web.UI.HtmlControls.HtmlGenericControl divForceLoginButton;
    protected System.Web.UI.HtmlControls.HtmlGenericControl divForceLogin;
    protected System.Web.UI.HtmlControls.HtmlTableCell lblOtp1;
    protected System.Web.UI.HtmlControls.HtmlInputText txtOtp1;
    protected FTWebControl.FTWebButton btnAuthenticate;
    protected FTWebControl.FTWebLiteral clickhere;
    protected System.Web.UI.HtmlControls.HtmlTableCell divSynch;
    protected FTWebControl.FTWebLiteral syncOtpCap;
    protected System.Web.UI.HtmlControls.HtmlTableCell lblOtp2;
    protected System.Web.UI.HtmlControls.HtmlInputText txtOtp2;
    protected System.Web.UI.HtmlControls.HtmlTableRow divSync;
    protected System.Web.UI.HtmlControls.HtmlGenericControl lbl2FADisc;
    protected FTWebControl.FTWebButton hpGenerateCipher;
    protected FTWebControl.FTWebLiteral lblCoolingPeriodText;
    protected System.Web.UI.HtmlControls.HtmlGenericControl divGenPTN;
    protected FTWebControl.FTWebLiteral tnc;
    protected System.Web.UI.HtmlControls.HtmlGenericControl divDisclaimer;
    protected FTWebControl.FTWebLabel lblAuth;
    /// <summary>
    /// '0' makes btnAuthenticate_Click verify a single OTP; '1', set by btnClickHere_Click when the
    /// sync row is opened, makes it synchronize two consecutive OTPs instead.
    /// </summary>
    protected System.Web.UI.HtmlControls.HtmlInputHidden hidAction;
    /// <summary>
    /// Filled only on the desktop second-level path in Logon, with the second and third '|' fields
    /// of the cooling-period reply.
    /// </summary>
    protected System.Web.UI.HtmlControls.HtmlInputHidden hidCoolingPeriod;
    /// <summary>
    /// Receives '5' from hpGenerateCipher_Click when the fifth reply field is '5'.
    /// </summary>
    protected System.Web.UI.HtmlControls.HtmlInputHidden hidCoolCounter;
    /// <summary>
    /// Set to 'false' by Page_Load on desktop requests and at the start of hpGenerateCipher_Click,
    /// and to 'true' after a desktop regenerate.
    /// </summary>
    protected System.Web.UI.HtmlControls.HtmlInputHidden hidCPFlag;
    /// <summary>
    /// '1' from LoginUserByToken, '0' from btnLogon_Click; btnAuthenticate_Click reads it to decide
    /// whether a passed OTP reruns Logon with the SSO token.
    /// </summary>
    protected System.Web.UI.HtmlControls.HtmlInputHidden hidLoginBySSOToken;
    /// <summary>
    /// Read only by AuthenticateUser: for non-mobile requests 'true' gives app mode 0 and any other
    /// value gives 3.
    /// </summary>
    protected System.Web.UI.HtmlControls.HtmlInputHidden hidStreamMode;
    protected System.Web.UI.HtmlControls.HtmlGenericControl divSecondLevelAuth;
    protected System.Web.UI.HtmlControls.HtmlGenericControl CustArea4;
    protected System.Web.UI.WebControls.Button btnRedirectFP;
    protected System.Web.UI.HtmlControls.HtmlGenericControl divAbout;
    protected System.Web.UI.HtmlControls.HtmlGenericControl CustArea5;
    protected FTWebControl.FTWebLiteral footer2;
    protected System.Web.UI.HtmlControls.HtmlForm frmLogin;
    /// <summary>
    /// Device flags set in Page_Load; tablet detection runs only when the request is not mobile, so
    /// the two are never both true. Validate and the event handlers read them after Page_Load has
    /// set them.
    /// </summary>
    protected bool IsMobileRequest;
    protected bool IsTabletRequest;
    /// <summary>
    /// Set to true only by ddlLanguage_SelectedIndexChanged.
    /// </summary>
    protected bool bPopUp;
    /// <summary>
    /// Message OTP1 cut to at most 80 characters by Page_Load.
    /// </summary>
    protected string strOtpMsg;
    /// <summary>
    /// Turned on by AuthenticateUser only after a successful login with chkUseProxy ticked;
    /// LoginUser reads it through IsProxyEnabled.
    /// </summary>
    private bool bIsProxyEnabled;
    /// <summary>
    /// Copies of the device flags written through the IsMobileDevice and IsTabletDevice setters;
    /// SetLoginThroughODIN reads bMobileDevice.
    /// </summary>
    protected bool bMobileDevice;
    protected bool bTabDevice;
    /// <summary>
    /// Set by the VirtualKeyboard setter from strVirtualKeyboard.
    /// </summary>
    protected bool bVirtualKB;
    /// <summary>
    /// Set by XplazaSwitch when the exchange-plaza flag is 'ON'; AuthenticateUser reads the group
    /// id from the form and writes the group cookie only while it is true.
    /// </summary>
    protected bool bXPlazaEnabled;
    /// <summary>
    /// Becomes true in Page_Load when TERMS_AND_CONDITION_CHECK is 'ON'.
    /// </summary>
    public bool bCheckStatus;

    /// <summary>
    /// Typed view of Context.Profile as the default profile class.
    /// </summary>
    protected System.Web.Profile.DefaultProfile Profile {
        get {
            return (System.Web.Profile.DefaultProfile)this.Context.Profile;
        }
    }
    
    /// <summary>
    /// Typed view of Context.ApplicationInstance as the application's global class.
    /// </summary>
    protected ASP.global_asax ApplicationInstance {
        get {
            return ((ASP.global_asax)(this.Context.ApplicationInstance));
        }
    }
    
    /// <summary>
    /// Decrypts the posted password in place before base.Validate, so the required-field and
    /// pattern validators, and later AuthenticateUser, see the plain text. ASP.NET calls this
    /// during postback event handling, after Page_Load has set the device flags.
    /// </summary>
    public override void Validate() {
        // Mobile and tablet posts and empty passwords are left as posted; the 'Decrypted' marker
        // stops the same value from being decrypted twice.
        if (((this.IsMobileRequest == false) 
                    && ((this.IsTabletRequest == false) 
                    && ((this.hidEncryptPwd.Value != "Decrypted") 
                    && (this.txtPassword.Value.Length != 0))))) {
            this.txtPassword.Value = FT.TradingBL.CommonMethods.Decryption(this.txtPassword.Value);
            this.hidEncryptPwd.Value = "Decrypted";
        }
        base.Validate();
    }
    
    /// <summary>
    /// Runs on every request. Common setup comes first (captions, validators, device detection);
    /// the device branch may switch to the OTP panel when the query has 2FA=1; the non-postback
    /// block binds languages, links, cookies and fragments; then the logon message, terms checkbox
    /// and optional token login are handled.
    /// </summary>
    protected void Page_Load(object sender, System.EventArgs e) {
        try {
            // Sends X-FRAME-OPTIONS SAMEORIGIN so browsers decline to show the page inside a frame
            // from another origin.
            this.Response.AddHeader("X-FRAME-OPTIONS", "SAMEORIGIN");
            // Default title; the mobile branch below replaces it with the LBS title.
            this.loginpage.Text = ("Net.Net " + FT.GenericBL.ConfigManager.MAIN_PAGE_TITLE);
            // Captions and button texts are read from ConfigManager on every request; the caption
            // setters only store the strings in backing fields at the end of the class.
            this.strShowPasswordFlag = FT.GenericBL.ConfigManager.SHOW_PASSWORD_FLAG;
            this.useVKCaption = FT.GenericBL.ConfigManager.VK_CAPTION;
            this.rememberidCaption = FT.GenericBL.ConfigManager.REMEMBER_ID_CAPTION;
            this.appmodeCaption = FT.GenericBL.ConfigManager.APP_MODE_CAPTION;
            this.refreshCaption = FT.GenericBL.ConfigManager.LITE_MODE_CAPTION;
            this.streamCaption = FT.GenericBL.ConfigManager.STREAM_MODE_CAPTION;
            this.btnLogon.Text = FT.GenericBL.ConfigManager.LOGIN_BUTTON_CAPTION;
            this.btnClear.Text = FT.GenericBL.ConfigManager.CLEAR_BUTTON_CAPTION;
            this.btnAuthenticate.Text = FT.GenericBL.ConfigManager.AUTHENTICATE_BUTTON_CAPTION;
            // Client maxlength follows PASSWORD_LENGTH, the same value used as the upper bound of
            // the revPassword pattern below.
            this.txtPassword.Attributes.Add("maxlength", FT.GenericBL.ConfigManager.PASSWORD_LENGTH.ToString());
            this.passwordCaption = FT.GenericBL.ConfigManager.ECIPHER_PASSWORD_CAPTION;
            this.hpGenerateCipher.Text = FT.GenericBL.ConfigManager.GENERATE_CIPHER_CAPTION;
            // Keeps at most the first 80 characters of message OTP1: a 100-character message is
            // cut to 80, a 50-character one is kept whole. The message is looked up again in each
            // branch.
            if ((FT.GenericBL.MsgManager.GetMsgCodeValue("OTP1").Length > 80)) {
                this.strOtpMsg = FT.GenericBL.MsgManager.GetMsgCodeValue("OTP1").Substring(0, 80);
            }
            else {
                this.strOtpMsg = FT.GenericBL.MsgManager.GetMsgCodeValue("OTP1");
            }
            // Same treatment at 140 characters for the general 2FA disclaimer, stored through
            // Gen2FADisclaimer.
            if ((FT.GenericBL.ConfigManager.GENERAL_2FA_DISCLAIMER.Length > 140)) {
                this.Gen2FADisclaimer = FT.GenericBL.ConfigManager.GENERAL_2FA_DISCLAIMER.Substring(0, 140);
            }
            else {
                this.Gen2FADisclaimer = FT.GenericBL.ConfigManager.GENERAL_2FA_DISCLAIMER;
            }
            // Builds the password pattern: the lookahead needs at least one letter or digit, the
            // bracket lists the allowed characters, and the quantifier takes its range from
            // config. With MIN_PASSWORD_LENGTH 6 and PASSWORD_LENGTH 12 the pattern ends in
            // '{6,12}$', so 5 or 13 characters fail. It is checked against the value Validate has
            // already decrypted.
            this.revPassword.ValidationExpression = (("^(?=.*[0-9a-zA-Z]+.*)[0-9a-zA-Z<>\'`,._:;~!@#$%^&*()+-{}=\"|/\\\\\\]" +
                "\\[]{" + 
                FT.GenericBL.ConfigManager.MIN_PASSWORD_LENGTH + 
                "," + 
                FT.GenericBL.ConfigManager.PASSWORD_LENGTH + 
                "}$"));
            // Legacy web-admin mode shows the registration block only when
            // LOGIN_THROUGH_ODIN_STATUS is 'N' and otherwise leaves its style untouched;
            // non-legacy mode shows or hides it by UD_NEWREG_LINK and shows the language picker
            // only when CONST_LANGUAGE_ALLOWED is 'ON'.
            if ((FT.GenericBL.ConfigManager.IS_LEGACY_WEBADMIN == "Y")) {
                if ((FT.GenericBL.ConfigManager.LOGIN_THROUGH_ODIN_STATUS == "N")) {
                    this.divNewReg.Style.Add("display", "");
                }
            }
            else {
                if ((FT.GenericBL.ConfigManager.UD_NEWREG_LINK == "ON")) {
                    this.divNewReg.Style.Add("display", "");
                }
                else {
                    this.divNewReg.Style.Add("display", "none");
                }
                if ((FT.GenericBL.ConfigManager.CONST_LANGUAGE_ALLOWED == "ON")) {
                    this.lblLanguage.Visible = true;
                    this.ddlLanguage.Visible = true;
                }
            }
            // Runs on every request so the proxy panel and its IP and port validators follow the
            // posted state of chkUseProxy before validation takes place.
            this.SetProxyFields();
            // Applies the exchange-plaza flag: 'ON' sets bXPlazaEnabled and focuses the group id
            // box; anything else disables both group id validators.
            this.XplazaSwitch = this.strExchangePlaza;
            this.IsMobileRequest = FT.Utility.IsMobileDevice();
            if ((this.IsMobileRequest != true)) {
                this.IsTabletRequest = FT.Utility.IsTabletDevice();
            }
            this.strCSS = FT.Utility.IncludeCSS("Login");
            // These setters must run before SetLoginThroughODIN, which reads bMobileDevice.
            this.IsMobileDevice = this.IsMobileRequest;
            this.IsTabletDevice = this.IsTabletRequest;
            this.VirtualKeyboard = this.strVirtualKeyboard;
            this.SetLoginThroughODIN();
            // Mobile and tablet layout: clears the cooling text, shows the divJSEnabled block,
            // buttons and user guide, and picks a device forgot-password URL that the non-postback
            // block and btnRedirectFP_Click later use.
            if (((this.IsMobileRequest == true) 
                        || (this.IsTabletRequest == true))) {
                this.lblCoolingPeriodText.Text = string.Empty;
                this.EnblDeblJSDiv();
                this.divLoginButtons.Style.Add("display", "block");
                this.divUserGuide.Style.Add("display", "block");
                if ((this.IsMobileRequest == true)) {
                    this.strForgotPwdUrl = FT.GenericBL.ConfigManager.LBS_FORGOT_PWD_URL;
                    this.loginpage.Text = ("LBS " + FT.GenericBL.ConfigManager.MAIN_PAGE_TITLE_LBS);
                }
                else {
                    this.strForgotPwdUrl = FT.GenericBL.ConfigManager.TABLET_FORGOT_PWD_URL;
                    this.loginpage.Text = ("Net.Net " + FT.GenericBL.ConfigManager.MAIN_PAGE_TITLE);
                }
                // The FAQ link is shown only for mobile requests with strLoginFAQ 'ON'; tablets
                // never see it.
                if (((this.strLoginFAQ == "ON") 
                            && (this.IsMobileRequest == true))) {
                    this.LoginFAQ.Visible = true;
                }
                else {
                    this.LoginFAQ.Visible = false;
                }
                // A reload with 2FA=1, as built by hpGenerateCipher_Click's refresh URL, reopens
                // the OTP panel straight from the session user: inputs are masked, hidAction set
                // to '0', and the login, force-login and sync blocks hidden.
                if (((this.Request.QueryString["2FA"] != null) 
                            && (this.Request.QueryString["2FA"] == "1"))) {
                    this.RegeneratePeriod.Attributes.Add("content", "url");
                    this.txtOtp1.Attributes.Add("type", "password");
                    this.txtOtp2.Attributes.Add("type", "password");
                    this.hidAction.Value = "0";
                    this.strLoginHeaderText = FT.GenericBL.ConfigManager.LOGIN_HEADER_TEXT_AUTH;
                    this.divLogin.Style.Add("display", "none");
                    this.divForceLogin.Style.Add("display", "none");
                    this.divSecondLevelAuth.Style.Add("display", "block");
                    this.divSynch.Style.Add("display", "none");
                    // The generate link appears only when the session user has the cipher link
                    // enabled and CipherValidity is not 1.
                    if ((FT.SessionManager.GetLoggedinUser.IsCipherLnkEnabled 
                                && (FT.SessionManager.GetLoggedinUser.CipherValidity != 1))) {
                        this.divGenPTN.Style.Add("display", "block");
                    }
                    if ((FT.GenericBL.AdminConfigManager.ECIPHER_TNC_FLAG == "ON")) {
                        this.divDisclaimer.Style.Add("display", "block");
                    }
                    // Parses CipherLoginMessage on '|'. For '0|text|a|b|c|3' (six fields, first
                    // '0', sixth '3') strCipherOtpMsg gets 'text'; for '3|a|b|text|3' it gets the
                    // fourth field; a two-field value such as '9|text' puts 'text' into lblAuth.
                    // Other shapes change nothing.
                    if ((FT.SessionManager.GetLoggedinUser.CipherLoginMessage != "")) {
                        string[] CipherLogonMsg = FT.SessionManager.GetLoggedinUser.CipherLoginMessage.Split('|');
                        if (((CipherLogonMsg.Length > 5) 
                                    && ((CipherLogonMsg[0] == "0") 
                                    && (CipherLogonMsg[5] == "3")))) {
                            this.strCipherOtpMsg = CipherLogonMsg[1];
                        }
                        else {
                            if (((CipherLogonMsg.Length > 4) 
                                        && ((CipherLogonMsg[0] == "3") 
                                        && (CipherLogonMsg[4] == "3")))) {
                                this.strCipherOtpMsg = CipherLogonMsg[3];
                            }
                            else {
                                if ((CipherLogonMsg.Length == 2)) {
                                    this.lblAuth.Text = CipherLogonMsg[1];
                                }
                            }
                        }
                    }
                    this.txtOtp1.Focus();
                }
            }
            else {
                // Desktop requests reset hidCPFlag to 'false' on each load.
                this.hidCPFlag.Value = "false";
            }
            // Postbacks rewrite validator error messages before the validation summary renders.
            if (this.IsPostBack) {
                this.SetValidationMessages();
            }
            // Non-postback setup. FillLanguageDDL must run before GetClientCookie, which sets the
            // dropdown's SelectedValue, and before LoadCustomizableDivs, which chooses files by
            // that value.
            if ((this.Page.IsPostBack != true)) {
                string strOdinRedirectionUrl = string.Empty;
                this.FillLanguageDDL();
                HttpCookie langCookie = FT.HttpRequestManager.getCookie("Language");
                // Culture precedence: Session CULTURE first, then the Language cookie, then the
                // dropdown's current selection.
                if (((this.Session["CULTURE"] != null) 
                            || (langCookie != null))) {
                    if ((this.Session["CULTURE"] != null)) {
                        this.strSelectedCulture = this.Session["CULTURE"].ToString();
                    }
                    else {
                        this.strSelectedCulture = langCookie.Value;
                    }
                }
                else {
                    this.strSelectedCulture = this.ddlLanguage.SelectedValue;
                }
                // Starts from the configured APPLICATION_MODE; a type query value overrides it,
                // 'S' after trimming giving 1 and any other value 0, so '?type=R' gives 0.
                // SetApplicationMode may still force mode 1.
                this.SetApplicationMode(FT.GenericBL.ConfigManager.APPLICATION_MODE);
                if ((this.Request.QueryString["type"] != null)) {
                    if ((this.Request.QueryString["type"].Trim() == "S")) {
                        this.SetApplicationMode(1);
                    }
                    else {
                        this.SetApplicationMode(0);
                    }
                }
                // Uses the device URL chosen above for mobile and tablet, otherwise the configured
                // FORGOT_PWD_URL from the field initializer.
                this.ForgotPassword.NavigateUrl = ("~/" + this.strForgotPwdUrl);
                // Mobile requests also register the resize script through LoadJavaScript.
                if ((this.IsMobileRequest == true)) {
                    this.ChangePassword.NavigateUrl = ("~/" + "/ChangePasswordM.aspx?Message=");
                    this.LoadJavaScript();
                }
                else {
                    if ((this.IsTabletRequest == true)) {
                        this.ChangePassword.NavigateUrl = ("~/" + "Tablet/ChangePasswordTablet.aspx?Message=");
                    }
                    else {
                        this.ChangePassword.NavigateUrl = ("~/" + this.strChangePwdUrl);
                    }
                }
                // With VTS registration on, this overwrites
                // ConfigManager.NEWUSERREGISTRATION_WEBADMIN_URL before the registration branches
                // below read it.
                if ((FT.GenericBL.AdminConfigManager.VTS_User_Registration.ToUpper() == "ON")) {
                    FT.GenericBL.ConfigManager.NEWUSERREGISTRATION_WEBADMIN_URL = "../EndUser/frmNewUserRegistration.aspx?mode=NUR";
                }
                // Legacy mode with LOGIN_THROUGH_ODIN_STATUS 'N' sets both a NavigateUrl and an
                // onClick opening strNewRegistrationUrl; non-legacy mode only adds the onClick
                // with the trimmed config URL; legacy mode with any other status leaves the link
                // untouched.
                if ((FT.GenericBL.ConfigManager.IS_LEGACY_WEBADMIN == "Y")) {
                    if ((FT.GenericBL.ConfigManager.LOGIN_THROUGH_ODIN_STATUS == "N")) {
                        this.NewRegistration.NavigateUrl = FT.GenericBL.ConfigManager.NEWUSERREGISTRATION_WEBADMIN_URL;
                        strOdinRedirectionUrl = ("~/" + this.strNewRegistrationUrl);
                        this.NewRegistration.Attributes.Add("onClick", ("javascript:openWindow(\'" 
                                        + (strOdinRedirectionUrl + "\')")));
                    }
                }
                else {
                    strOdinRedirectionUrl = FT.GenericBL.ConfigManager.NEWUSERREGISTRATION_WEBADMIN_URL.Trim();
                    this.NewRegistration.Attributes.Add("onClick", ("javascript:openWindow(\'" 
                                    + (strOdinRedirectionUrl + "\')")));
                }
                // Cookies fill the id, group, proxy and language fields; the fragments are then
                // loaded for the language just restored.
                this.GetClientCookie();
                this.LoadCustomizableDivs();
            }
            // A Message query value is treated as a message code and resolved through MsgManager;
            // mobile requests add the 'txtbd' class to the label.
            if (!string.IsNullOrEmpty(this.Request.QueryString["Message"])) {
                this.lblLogonMsgText = FT.GenericBL.MsgManager.GetMsgCodeValue(this.Request.QueryString["Message"]);
                if ((this.IsMobileRequest == true)) {
                    this.lblLogonMsg.CssClass = "tcB txtbd";
                }
                else {
                    this.lblLogonMsg.CssClass = "tcB";
                }
            }
            else {
                this.lblLogonMsgText = "";
            }
            // With terms checking on, the terms block is shown and mobile requests start with the
            // logon button disabled until chkTnC_Click enables it.
            if ((FT.GenericBL.ConfigManager.TERMS_AND_CONDITION_CHECK == "ON")) {
                this.bCheckStatus = true;
                divTnC.Attributes.Add("style", "display:block");
                this.FTWebLabelTnC.Text = FT.GenericBL.ConfigManager.TERMS_AND_CONDITION_TEXT;
                if ((this.IsMobileRequest == true)) {
                    this.btnLogon.Enabled = false;
                }
            }
            // Token login runs only on a non-postback request carrying both uId and tkn; both go
            // through CommonMethods.DecodeToBase64, and the decoded user id is also placed in
            // txtClientID, where Logon reads it.
            if (((this.Page.IsPostBack != true) 
                        && ((string.IsNullOrEmpty(this.Request.QueryString["uId"]) != true) 
                        && (string.IsNullOrEmpty(this.Request.QueryString["tkn"]) != true)))) {
                this.txtClientID.Value = FT.TradingBL.CommonMethods.DecodeToBase64(this.Request.QueryString["uId"]);
                this.LoginUserByToken(this.txtClientID.Value, FT.TradingBL.CommonMethods.DecodeToBase64(this.Request.QueryString["tkn"]));
            }
        }
        catch (System.Exception ex) {
            FT.GenericBL.ErrorLog.WriteLog("LoginDefault.aspx", "Page_Load", FT.GenericBL.GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, ex);
        }
    }
    
    /// <summary>
    /// Fills each customizable area present in the page with an HTML file chosen by device and
    /// language. English ('en-GB') reads from Files and any other selection from Hindi/Files;
    /// tablets use their own files for some areas. Mobile requests only fill CustArea5M and set the
    /// FAQ URL.
    /// </summary>
    private void LoadCustomizableDivs() {
        System.Web.UI.HtmlControls.HtmlGenericControl customizableDiv = null;
        if ((this.IsMobileRequest != true)) {
            if ((base.FindControl("CustArea1") != null)) {
                string customizableHTMLDiv = string.Empty;
                customizableDiv = ((System.Web.UI.HtmlControls.HtmlGenericControl)(base.FindControl("CustArea1")));
                // Dropping the cached copy first means LoadLoginDivs cannot hand back the entry
                // stored under this key, so the fragment matches the current language and device.
                HttpContext.Current.Cache.Remove("CustArea1");
                if ((this.ddlLanguage.SelectedValue == "en-GB")) {
                    if ((this.IsTabletRequest == true)) {
                        customizableHTMLDiv = this.LoadLoginDivs("~/Files/ca1T.htm", "CustArea1");
                    }
                    else {
                        customizableHTMLDiv = this.LoadLoginDivs("../Files/ca1.htm", "CustArea1");
                    }
                }
                else {
                    if ((this.IsTabletRequest == true)) {
                        customizableHTMLDiv = this.LoadLoginDivs("~/Hindi/Files/ca1T.htm", "CustArea1");
                    }
                    else {
                        customizableHTMLDiv = this.LoadLoginDivs("../Hindi/Files/ca1.htm", "CustArea1");
                    }
                }
                // Only this area gets broker details merged into its placeholders.
                customizableHTMLDiv = this.GetMembershipDetails(customizableHTMLDiv);
                customizableDiv.InnerHtml = customizableHTMLDiv;
            }
            if ((base.FindControl("CustArea2") != null)) {
                customizableDiv = ((System.Web.UI.HtmlControls.HtmlGenericControl)(base.FindControl("CustArea2")));
                HttpContext.Current.Cache.Remove("CustArea2");
                if ((this.ddlLanguage.SelectedValue == "en-GB")) {
                    if ((this.IsTabletRequest == true)) {
                        // Tablets show the browser-support page in CustArea2 for both languages.
                        customizableDiv.InnerHtml = this.LoadLoginDivs("~/Files/BrowserSupport.htm", "CustArea2");
                    }
                    else {
                        customizableDiv.InnerHtml = this.LoadLoginDivs("../Files/ca2.htm", "CustArea2");
                    }
                }
                else {
                    if ((this.IsTabletRequest == true)) {
                        customizableDiv.InnerHtml = this.LoadLoginDivs("~/Files/BrowserSupport.htm", "CustArea2");
                    }
                    else {
                        customizableDiv.InnerHtml = this.LoadLoginDivs("../Hindi/Files/ca2.htm", "CustArea2");
                    }
                }
            }
            if ((base.FindControl("CustArea2a") != null)) {
                customizableDiv = ((System.Web.UI.HtmlControls.HtmlGenericControl)(base.FindControl("CustArea2a")));
                HttpContext.Current.Cache.Remove("CustArea2a");
                if ((this.ddlLanguage.SelectedValue == "en-GB")) {
                    customizableDiv.InnerHtml = this.LoadLoginDivs("../Files/ca2a.htm", "CustArea2a");
                }
                else {
                    customizableDiv.InnerHtml = this.LoadLoginDivs("../Hindi/Files/ca2a.htm", "CustArea2a");
                }
            }
            if ((base.FindControl("CustArea2b") != null)) {
                customizableDiv = ((System.Web.UI.HtmlControls.HtmlGenericControl)(base.FindControl("CustArea2b")));
                HttpContext.Current.Cache.Remove("CustArea2b");
                if ((this.ddlLanguage.SelectedValue == "en-GB")) {
                    customizableDiv.InnerHtml = this.LoadLoginDivs("../Files/ca2b.htm", "CustArea2b");
                }
                else {
                    customizableDiv.InnerHtml = this.LoadLoginDivs("../Hindi/Files/ca2b.htm", "CustArea2b");
                }
            }
            if ((base.FindControl("CustArea3") != null)) {
                customizableDiv = ((System.Web.UI.HtmlControls.HtmlGenericControl)(base.FindControl("CustArea3")));
                HttpContext.Current.Cache.Remove("CustArea3");
                // Tablets always get LoginTab.htm; other devices get the ca3 file only when
                // APPLICATION_MODE is 1, otherwise the area is emptied.
                if ((this.IsTabletRequest == true)) {
                    customizableDiv.InnerHtml = this.LoadLoginDivs("~/Files/LoginTab.htm", "CustArea3");
                }
                else {
                    if ((FT.GenericBL.ConfigManager.APPLICATION_MODE == 1)) {
                        if ((this.ddlLanguage.SelectedValue == "en-GB")) {
                            customizableDiv.InnerHtml = this.LoadLoginDivs("../Files/ca3.htm", "CustArea3");
                        }
                        else {
                            customizableDiv.InnerHtml = this.LoadLoginDivs("../Hindi/Files/ca3.htm", "CustArea3");
                        }
                    }
                    else {
                        customizableDiv.InnerHtml = "";
                    }
                }
            }
            if ((base.FindControl("CustArea4") != null)) {
                customizableDiv = ((System.Web.UI.HtmlControls.HtmlGenericControl)(base.FindControl("CustArea4")));
                HttpContext.Current.Cache.Remove("CustArea4");
                if ((this.ddlLanguage.SelectedValue == "en-GB")) {
                    if ((this.IsTabletRequest == true)) {
                        customizableDiv.InnerHtml = this.LoadLoginDivs("~/Files/ca4t.htm", "CustArea4");
                    }
                    else {
                        customizableDiv.InnerHtml = this.LoadLoginDivs("../Files/ca4.htm", "CustArea4");
                    }
                }
                else {
                    if ((this.IsTabletRequest == true)) {
                        customizableDiv.InnerHtml = this.LoadLoginDivs("~/Hindi/Files/ca4t.htm", "CustArea4");
                    }
                    else {
                        customizableDiv.InnerHtml = this.LoadLoginDivs("../Hindi/Files/ca4.htm", "CustArea4");
                    }
                }
            }
            if ((base.FindControl("CustArea5") != null)) {
                customizableDiv = ((System.Web.UI.HtmlControls.HtmlGenericControl)(base.FindControl("CustArea5")));
                HttpContext.Current.Cache.Remove("CustArea5");
                if ((this.ddlLanguage.SelectedValue == "en-GB")) {
                    customizableDiv.InnerHtml = this.LoadLoginDivs("../Files/ca5.htm", "CustArea5");
                }
                else {
                    customizableDiv.InnerHtml = this.LoadLoginDivs("../Hindi/Files/ca5.htm", "CustArea5");
                }
            }
            if ((base.FindControl("CustArea6") != null)) {
                customizableDiv = ((System.Web.UI.HtmlControls.HtmlGenericControl)(base.FindControl("CustArea6")));
                HttpContext.Current.Cache.Remove("CustArea6");
                if ((this.ddlLanguage.SelectedValue == "en-GB")) {
                    customizableDiv.InnerHtml = this.LoadLoginDivs("../Files/LoginHeader.htm", "CustArea6");
                }
                else {
                    customizableDiv.InnerHtml = this.LoadLoginDivs("../Hindi/Files/LoginHeader.htm", "CustArea6");
                }
            }
            // divAbout is loaded with the tablet About file for every non-mobile request, in
            // English or Hindi.
            if ((base.FindControl("divAbout") != null)) {
                customizableDiv = ((System.Web.UI.HtmlControls.HtmlGenericControl)(base.FindControl("divAbout")));
                HttpContext.Current.Cache.Remove("divAbout");
                if ((this.ddlLanguage.SelectedValue == "en-GB")) {
                    customizableDiv.InnerHtml = this.LoadLoginDivs("~/Files/AboutT.htm", "divAbout");
                }
                else {
                    customizableDiv.InnerHtml = this.LoadLoginDivs("~/Hindi/Files/AboutT.htm", "divAbout");
                }
            }
        }
        else {
            // Mobile requests take the English ca5M file whatever language is selected.
            this.LoginFAQ.NavigateUrl = "~/LBS/LoginFailureM.aspx";
            if ((base.FindControl("CustArea5M") != null)) {
                customizableDiv = ((System.Web.UI.HtmlControls.HtmlGenericControl)(base.FindControl("CustArea5M")));
                HttpContext.Current.Cache.Remove("CustArea5M");
                customizableDiv.InnerHtml = this.LoadLoginDivs("../Files/ca5M.htm", "CustArea5M");
            }
        }
    }
    
    /// <summary>
    /// Plain form login: marks the attempt as not token-based so btnAuthenticate_Click later
    /// follows the normal route, shows the validation summary, and after Logon unticks the terms
    /// and show-password boxes. When Logon redirects with endResponse true, the lines after it do
    /// not run.
    /// </summary>
    protected void btnLogon_Click(object sender, System.EventArgs e) {
        this.hidLoginBySSOToken.Value = "0";
        this.LoginValidationSummaryText.ShowSummary = true;
        this.Logon(false);
        this.chkTnC.Checked = false;
        this.chkshowpassword.Checked = false;
    }
    
    /// <summary>
    /// Drives one login attempt and the UI after it. bForceLogin reuses the session user's
    /// credentials and bLoginUserBySSOToken sends strSSOToken in place of the session id; either
    /// flag skips the Page.IsValid requirement. Success leads to the OTP panel, a device landing
    /// page or LoginUser; failure codes lead to change-password, force-login, unlock or message
    /// handling. Codes 10008 and 10021 can call this method again with bForceLogin set.
    /// </summary>
    private void Logon(bool bForceLogin, bool bLoginUserBySSOToken = false, string strSSOToken = "") {
        try {
            this.lblLogonMsgText = "";
            if ((bLoginUserBySSOToken 
                        || (this.Page.IsValid || bForceLogin))) {
                string logonCode = string.Empty;
                string logonMsg = string.Empty;
                string strUserId = string.Empty;
                string strGroupId = string.Empty;
                bool bLoginThroughOdin = true;
                // This address, with the MAC appended when captured and valid, is used only for
                // the ClientIP value of the change-password query; AuthenticateUser builds its own
                // copy.
                string strClientIpAddress = FT.TradingBL.CommonMethods.GetClientIpAddress(this.Page);
                if ((FT.GenericBL.ConfigManager.MAC_CAPTURE 
                            && this.IsValidMACAddress(this.hidMACAdress.Value))) {
                    strClientIpAddress = (strClientIpAddress + ("," + this.hidMACAdress.Value));
                }
                // Returns the code, message, user id, group id and route flag through ref
                // parameters; the group id comes from the created user object, not from the form.
                bool LoginSuccess = this.AuthenticateUser(ref logonCode, ref logonMsg, ref strUserId, ref strGroupId, ref bLoginThroughOdin, bForceLogin, bLoginUserBySSOToken, strSSOToken);
                // Codes 10000 and 10008 keep the 'Decrypted' marker; any other code blanks it so
                // Validate decrypts the next posted password.
                if ((logonCode != "10000")) {
                    if ((logonCode != "10008")) {
                        this.hidEncryptPwd.Value = "";
                    }
                }
                if ((LoginSuccess == true)) {
                    // MAC capture writes the address for the signed-in user before any redirect
                    // below.
                    if ((FT.GenericBL.ConfigManager.MAC_CAPTURE == true)) {
                        this.InsertMacAddress(strUserId, strGroupId);
                    }
                    if (((this.IsMobileRequest == true) 
                                || (this.IsTabletRequest == true))) {
                        // Mobile and tablet with second-level auth on: the status is set to true
                        // before CheckSeconLevelAuthStatus, whose answer picks between the OTP
                        // panel and the device landing page.
                        if ((FT.GenericBL.ConfigManager.CONST_SECONDLEVEL_AUTH_STATUS == "ON")) {
                            this.txtOtp1.Attributes.Add("type", "password");
                            this.txtOtp2.Attributes.Add("type", "password");
                            FT.Utility.SetAuthenticationStatus(true);
                            bool IsSecondLevelAuthStatus = FT.Utility.CheckSeconLevelAuthStatus(strUserId, strGroupId, true);
                            if ((IsSecondLevelAuthStatus == true)) {
                                this.loginheader.Text = "Second Level Authentication";
                                this.hidAction.Value = "0";
                                this.strLoginHeaderText = FT.GenericBL.ConfigManager.LOGIN_HEADER_TEXT_AUTH;
                                this.divLogin.Style.Add("display", "none");
                                this.divForceLogin.Style.Add("display", "none");
                                this.divSecondLevelAuth.Style.Add("display", "block");
                                // Vendor '1' shows the sync row; any other vendor hides it, and
                                // vendor '3' also limits both OTP boxes to PTN_LENGTH characters.
                                if ((FT.SessionManager.GetLoggedinUser.VendorId != "1")) {
                                    this.divSynch.Style.Add("display", "none");
                                    if ((FT.SessionManager.GetLoggedinUser.VendorId == "3")) {
                                        this.txtOtp1.MaxLength = FT.GenericBL.ConfigManager.PTN_LENGTH;
                                        this.txtOtp2.MaxLength = FT.GenericBL.ConfigManager.PTN_LENGTH;
                                    }
                                }
                                else {
                                    this.divSynch.Style.Add("display", "block");
                                }
                                // Vendor '4' handling mirrors the Page_Load 2FA branch, with one
                                // addition: a two-field message whose first field is '9' hides the
                                // generate link again when the cipher link is enabled.
                                if ((FT.SessionManager.GetLoggedinUser.VendorId == "4")) {
                                    if ((FT.SessionManager.GetLoggedinUser.IsCipherLnkEnabled 
                                                && (FT.SessionManager.GetLoggedinUser.CipherValidity != 1))) {
                                        this.divGenPTN.Style.Add("display", "block");
                                    }
                                    if ((FT.GenericBL.AdminConfigManager.ECIPHER_TNC_FLAG == "ON")) {
                                        this.divDisclaimer.Style.Add("display", "block");
                                    }
                                    if ((FT.SessionManager.GetLoggedinUser.CipherLoginMessage != "")) {
                                        string[] CipherLogonMsg = FT.SessionManager.GetLoggedinUser.CipherLoginMessage.Split('|');
                                        if (((CipherLogonMsg.Length > 5) 
                                                    && ((CipherLogonMsg[0] == "0") 
                                                    && (CipherLogonMsg[5] == "3")))) {
                                            this.strCipherOtpMsg = CipherLogonMsg[1];
                                        }
                                        else {
                                            if (((CipherLogonMsg.Length > 4) 
                                                        && ((CipherLogonMsg[0] == "3") 
                                                        && (CipherLogonMsg[4] == "3")))) {
                                                this.strCipherOtpMsg = CipherLogonMsg[3];
                                            }
                                            else {
                                                if ((CipherLogonMsg.Length == 2)) {
                                                    this.lblAuth.Text = CipherLogonMsg[1];
                                                    if (((CipherLogonMsg[0] == "9") 
                                                                && FT.SessionManager.GetLoggedinUser.IsCipherLnkEnabled)) {
                                                        this.divGenPTN.Style.Add("display", "none");
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                                this.txtOtp1.Focus();
                            }
                            else {
                                // No OTP step needed: mobile goes to the LBS password policy page,
                                // tablet to the tablet main page; Redirect with true ends the
                                // response.
                                if ((this.IsMobileRequest == true)) {
                                    this.Response.Redirect("~/LBS/PasswordPolicyM.aspx", true);
                                }
                                else {
                                    if ((this.IsTabletRequest == true)) {
                                        this.Response.Redirect("~/Tablet/NetNetTablet.aspx", true);
                                    }
                                }
                            }
                        }
                        else {
                            // Second-level auth off: same device redirects as above.
                            if ((this.IsMobileRequest == true)) {
                                this.Response.Redirect("~/LBS/PasswordPolicyM.aspx", true);
                            }
                            else {
                                if ((this.IsTabletRequest == true)) {
                                    this.Response.Redirect("~/Tablet/NetNetTablet.aspx", true);
                                }
                            }
                        }
                    }
                    else {
                        // Desktop path: with second-level auth on, the header text changes before
                        // the check; when no OTP is required, LoginUser runs directly.
                        if ((FT.GenericBL.ConfigManager.CONST_SECONDLEVEL_AUTH_STATUS == "ON")) {
                            this.loginheader.Text = "Second Level Authentication";
                            this.txtOtp1.Attributes.Add("type", "password");
                            this.txtOtp2.Attributes.Add("type", "password");
                            FT.Utility.SetAuthenticationStatus(true);
                            bool IsSecondLevelAuthStatus = FT.Utility.CheckSeconLevelAuthStatus(strUserId, strGroupId, true);
                            if ((IsSecondLevelAuthStatus == true)) {
                                this.strLoginHeaderText = FT.GenericBL.ConfigManager.LOGIN_HEADER_TEXT_AUTH;
                                this.divLogin.Style.Add("display", "none");
                                this.divForceLogin.Style.Add("display", "none");
                                this.divSecondLevelAuth.Style.Add("display", "block");
                                if ((FT.SessionManager.GetLoggedinUser.VendorId != "1")) {
                                    this.divSynch.Style.Add("display", "none");
                                    if ((FT.SessionManager.GetLoggedinUser.VendorId == "3")) {
                                        this.txtOtp1.MaxLength = FT.GenericBL.ConfigManager.PTN_LENGTH;
                                        this.txtOtp2.MaxLength = FT.GenericBL.ConfigManager.PTN_LENGTH;
                                    }
                                    if ((FT.SessionManager.GetLoggedinUser.VendorId == "4")) {
                                        if ((FT.SessionManager.GetLoggedinUser.IsCipherLnkEnabled 
                                                    && (FT.SessionManager.GetLoggedinUser.CipherValidity != 1))) {
                                            this.divGenPTN.Style.Add("display", "block");
                                            // Keeps the second and third '|' fields of the
                                            // cooling-period reply, so '1|120|1' stores '120|1';
                                            // the reply needs at least three fields.
                                            string strCoolingPeriod = FT.Utility.GetCipherCoolingPeriod();
                                            string[] CoolingPeriod = strCoolingPeriod.Split('|');
                                            this.hidCoolingPeriod.Value = (CoolingPeriod[1] 
                                                        + ('|' + CoolingPeriod[2]));
                                        }
                                        if ((FT.GenericBL.AdminConfigManager.ECIPHER_TNC_FLAG == "ON")) {
                                            this.divDisclaimer.Style.Add("display", "block");
                                        }
                                        if ((FT.SessionManager.GetLoggedinUser.CipherLoginMessage != "")) {
                                            string[] CipherLogonMsg = FT.SessionManager.GetLoggedinUser.CipherLoginMessage.Split('|');
                                            if (((CipherLogonMsg.Length > 5) 
                                                        && ((CipherLogonMsg[0] == "0") 
                                                        && (CipherLogonMsg[5] == "3")))) {
                                                this.strCipherOtpMsg = CipherLogonMsg[1];
                                            }
                                            else {
                                                if (((CipherLogonMsg.Length > 4) 
                                                            && ((CipherLogonMsg[0] == "3") 
                                                            && (CipherLogonMsg[4] == "3")))) {
                                                    this.strCipherOtpMsg = CipherLogonMsg[3];
                                                }
                                                else {
                                                    if ((CipherLogonMsg.Length == 2)) {
                                                        this.lblAuth.Text = CipherLogonMsg[1];
                                                        if (((CipherLogonMsg[0] == "9") 
                                                                    && FT.SessionManager.GetLoggedinUser.IsCipherLnkEnabled)) {
                                                            this.divGenPTN.Style.Add("display", "none");
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                                else {
                                    // Vendor '1' shows the sync cell; the PTN length and cipher
                                    // handling above does not apply to it.
                                    this.divSynch.Style.Add("display", "block");
                                }
                                this.txtOtp1.Focus();
                            }
                            else {
                                // Credentials accepted and no OTP required: write the trading
                                // window script straight away.
                                this.LoginUser(bLoginThroughOdin, strUserId, strGroupId);
                            }
                        }
                        else {
                            this.LoginUser(bLoginThroughOdin, strUserId, strGroupId);
                        }
                    }
                }
                else {
                    // Code 10007: the change-password message for the next page is stored in
                    // session, using the server text for SSO users and message 10007 otherwise,
                    // then the browser is redirected by device.
                    if ((logonCode.Equals("10007") == true)) {
                        if (FT.SessionManager.GetLoggedinUser.SSOEnabled) {
                            FT.SessionManager.AddSession("ChangePwdMsg", logonMsg);
                        }
                        else {
                            FT.SessionManager.AddSession("ChangePwdMsg", FT.GenericBL.MsgManager.GetMsgCodeValue("10007"));
                        }
                        if ((this.IsMobileRequest == true)) {
                            if (FT.SessionManager.GetLoggedinUser.SSOEnabled) {
                                this.lblLogonMsgText = logonMsg;
                            }
                            else {
                                this.lblLogonMsgText = FT.GenericBL.MsgManager.GetMsgCodeValue("15000");
                            }
                            if ((this.IsMobileRequest == true)) {
                                this.Response.Redirect("~/LBS/PasswordPolicyM.aspx", true);
                            }
                            else {
                                if ((this.IsTabletRequest == true)) {
                                    this.Response.Redirect("~/Tablet/NetNetTablet.aspx", true);
                                }
                            }
                        }
                        else {
                            // Tablet and desktop carry the reason and identity to the
                            // change-password page in an encrypted query: Message=10007,
                            // ForceChange=1, UserId, GroupId, plus ClientIP when the address is
                            // not empty.
                            if ((this.IsTabletRequest == true)) {
                                System.Collections.Specialized.NameValueCollection objNameValue = new System.Collections.Specialized.NameValueCollection();
                                objNameValue.Add("Message", "10007");
                                objNameValue.Add("ForceChange", "1");
                                objNameValue.Add("UserId", strUserId);
                                objNameValue.Add("GroupId", strGroupId);
                                if ((string.IsNullOrEmpty(strClientIpAddress) != true)) {
                                    objNameValue.Add("ClientIP", strClientIpAddress);
                                }
                                this.Response.Redirect(("../Tablet/ChangePasswordTablet.aspx?" + FT.TradingBL.CryptoQueryStringHandler.EncryptQueryStrings(objNameValue, "QUERYSTRING_KEY_PLACEHOLDER")), true);
                            }
                            else {
                                System.Collections.Specialized.NameValueCollection objNameValue = new System.Collections.Specialized.NameValueCollection();
                                objNameValue.Add("Message", "10007");
                                objNameValue.Add("ForceChange", "1");
                                objNameValue.Add("UserId", strUserId);
                                objNameValue.Add("GroupId", strGroupId);
                                if ((string.IsNullOrEmpty(strClientIpAddress) != true)) {
                                    objNameValue.Add("ClientIP", strClientIpAddress);
                                }
                                this.Response.Redirect(("../ChangePassword.aspx?" + FT.TradingBL.CryptoQueryStringHandler.EncryptQueryStrings(objNameValue, "QUERYSTRING_KEY_PLACEHOLDER")), true);
                            }
                        }
                    }
                    else {
                        // Codes 10008 and 10021: with CONST_FORCE_LOGOUT 'ON' the attempt is
                        // repeated at once as a forced login, keeping the SSO token when there is
                        // one; otherwise the force-login prompt is shown with the server message
                        // and focus on btnNo.
                        if (((logonCode == "10008") 
                                    || (logonCode == "10021"))) {
                            this.divForceLoginButton.Style.Add("display", "");
                            if ((FT.GenericBL.ConfigManager.CONST_FORCE_LOGOUT == "ON")) {
                                if (bLoginUserBySSOToken) {
                                    this.Logon(true, true, strSSOToken);
                                }
                                else {
                                    this.Logon(true);
                                }
                            }
                            else {
                                this.strForceLogoutMsg = logonMsg;
                                this.divLogin.Style.Add("display", "none");
                                this.divForceLogin.Style.Add("display", "block");
                                this.divForceLoginButton.Style.Add("display", "none");
                                this.lblLogonMsgText = this.strForceLogoutMsg;
                                this.btnNo.Focus();
                                // For a token login the prompt is replaced by the normal login
                                // block, with the server message left in the label.
                                if (bLoginUserBySSOToken) {
                                    this.divLogin.Style.Add("display", "block");
                                    this.divForceLogin.Style.Add("display", "none");
                                    this.divForceLoginButton.Style.Add("display", "none");
                                    this.divSecondLevelAuth.Style.Add("display", "none");
                                    this.loginheader.Text = "Login";
                                }
                            }
                        }
                        else {
                            // Code 10005: with FORGOT_PWD_REDIRECT 'OFF' or on a tablet the server
                            // message is shown; otherwise message 10005A has its %%seconds%%
                            // placeholder replaced by FORGOTPWD_AUTOREDIRECT_TIMEOUT.
                            if ((logonCode == "10005")) {
                                if ((FT.GenericBL.ConfigManager.FORGOT_PWD_REDIRECT == "OFF") 
                                            || (this.IsTabletRequest == true)) {
                                    this.lblLogonMsgText = logonMsg;
                                }
                                else {
                                    if ((this.IsMobileRequest == true)) {
                                        this.lblLogonMsgText = FT.GenericBL.MsgManager.GetMsgCodeValue("10005A");
                                        this.lblLogonMsgText = this.lblLogonMsgText.Replace("%%seconds%%", FT.GenericBL.ConfigManager.FORGOTPWD_AUTOREDIRECT_TIMEOUT);
                                        // Mobile uses a Refresh header built from the timeout and
                                        // LBS_FORGOT_PWD_URL: a timeout of '10' and URL 'X.aspx'
                                        // give '10;URL=../X.aspx'.
                                        this.Response.AppendHeader("Refresh", ((FT.GenericBL.ConfigManager.FORGOTPWD_AUTOREDIRECT_TIMEOUT + ";URL=../") 
                                                        + FT.GenericBL.ConfigManager.LBS_FORGOT_PWD_URL));
                                    }
                                    else {
                                        this.lblLogonMsgText = FT.GenericBL.MsgManager.GetMsgCodeValue("10005A");
                                        this.lblLogonMsgText = this.lblLogonMsgText.Replace("%%seconds%%", FT.GenericBL.ConfigManager.FORGOTPWD_AUTOREDIRECT_TIMEOUT);
                                        // Desktop registers a script block calling UnlockAccount
                                        // with the timeout text as its argument.
                                        this.Page.ClientScript.RegisterClientScriptBlock(this.GetType(), "PageResize", ("<script language = javascript>UnlockAccount(\'" 
                                                        + (FT.GenericBL.ConfigManager.FORGOTPWD_AUTOREDIRECT_TIMEOUT + ("\');</script>"))));
                                    }
                                }
                            }
                            else {
                                // Any other code only shows the server message; token logins also
                                // get the normal login block back.
                                this.lblLogonMsgText = logonMsg;
                                if (bLoginUserBySSOToken) {
                                    this.divLogin.Style.Add("display", "block");
                                    this.divForceLogin.Style.Add("display", "none");
                                    this.divForceLoginButton.Style.Add("display", "none");
                                    this.divSecondLevelAuth.Style.Add("display", "none");
                                    this.loginheader.Text = "Login";
                                }
                            }
                        }
                    }
                }
            }
            else {
                // Invalid page: blank the marker so the next posted password is decrypted again.
                this.hidEncryptPwd.Value = "";
            }
        }
        catch (System.Exception ex) {
            if ((FT.GenericBL.GenericConfigManager.SINGLEINTERFACE_ACTIVE_STATUS == "ON")) {
                this.lblLogonMsgText = FT.GenericBL.MsgManager.GetMsgCodeValue("10001");
            }
            else {
                this.lblLogonMsgText = FT.GenericBL.MsgManager.GetMsgCodeValue("0");
            }
            FT.GenericBL.ErrorLog.WriteLog("LoginDefault.aspx", "Logon", FT.GenericBL.GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, ex);
        }
    }
    
    /// <summary>
    /// Its single object parameter matches the System.Threading.TimerCallback signature; it
    /// delegates to Redirect and logs any exception.
    /// </summary>
    private void AutoRedirect(object objState) {
        try {
            this.Redirect();
        }
        catch (System.Exception ex) {
            FT.GenericBL.ErrorLog.WriteLog("LoginDefault.aspx", "AutoRedirect", FT.GenericBL.GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, ex);
        }
    }
    
    /// <summary>
    /// Sends the browser to the LBS forgot-password page and ends the response; errors are logged
    /// under the AutoRedirect name.
    /// </summary>
    private void Redirect() {
        try {
            this.Response.Redirect(("~/" + FT.GenericBL.ConfigManager.LBS_FORGOT_PWD_URL), true);
        }
        catch (System.Exception ex) {
            FT.GenericBL.ErrorLog.WriteLog("LoginDefault.aspx", "AutoRedirect", FT.GenericBL.GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, ex);
        }
    }
    
    /// <summary>
    /// Logs the posted MAC with the user id first, then writes it through stored procedure
    /// stp_InsertMacAddress on the web-admin database, passing user, group and MAC in that order; a
    /// rejected MAC is only logged.
    /// </summary>
    private void InsertMacAddress(string strUserId, string strGroupId) {
        FT.GenericBL.ErrorLog.WriteLog("LoginDefault.aspx", "InsertMacAddress", ("MAC Address:- " 
                        + (this.hidMACAdress.Value + (" of the Logged-on user: " + strUserId))));
        if (this.IsValidMACAddress(this.hidMACAdress.Value)) {
            Microsoft.Practices.EnterpriseLibrary.Data.Database GenDB = Microsoft.Practices.EnterpriseLibrary.Data.DatabaseFactory.CreateDatabase(FT.GenericBL.GenericConfigManager.WEBADMIN_CONN_STRING, true);
            GenDB.ExecuteNonQuery("stp_InsertMacAddress", new object[] {
                        strUserId,
                        strGroupId,
                        this.hidMACAdress.Value});
        }
        else {
            FT.GenericBL.ErrorLog.WriteLog("LoginDefault.aspx", "InsertMacAddress", ("MAC Address not found for the Logged-on user: " + strUserId));
        }
    }
    
    /// <summary>
    /// Returns an HTML fragment for strFilePath, cached under strCacheName. When
    /// CommonMethods.CacheCheck returns false, the mapped file is read whole and cached; otherwise
    /// the cached string is returned. A missing file or any exception yields an empty string.
    /// </summary>
    protected string LoadLoginDivs(string strFilePath, string strCacheName) {
        System.IO.StreamReader objStreamReader = null;
        string strDiv = "";
        try {
            if ((FT.TradingBL.CommonMethods.CacheCheck(strCacheName) != true)) {
                if (System.IO.File.Exists(HttpContext.Current.Server.MapPath(strFilePath))) {
                    string MapFile = HttpContext.Current.Server.MapPath(strFilePath);
                    objStreamReader = new System.IO.StreamReader(MapFile);
                    strDiv = objStreamReader.ReadToEnd();
                    // Absolute expiry 20 minutes after loading with no sliding renewal, so
                    // repeated reads do not extend the entry's life.
                    HttpContext.Current.Cache.Add(strCacheName, strDiv, null, DateTime.Now.AddMinutes(20), System.Web.Caching.Cache.NoSlidingExpiration, System.Web.Caching.CacheItemPriority.Normal, null);
                }
            }
            else {
                strDiv = ((string)(HttpContext.Current.Cache[strCacheName]));
            }
        }
        catch {  
        }
      finally {
          // Closes the reader whether the read succeeded or failed.
          if ((objStreamReader != null)) {
              objStreamReader.Close();
              objStreamReader.Dispose();
          }
      }
        // Returns the empty initial value when the file is missing, the read throws, or the cache
        // holds nothing under the key.
        return strDiv;
    }
    
    /// <summary>
    /// Empties the id, group and password boxes, resets the mode radios, clears the message and
    /// unticks the terms and show-password boxes.
    /// </summary>
    protected void btnClear_Click(object sender, System.EventArgs e) {
        try {
            this.ClearForm();
            this.lblLogonMsgText = "";
            this.chkTnC.Checked = false;
            this.chkshowpassword.Checked = false;
        }
        catch (System.Exception ex) {
            FT.GenericBL.ErrorLog.WriteLog("Login.aspx", "btnClear_Click", FT.GenericBL.GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, ex);
        }
    }
    
    /// <summary>
    /// Declining the force-login prompt: mobile goes through Utility.RedirectToLogin; others
    /// redirect to Login.aspx with endResponse false, so the rest of the page lifecycle still runs.
    /// </summary>
    protected void btnNo_Click(object sender, System.EventArgs e) {
        try {
            if ((this.IsMobileRequest == true)) {
                FT.Utility.RedirectToLogin(this.IsMobileRequest);
            }
            else {
                this.Response.Redirect("~/Login.aspx", false);
            }
        }
        catch (System.Exception ex) {
            FT.GenericBL.ErrorLog.WriteLog("LoginMaster.master", "btnNo_Click", FT.GenericBL.GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, ex);
        }
    }
    
    /// <summary>
    /// Accepting the prompt: ForceLogout returns an empty string when the logout request succeeds,
    /// and the forced Logon pass then repeats the login; any other result is shown as a message
    /// with the login block restored and the summary hidden.
    /// </summary>
    protected void btnYes_Click(object sender, System.EventArgs e) {
        try {
            string logoutProcess = this.ForceLogout();
            if ((logoutProcess == "")) {
                this.Logon(true);
            }
            else {
                this.strForceLogoutMsg = logoutProcess;
                this.divLogin.Style.Add("display", "block");
                this.divForceLogin.Style.Add("display", "none");
                this.lblLogonMsgText = this.strForceLogoutMsg;
                this.LoginValidationSummaryText.ShowSummary = false;
            }
        }
        catch (System.Exception ex) {
            FT.GenericBL.ErrorLog.WriteLog("LoginMaster.master", "btnYes_Click", FT.GenericBL.GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, ex);
        }
    }
    
    /// <summary>
    /// Replaces six %%=...=%% placeholders in the fragment with values from GetBrokerInfo: rows 0,
    /// 1 and 3 each supply columns 2 and 3. A null or empty table leaves the text unchanged; on any
    /// exception the error is logged and the text built so far is returned.
    /// </summary>
    private string GetMembershipDetails(string rawDetails) {
        System.Text.StringBuilder sbDetails = new System.Text.StringBuilder(rawDetails);
        try {
            System.Data.DataTable dtBrokerInfo = FT.TradingBL.Reports.GetBrokerInfo();
            if (((dtBrokerInfo != null) 
                        && (dtBrokerInfo.Rows.Count > 0))) {
                string NSEMemberCode = "%%=NSEMemberId=%%";
                string NSESEBIRegNo = "%%=NSESEBIRegNo=%%";
                string BSEMemberCode = "%%=BSEMemberId=%%";
                string BSESEBIRegNo = "%%=BSESEBIRegNo=%%";
                string MCXMemberCode = "%%=MCXMemberId=%%";
                string MCXFMCRefNo = "%%=MCXFMCRegNo=%%";
                sbDetails.Replace(NSEMemberCode, dtBrokerInfo.Rows[0][2].ToString());
                sbDetails.Replace(NSESEBIRegNo, dtBrokerInfo.Rows[0][3].ToString());
                sbDetails.Replace(BSEMemberCode, dtBrokerInfo.Rows[1][2].ToString());
                sbDetails.Replace(BSESEBIRegNo, dtBrokerInfo.Rows[1][3].ToString());
                sbDetails.Replace(MCXMemberCode, dtBrokerInfo.Rows[3][2].ToString());
                sbDetails.Replace(MCXFMCRefNo, dtBrokerInfo.Rows[3][3].ToString());
            }
        }
        catch (System.Exception ex) {
            FT.GenericBL.ErrorLog.WriteLog("LoginMaster.master", "GetMembershipDetails", FT.GenericBL.GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, ex);
        }
        return sbDetails.ToString();
    }
    
    /// <summary>
    /// Finishes a successful login by writing script to the response. It maps product names onto
    /// the session user, may transfer to the password-settings page, and otherwise opens the notice
    /// page, NetNet.aspx with encrypted proxy settings, or NetNetAllied.aspx. The proxy values it
    /// reads are those AuthenticateUser stored on this page instance during the same request.
    /// </summary>
    private void LoginUser(bool bLoginThroughOdin, string strUserId, string strGroupId) {
        try {
            // The product-name table is attached to the session user first; an exception there
            // skips every later step of this method.
            this.UpdateProductTypeNewName();
            // Raw script tags for Function.js and Login.js go straight into the response, ahead of
            // the rendered page output.
            this.Response.Write((("<script language=\"javascript\" src=\"" 
                            + (FT.BasePage.JSFolder + "Function.js")) 
                            + "\" type=\"text/javascript\"></script>"));
            this.Response.Write((("<script language=\"javascript\" src=\"" 
                            + (FT.BasePage.JSFolder + "Login.js")) 
                            + "\" type=\"text/javascript\"></script>"));
            System.Collections.Specialized.NameValueCollection objNameValue = new System.Collections.Specialized.NameValueCollection();
            // Each proxy value is URL-encoded with Encoding.Default, then the whole collection is
            // encrypted into one query string by CryptoQueryStringHandler.
            objNameValue.Add("ProxyIP", HttpUtility.UrlEncode(this.ProxyIP, System.Text.Encoding.Default));
            objNameValue.Add("ProxyPort", HttpUtility.UrlEncode(this.ProxyPort, System.Text.Encoding.Default));
            objNameValue.Add("ProxyUid", HttpUtility.UrlEncode(this.ProxyUid, System.Text.Encoding.Default));
            objNameValue.Add("ProxyPwd", HttpUtility.UrlEncode(this.ProxyPwd, System.Text.Encoding.Default));
            // ActiveX is reported true only when the proxy is enabled and chkUseActiveX is ticked;
            // without a proxy both flags are 'false'.
            if (this.IsProxyEnabled) {
                objNameValue.Add("ProxyEnabled", "true");
                if (this.chkUseActiveX.Checked) {
                    objNameValue.Add("ActiveX", "true");
                }
                else {
                    objNameValue.Add("ActiveX", "false");
                }
            }
            else {
                objNameValue.Add("ProxyEnabled", "false");
                objNameValue.Add("ActiveX", "false");
            }
            string strProxyParams = FT.TradingBL.CryptoQueryStringHandler.EncryptQueryStrings(objNameValue, "QUERYSTRING_KEY_PLACEHOLDER");
            string strProxyQueryString = string.Concat("?", strProxyParams);
            FT.TradingBL.User TUser = FT.SessionManager.GetLoggedinUser;
            // With PASSWORD_SETTINGS_STATUS 'ON' and settings not yet valid for this user, the ids
            // go into Session and Server.Transfer hands the request to frmPwdSettings.aspx with
            // the encrypted proxy parameters, so the window scripts below are not written.
            if (((FT.GenericBL.ConfigManager.PASSWORD_SETTINGS_STATUS == "ON") 
                        && (TUser.CheckPasswordSettings(strUserId, strGroupId) == false))) {
                this.Session["UserID"] = strUserId;
                this.Session["GroupId"] = strGroupId;
                string strUrl = (("../EndUser/frmPwdSettings.aspx?Product=NETNET&Login=Y&ProxyParams=" + strProxyParams));
                this.Server.Transfer(strUrl);
            }
            // NetNet.aspx and the notice page are used only when the user logs in through Odin and
            // TRADING_ACTIVE_STATUS is true; otherwise the allied page opens.
            if (bLoginThroughOdin 
                        && FT.GenericBL.GenericConfigManager.TRADING_ACTIVE_STATUS) {
                // The notice check needs both the ConfigManager flag and the
                // ADDENDUM_NOTICE_POPDISPLAY_FLAG app setting to be 'ON'. When
                // GetAccepetdNoticeStatus reports a false ResponseStatus, no window script is
                // written.
                if (((FT.GenericBL.ConfigManager.ADDENDUM_NOTICE_DISPLAY_FLAG == "ON") 
                            && (System.Configuration.ConfigurationManager.AppSettings["ADDENDUM_NOTICE_POPDISPLAY_FLAG"] == "ON"))) {
                    FT.TradingBL.AddedumNotice objUserNotice = new FT.TradingBL.AddedumNotice();
                    objUserNotice.GroupID = strGroupId.Trim();
                    objUserNotice.UserId = strUserId.Trim();
                    FT.GenericBL.GenericResponse objGenericResponse = objUserNotice.GetAccepetdNoticeStatus(-1);
                    if (objGenericResponse.ResponseStatus) {
                        System.Data.DataTable dtUserNotice = objGenericResponse.ResponseDataset.Tables[0];
                        System.Data.DataRow UserNotice = null;
                        // Only the first row is read; the notice page opens when both its Notice
                        // List and Notice ID List columns are non-empty.
                        if ((dtUserNotice.Rows.Count > 0)) {
                            UserNotice = dtUserNotice.Rows[0];
                        }
                        string noticeRedirectUrl = string.Empty;
                        if (((dtUserNotice.Rows.Count > 0) 
                                    && ((UserNotice["Notice List"].ToString() != "") 
                                    && (UserNotice["Notice ID List"].ToString() != "")))) {
                            System.Collections.Specialized.NameValueCollection objUserParams = new System.Collections.Specialized.NameValueCollection();
                            objUserParams.Add("UserId", HttpUtility.UrlEncode(strUserId.Trim(), System.Text.Encoding.Default));
                            objUserParams.Add("GroupId", HttpUtility.UrlEncode(strGroupId.Trim(), System.Text.Encoding.Default));
                            string strPopupParams = FT.TradingBL.CryptoQueryStringHandler.EncryptQueryStrings(objUserParams, "QUERYSTRING_KEY_PLACEHOLDER");
                            noticeRedirectUrl = (FT.GenericBL.ConfigManager.ADDENDUM_NOTICE_DISPLAY_URL + ("?Data=" + strPopupParams));
                            // Replaces the parent location with Message.aspx and opens the notice
                            // URL, whose Data query holds encrypted, URL-encoded user and group
                            // ids, in a window named 'hMain' followed by the user code.
                            this.Response.Write(((("<script>window.parent.location.replace(\'../Message.aspx\');OpenWindow(\'../Trading/" 
                                            + (noticeRedirectUrl + "\',\'hMain")) 
                                            + (FT.SessionManager.GetLoggedinUser.UserCode + "\');</script>"))));
                        }
                        else {
                            // No pending notice: open NetNet.aspx with the proxy query in the same
                            // named window.
                            this.Response.Write((("<script>window.parent.location.replace(\'../Message.aspx\');OpenWindow(\'../Trading/NetNet.aspx" 
                                        + (strProxyQueryString + "\',\'hMain")) 
                                        + (FT.SessionManager.GetLoggedinUser.UserCode + "\');</script>")));
                        }
                    }
                }
                else {
                    this.Response.Write((("<script>window.parent.location.replace(\'../Message.aspx\');OpenWindow(\'../Trading/NetNet.aspx" 
                                + (strProxyQueryString + "\',\'hMain")) 
                                + (FT.SessionManager.GetLoggedinUser.UserCode + "\');</script>")));
                }
            }
            else {
                // Allied route: the window name is 'hMain', then the time as hhmmss, then the user
                // id; at 09:05:07 for user 'AB1' it is 'hMain090507AB1'. 'hh' is the 12-hour
                // clock, so 21:05:07 gives the same digits.
                this.Response.Write((("<script>window.location = \'../Message.aspx\';OpenWindow(\'../NetNetAllied.aspx\',\'hMain" 
                                + (System.DateTime.Now.ToString("hhmmss") + (FT.SessionManager.GetLoggedinUser.UserId + "\');</script>")))));
            }
        }
        catch (System.Exception ex) {
            FT.GenericBL.ErrorLog.WriteLog("LoginMaster.master", "GetMembershipDetails", FT.GenericBL.GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, ex);
        }
    }
    
    /// <summary>
    /// Handles the OTP panel. With hidAction '0' it verifies txtOtp1 through Utility.Authenticate
    /// and acts on the first '|' field of the reply; with any other value it also needs txtOtp2 and
    /// calls Utility.Synchronize. An empty box shows its prompt and takes focus.
    /// </summary>
    protected void btnAuthenticate_Click(object sender, System.EventArgs e) {
        try {
            this.lblAuth.Text = "";
            if ((this.txtOtp1.Value == "")) {
                this.lblAuth.Text = this.OTP1_MSG;
                this.txtOtp1.Focus();
            }
            else {
                FT.TradingBL.User thisUser = FT.SessionManager.GetLoggedinUser;
                string strPwd1 = string.Empty;
                string strPwd2 = string.Empty;
                string strResponse = "";
                strPwd1 = this.txtOtp1.Value.Trim();
                if ((this.hidAction.Value == "0")) {
                    // Authenticate receives the session user's ids, the trimmed OTP and the user's
                    // SSO settings; an empty reply changes nothing on the page.
                    strResponse = FT.Utility.Authenticate(thisUser.UserId, thisUser.GroupId, strPwd1, true, thisUser.SSOEnabled, thisUser.SSOAPPId, thisUser.SSOInstanceId);
                    if ((strResponse.Length > 0)) {
                        string[] strParams = strResponse.Split('|');
                        // A reply starting with '0' continues the login: a token login reruns
                        // Logon with the user's stored token, mobile and tablet redirect, and
                        // desktop runs LoginUser with the session user's values.
                        if ((strParams[0] == "0")) {
                            if ((this.hidLoginBySSOToken.Value == "1")) {
                                this.Logon(false, true, thisUser.SSOTokenId);
                            }
                            else {
                                if ((this.IsMobileRequest == true)) {
                                    this.Response.Redirect("~/LBS/PasswordPolicyM.aspx", true);
                                }
                                else {
                                    if ((this.IsTabletRequest == true)) {
                                        this.Response.Redirect("~/Tablet/NetNetTablet.aspx", true);
                                    }
                                    else {
                                        this.LoginUser(thisUser.LoginThroughOdin, thisUser.UserId, thisUser.GroupId);
                                    }
                                }
                            }
                        }
                        else {
                            // Reply '4' for vendor '4' fills message A15, putting field 1
                            // converted by ConvertToNormalDate into %%DATE%% and field 2 into
                            // %%TIME%%; each placeholder is replaced only if present.
                            if (((strParams[0] == "4") 
                                        && ((thisUser.VendorId == "4") 
                                        && (strParams.Length != 5)))) {
                                string strCipherLockMsgResponse = FT.GenericBL.MsgManager.GetMsgCodeValue("A15");
                                string strFormattedDate = FT.Utility.ConvertToNormalDate(strParams[1]);
                                string strFormattedTime = strParams[2];
                                if ((strCipherLockMsgResponse.Contains("%%DATE%%") == true)) {
                                    strCipherLockMsgResponse = strCipherLockMsgResponse.Replace("%%DATE%%", strFormattedDate);
                                }
                                if ((strCipherLockMsgResponse.Contains("%%TIME%%") == true)) {
                                    strCipherLockMsgResponse = strCipherLockMsgResponse.Replace("%%TIME%%", strFormattedTime);
                                }
                                this.lblAuth.Text = strCipherLockMsgResponse;
                            }
                            else {
                                if (((strParams[0] == "4") 
                                            && (thisUser.VendorId == "4"))) {
                                    string strCipherLockMsgResponse = FT.GenericBL.MsgManager.GetMsgCodeValue("A15");
                                    string strFormattedDate = FT.Utility.ConvertToNormalDate(strParams[1]);
                                    string strFormattedTime = strParams[2];
                                    if ((strCipherLockMsgResponse.Contains("%%DATE%%") == true)) {
                                        strCipherLockMsgResponse = strCipherLockMsgResponse.Replace("%%DATE%%", strFormattedDate);
                                    }
                                    if ((strCipherLockMsgResponse.Contains("%%TIME%%") == true)) {
                                        strCipherLockMsgResponse = strCipherLockMsgResponse.Replace("%%TIME%%", strFormattedTime);
                                    }
                                    this.lblAuth.Text = strCipherLockMsgResponse;
                                }
                                else {
                                    // Other replies: two fields put field 1 into lblAuth and, with
                                    // '9' first and the cipher link enabled, hide the generate
                                    // link; otherwise '1' with field 3 equal to '3' joins fields 1
                                    // and 2 into the label.
                                    if ((strParams.Length == 2)) {
                                        this.lblAuth.Text = strParams[1];
                                        if (((strParams[0] == "9") 
                                                    && thisUser.IsCipherLnkEnabled)) {
                                            this.divGenPTN.Style.Add("display", "none");
                                        }
                                    }
                                    else {
                                        if (((strParams[0] == "1") 
                                                    && (strParams[3] == "3"))) {
                                            this.lblAuth.Text = (strParams[1] + strParams[2]);
                                        }
                                    }
                                }
                            }
                        }
                        // For vendor '4', a third field of '10' hides the generate link after any
                        // of the branches above.
                        if (((thisUser.VendorId == "4") 
                                    && (strParams[2] == "10"))) {
                            this.divGenPTN.Style.Add("display", "none");
                        }
                    }
                }
                else {
                    // Sync path: both consecutive passwords are sent and field 1 of the reply is
                    // shown, whatever field 0 says.
                    if ((this.txtOtp2.Value == "")) {
                        this.lblAuth.Text = this.OTP2_MSG;
                        this.txtOtp2.Focus();
                    }
                    else {
                        strPwd2 = this.txtOtp2.Value;
                        // The first OTP is trimmed, the second is sent as typed.
                        strResponse = FT.Utility.Synchronize(thisUser.UserId, thisUser.GroupId, strPwd1, strPwd2);
                        if ((strResponse.Length > 0)) {
                            string[] strParams = strResponse.Split('|');
                            this.lblAuth.Text = strParams[1];
                        }
                    }
                }
            }
        }
        catch (System.Exception ex) {
            FT.GenericBL.ErrorLog.WriteLog("LoginMaster.master", "GetMembershipDetails", FT.GenericBL.GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, ex);
        }
    }
    
    /// <summary>
    /// Exposes the logon message label's text; most outcome paths write their message through this
    /// property.
    /// </summary>
    public string lblLogonMsgText {
        get {
            return this.lblLogonMsg.Text;
        }
        set {
            this.lblLogonMsg.Text = value;
        }
    }
    
    /// <summary>
    /// Gives access to the validation summary so btnLogon_Click can show it and btnYes_Click can
    /// hide it.
    /// </summary>
    public System.Web.UI.WebControls.ValidationSummary LoginValidationSummaryText {
        get {
            return this.LoginValidationSummary;
        }
        set {
            this.LoginValidationSummary = value;
        }
    }
    
    /// <summary>
    /// Simple get/set wrappers over private backing strings declared at the end of the class;
    /// Page_Load fills each from a ConfigManager caption on every request.
    /// </summary>
    public string useVKCaption {
        get {
            return this._useVKCaption;
        }
        set {
            this._useVKCaption = value;
        }
    }
    
    public string rememberidCaption {
        get {
            return this._rememberidCaption;
        }
        set {
            this._rememberidCaption = value;
        }
    }
    
    public string appmodeCaption {
        get {
            return this._appmode;
        }
        set {
            this._appmode = value;
        }
    }
    
    public string refreshCaption {
        get {
            return this._refreshCaption;
        }
        set {
            this._refreshCaption = value;
        }
    }
    
    public string streamCaption {
        get {
            return this._streamCaption;
        }
        set {
            this._streamCaption = value;
        }
    }
    
    public string passwordCaption {
        get {
            return this._passwordCaption;
        }
        set {
            this._passwordCaption = value;
        }
    }
    
    /// <summary>
    /// Holds the disclaimer already cut to 140 characters by Page_Load.
    /// </summary>
    public string Gen2FADisclaimer {
        get {
            return this._2FADisclaimer;
        }
        set {
            this._2FADisclaimer = value;
        }
    }
    
    /// <summary>
    /// Restores remembered values from cookies written by AuthenticateUser and the language
    /// handler; a missing cookie leaves its field as it is. No cookie is read for the proxy
    /// password.
    /// </summary>
    public void GetClientCookie() {
        HttpCookie ClientCookie = FT.HttpRequestManager.getCookie("NetNetClientID");
        HttpCookie GroupIdCookie = FT.HttpRequestManager.getCookie("NetNetGroupIdCookie");
        HttpCookie ProxyIPCookie = FT.HttpRequestManager.getCookie("NetNetProxyIP");
        HttpCookie ProxyPortCookie = FT.HttpRequestManager.getCookie("NetNetProxyPort");
        HttpCookie ProxyUidCookie = FT.HttpRequestManager.getCookie("NetNetProxyUid");
        HttpCookie langCookie = FT.HttpRequestManager.getCookie("Language");
        if ((ClientCookie != null)) {
            this.txtClientID.Value = ClientCookie.Value;
        }
        if ((GroupIdCookie != null)) {
            this.txtGroupID.Value = GroupIdCookie.Value;
        }
        if ((ProxyIPCookie != null)) {
            this.txtProxyIP.Value = ProxyIPCookie.Value;
        }
        if ((ProxyPortCookie != null)) {
            this.txtProxyPort.Value = ProxyPortCookie.Value;
        }
        if ((ProxyUidCookie != null)) {
            this.txtProxyUid.Value = ProxyUidCookie.Value;
        }
        if ((langCookie != null)) {
            // Needs FillLanguageDDL to have bound the list first, so the remembered culture can be
            // selected.
            this.ddlLanguage.SelectedValue = langCookie.Value;
        }
    }
    
    /// <summary>
    /// Write-only setters that Page_Load uses to copy the device flags into bMobileDevice and
    /// bTabDevice.
    /// </summary>
    public bool IsMobileDevice {
        set {
            this.bMobileDevice = value;
        }
    }
    
    public bool IsTabletDevice {
        set {
            this.bTabDevice = value;
        }
    }
    
    /// <summary>
    /// Only the exact text 'Y' turns the virtual keyboard flag on; Page_Load passes
    /// VK_ACTIVE_STATUS in through strVirtualKeyboard.
    /// </summary>
    public string VirtualKeyboard {
        set {
            if ((value == "Y")) {
                this.bVirtualKB = true;
            }
            else {
                this.bVirtualKB = false;
            }
        }
    }
    
    /// <summary>
    /// Read-only views of the proxy state that AuthenticateUser sets after a successful login with
    /// chkUseProxy ticked; LoginUser encrypts them into its query.
    /// </summary>
    public bool IsProxyEnabled {
        get {
            return this.bIsProxyEnabled;
        }
    }
    
    public string ProxyIP {
        get {
            return this.strProxyIP;
        }
    }
    
    public string ProxyPort {
        get {
            return this.strProxyPort;
        }
    }
    
    public string ProxyUid {
        get {
            return this.strProxyUid;
        }
    }
    
    public string ProxyPwd {
        get {
            return this.strProxyPwd;
        }
    }
    
    /// <summary>
    /// Only 'ON' enables the group id; any other value moves focus to the client id and disables
    /// the required and pattern validators on the group id, so it may be left blank.
    /// </summary>
    public string XplazaSwitch {
        set {
            if ((value == "ON")) {
                this.bXPlazaEnabled = true;
                this.txtGroupID.Focus();
            }
            else {
                this.txtClientID.Focus();
                this.rfvGroupId.Enabled = false;
                this.revGroupId.Enabled = false;
            }
        }
    }
    
    /// <summary>
    /// Stores the requested mode and, when strFtReserved is '0', ticks Refresh for 0 and Stream for
    /// any other number. With any other strFtReserved the mode is forced to '1' and Stream is
    /// ticked, so SetApplicationMode(0) with strFtReserved '1' still stores '1'.
    /// </summary>
    public void SetApplicationMode(int intAppValue) {
        this.hidDefaultLoginMode.Value = intAppValue.ToString();
        if ((this.strFtReserved == "0")) {
            if ((intAppValue == 0)) {
                this.rRefresh.Checked = true;
            }
            else {
                this.rStream.Checked = true;
            }
        }
        else {
            this.hidDefaultLoginMode.Value = "1";
            this.rStream.Checked = true;
        }
    }
    
    /// <summary>
    /// Makes divJSEnabled visible; among the shown calls only the mobile and tablet branch of
    /// Page_Load uses it.
    /// </summary>
    public void EnblDeblJSDiv() {
        this.divJSEnabled.Style.Add("display", "block");
    }
    
    /// <summary>
    /// APP_MODE_FLAG 'OFF' hides the mode and use-proxy blocks; otherwise the mode block is made
    /// visible unless bMobileDevice is set, which is why Page_Load sets IsMobileDevice first.
    /// </summary>
    public void SetLoginThroughODIN() {
        if ((FT.GenericBL.ConfigManager.APP_MODE_FLAG == "OFF")) {
            this.divAppMode.Style.Add("display", "none");
            this.dvUseProxy.Style.Add("display", "none");
        }
        else {
            if (!this.bMobileDevice) {
                this.divAppMode.Visible = true;
            }
        }
    }
    
    /// <summary>
    /// Group id messages are set only for failed group validators, and only when those controls
    /// exist; the user id and password messages are set every time.
    /// </summary>
    public void SetValidationMessages() {
        if (((this.rfvGroupId != null) 
                    && !this.rfvGroupId.IsValid)) {
            this.rfvGroupId.ErrorMessage = "Please enter Member Id";
        }
        if (((this.revGroupId != null) 
                    && !this.revGroupId.IsValid)) {
            this.revGroupId.ErrorMessage = "Member Id contains invalid characters";
        }
        this.rfvClientId.ErrorMessage = "Please enter User Id";
        this.rfvPassword.ErrorMessage = "Please enter Password";
        this.revClientId.ErrorMessage = "User Id contains invalid characters";
    }
    
    /// <summary>
    /// Shows the proxy panel and turns its IP and port pattern validators on only when chkUseProxy
    /// is ticked, so unticked posts skip proxy validation.
    /// </summary>
    public void SetProxyFields() {
        if (this.chkUseProxy.Checked) {
            this.divProxy.Style.Add("display", "block");
            this.revProxyIP.Enabled = true;
            this.revProxyPort.Enabled = true;
        }
        else {
            this.divProxy.Style.Add("display", "none");
            this.revProxyIP.Enabled = false;
            this.revProxyPort.Enabled = false;
        }
    }
    
    /// <summary>
    /// Accepts the trimmed value unless it is empty, equals 'not found' or 'undefined', or starts
    /// with 'Exception' or 'SocketException'. A padded value passes in its trimmed form, while
    /// 'SocketException: ...' fails.
    /// </summary>
    private bool IsValidMACAddress(string strPostedMACAddress) {
        bool blnValidMACAddress = false;
        string strMACAddress = strPostedMACAddress.Trim();
        if (((strMACAddress.StartsWith("SocketException") != true) 
                    && ((strMACAddress.StartsWith("Exception") != true) 
                    && ((strMACAddress != "not found") 
                    && ((strMACAddress != "undefined") 
                    && (string.IsNullOrEmpty(strMACAddress) != true)))))) {
            blnValidMACAddress = true;
        }
        return blnValidMACAddress;
    }
    
    /// <summary>
    /// Builds a User object whose constructor yields the AuthCode, AuthMsg and IsLogonSuccess read
    /// right after, and returns that success flag with other results in the ref parameters. On
    /// success it sets LoginMode, stores session values, writes remember cookies and captures proxy
    /// values; some failures keep the user in session or send a logout. Exceptions trigger a logout
    /// when a token exists and are rethrown.
    /// </summary>
    public bool AuthenticateUser(ref string logonCode, ref string logonMsg, ref string strUserId, ref string strGroupId, ref bool bLoginThroughOdin, bool bForceLogin, bool bLoginUserBySSOToken, string strSSOToken) {
        FT.TradingBL.User TUser = null;
        bool blnLoginSuccess = false;
        try {
            string userId = "";
            string groupId = "";
            string password = "";
            string clientIP = "";
            bool bSPWD = false;
            // Proceeds only when every field validator passed, or for forced and token logins;
            // otherwise all refs stay unchanged and false is returned.
            if (((this.rfvClientId.IsValid == true) 
                        && ((this.rfvPassword.IsValid == true) 
                        && ((this.revClientId.IsValid == true) 
                        && ((this.rfvGroupId.IsValid == true) 
                        && (this.revGroupId.IsValid == true))))) 
                        || (bForceLogin 
                        || bLoginUserBySSOToken)) {
                // A forced login reuses id, password and group from the session user instead of
                // the form.
                if (bForceLogin) {
                    TUser = FT.SessionManager.GetLoggedinUser;
                    userId = TUser.UserId;
                    password = TUser.Password;
                    groupId = TUser.GroupId;
                }
                else {
                    // Form login upper-cases and trims the user id; the group id is upper-cased
                    // only when the exchange plaza is enabled and stays empty otherwise. The
                    // password is trimmed after Validate has decrypted it.
                    userId = this.txtClientID.Value.ToUpper().Trim();
                    if (this.bXPlazaEnabled) {
                        groupId = this.txtGroupID.Value.ToUpper();
                    }
                    password = this.txtPassword.Value.Trim();
                }
                clientIP = FT.TradingBL.CommonMethods.GetClientIpAddress(this.Page);
                if ((FT.GenericBL.ConfigManager.MAC_CAPTURE 
                            && this.IsValidMACAddress(this.hidMACAdress.Value))) {
                    clientIP = (clientIP + ("," + this.hidMACAdress.Value));
                }
                // Mobile gives 2; otherwise hidStreamMode 'true' gives 0 and any other value 3.
                int iAppMode = 0;
                if (this.IsMobileRequest) {
                    iAppMode = 2;
                }
                else {
                    if ((this.hidStreamMode.Value == "true")) {
                        iAppMode = 0;
                    }
                    else {
                        iAppMode = 3;
                    }
                }
                // TERMS_AND_CONDITION_CHECK 'ON' sets the flag and 'OFF' clears it; any other
                // value also leaves it false.
                if ((FT.GenericBL.ConfigManager.TERMS_AND_CONDITION_CHECK == "ON")) {
                    bSPWD = true;
                }
                else {
                    if ((FT.GenericBL.ConfigManager.TERMS_AND_CONDITION_CHECK == "OFF")) {
                        bSPWD = false;
                    }
                }
                // The session id identifies the login unless it comes from a token, in which case
                // the token is passed in that position as well as in its own argument.
                TUser = new FT.TradingBL.User(userId, password, "", groupId, clientIP, iAppMode, (bLoginUserBySSOToken ? strSSOToken : this.Session.SessionID), bSPWD, bForceLogin, bLoginUserBySSOToken, strSSOToken, true);
                logonCode = TUser.AuthCode;
                logonMsg = TUser.AuthMsg;
                strUserId = userId;
                // strGroupId comes from the User object rather than from the typed group id.
                strGroupId = TUser.GroupId;
                blnLoginSuccess = TUser.IsLogonSuccess;
                bLoginThroughOdin = TUser.LoginThroughOdin;
                // The address, MAC included when captured, is set on the user after construction
                // and later stored in session as ClientIPAddr.
                TUser.ClientIPAddress = clientIP;
                // LoginMode: 1 when not logging in through Odin, with a fixed ManagerVersion for
                // non-Odin users. Through Odin with strFtReserved '0', Stream ticked and streaming
                // allowed gives 2, any other case 1; with strFtReserved not '0' it is 2.
                if (blnLoginSuccess) {
                    if ((bLoginThroughOdin == false)) {
                        TUser.LoginMode = 1;
                        if ((TUser.OdinUser == false)) {
                            TUser.ManagerVersion = "9.1.0.5";
                        }
                    }
                    else {
                        if ((this.strFtReserved == "0")) {
                            if (this.rStream.Checked) {
                                if (TUser.StreamingAllowed) {
                                    TUser.LoginMode = 2;
                                }
                                else {
                                    TUser.LoginMode = 1;
                                }
                            }
                            else {
                                TUser.LoginMode = 1;
                            }
                        }
                        else {
                            TUser.LoginMode = 2;
                        }
                    }
                    // Stored under NetNetUser with the inactivity flag and client address; later
                    // steps read the session user through SessionManager.GetLoggedinUser.
                    FT.SessionManager.AddSession("NetNetUser", TUser);
                    FT.SessionManager.AddSession("IsInactiveUser", TUser.IsInactiveUser());
                    FT.SessionManager.AddSession("ClientIPAddr", TUser.ClientIPAddress);
                    // Remember-me cookies are written with the value 15 passed to setCookie; the
                    // group cookie only when the exchange plaza is enabled. The proxy password is
                    // not saved.
                    if (this.chkRememberMyId.Checked) {
                        FT.HttpRequestManager.setCookie("NetNetClientID", userId, 15);
                        if ((this.bXPlazaEnabled == true)) {
                            FT.HttpRequestManager.setCookie("NetNetGroupIdCookie", groupId, 15);
                        }
                    }
                    if (this.chkRememberProxy.Checked) {
                        FT.HttpRequestManager.setCookie("NetNetProxyIP", this.txtProxyIP.Value, 15);
                        FT.HttpRequestManager.setCookie("NetNetProxyPort", this.txtProxyPort.Value, 15);
                        FT.HttpRequestManager.setCookie("NetNetProxyUid", this.txtProxyUid.Value, 15);
                    }
                    // These copies feed the ProxyIP, ProxyPort, ProxyUid and ProxyPwd properties
                    // that LoginUser encrypts into its query.
                    if (this.chkUseProxy.Checked) {
                        this.bIsProxyEnabled = true;
                        this.strProxyIP = this.txtProxyIP.Value;
                        this.strProxyPort = this.txtProxyPort.Value;
                        this.strProxyUid = this.txtProxyUid.Value;
                        this.strProxyPwd = this.txtProxyPwd.Value;
                    }
                }
                else {
                    // Codes 10008, 10021 and 10007 still store the user in session, which the
                    // forced retry, ForceLogout and the change-password path then read.
                    if (((TUser.AuthCode == "10008") 
                                || ((TUser.AuthCode == "10021") 
                                || TUser.AuthCode == "10007"))) {
                        FT.SessionManager.AddSession("NetNetUser", TUser);
                    }
                    else if ((((logonCode == "3") 
                                || (logonCode == "4")))) {
                        if (((TUser != null) 
                                    && ((TUser.OCToken != null) 
                                    && (TUser.OCToken != "")))) {
                            TUser.SendLogoutRequest();
                        }
                    }
                }
            }
        }
        catch (System.Exception ex) {
            FT.GenericBL.ErrorLog.WriteLog("LoginUC.ascx", "AuthenticateUser", FT.GenericBL.GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, ex);
            if (((TUser != null) 
                        && ((TUser.OCToken != null) 
                        && (TUser.OCToken != "")))) {
                TUser.SendLogoutRequest();
            }
            throw ex;
        }
        return blnLoginSuccess;
    }
    
    /// <summary>
    /// Leaves the proxy fields and all checkboxes as they are.
    /// </summary>
    public void ClearForm() {
        try {
            this.txtClientID.Value = "";
            this.txtGroupID.Value = "";
            this.txtPassword.Value = "";
            this.rRefresh.Checked = true;
            this.rStream.Checked = false;
        }
        catch (System.Exception ex) {
            FT.GenericBL.ErrorLog.WriteLog("Login.aspx", "ClearForm()", FT.GenericBL.GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, ex);
        }
    }
    
    /// <summary>
    /// Returns an empty string when SendForceLogoutRequest returns 0, the user's ForceLogoutMsg for
    /// any other result, and message FL2 after an exception.
    /// </summary>
    public string ForceLogout() {
        try {
            FT.TradingBL.User thisUser = FT.SessionManager.GetLoggedinUser;
            if ((thisUser.SendForceLogoutRequest() == 0)) {
                return "";
            }
            else {
                return thisUser.ForceLogoutMsg;
            }
        }
        catch (System.Exception ex) {
            FT.GenericBL.ErrorLog.WriteLog("LoginUC.ascx", "ForceLogout()", FT.GenericBL.GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, ex);
            return FT.GenericBL.MsgManager.GetMsgCodeValue("FL2");
        }
    }
    
    protected void GetProxyCookie(object sender, System.EventArgs e) {
    }
    
    /// <summary>
    /// Toggles the sync row and hidAction together: showing it sets '1', so btnAuthenticate_Click
    /// synchronizes; hiding it sets '0' and clears the second OTP. Visible is changed alongside the
    /// display style and is what the next click tests.
    /// </summary>
    protected void btnClickHere_Click(object sender, System.EventArgs e) {
        this.lblAuth.Text = "";
        if ((this.divSync.Visible != true)) {
            this.divSync.Style.Add("display", "block");
            this.hidAction.Value = "1";
            this.divSync.Visible = true;
        }
        else {
            this.divSync.Style.Add("display", "none");
            this.hidAction.Value = "0";
            this.txtOtp2.Value = "";
            this.divSync.Visible = false;
        }
    }
    
    /// <summary>
    /// Registers a script that resizes the window to 400 by 750 only when
    /// Utility.DetectMobileDevice returns false; Page_Load calls this for mobile requests on
    /// non-postback loads.
    /// </summary>
    private void LoadJavaScript() {
        try {
            if ((FT.Utility.DetectMobileDevice() != true)) {
                this.Page.ClientScript.RegisterClientScriptBlock(this.GetType(), "PageResize", "<script>window.resizeTo(400, 750);</script>");
            }
        }
        catch (System.Exception ex) {
            FT.GenericBL.ErrorLog.WriteLog("LoginDefault.aspx", "LoadJavaScript", FT.GenericBL.GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, ex);
        }
    }

    /// <summary>
    /// Binds English always and adds Hindi when the comma-separated NETNET_ALLOWED_MULTILINGUAL
    /// contains the exact item '2'. '1,2' gives both, while '1' or '1, 2' gives English only,
    /// because items are not trimmed.
    /// </summary>
    public void FillLanguageDDL() {
        try {
            string[] languages = FT.GenericBL.ConfigManager.NETNET_ALLOWED_MULTILINGUAL.Split(",".ToCharArray());
            bool bHindiAllowed = false;
            foreach (string language in languages)
            {
                if (language == "2")
                {
                    bHindiAllowed = true;
                    continue;
                }
            }
            System.Collections.Generic.Dictionary<string, string> dictLanguages = new System.Collections.Generic.Dictionary<string, string>();
            dictLanguages.Add("English", "en-GB");
            if (bHindiAllowed)
            {
                dictLanguages.Add("Hindi", "hi-IN");
            }
            // Each dictionary entry binds its Key as the shown text and its Value, the culture
            // name, as the item value that the rest of the page compares with 'en-GB'.
            this.ddlLanguage.DataSource = dictLanguages;
            this.ddlLanguage.DataTextField = "Key";
            this.ddlLanguage.DataValueField = "Value";
            this.ddlLanguage.DataBind();

        }
        catch (Exception ex) { 
            FT.GenericBL.ErrorLog.WriteLog("LoginDefault.aspx", "ddlLanguage", FT.GenericBL.GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, ex);
        }
    }
    
    /// <summary>
    /// Remembers the choice in the Language cookie and reloads the customizable areas for it, then
    /// sets link captions. Unlike LoadCustomizableDivs it uses the non-tablet file for each area,
    /// skips divAbout, and picks a Hindi ca5M file for mobile.
    /// </summary>
    protected void ddlLanguage_SelectedIndexChanged(object sender, System.EventArgs e) {
        try {
            this.bPopUp = true;
            // Page_Load and GetClientCookie read this cookie on later non-postback loads.
            FT.HttpRequestManager.setCookie("Language", this.ddlLanguage.SelectedValue, 15);
            System.Web.UI.HtmlControls.HtmlGenericControl CustArea = null;
            if ((this.IsMobileRequest != true)) {
                if ((base.FindControl("CustArea1") != null)) {
                    HttpContext.Current.Cache.Remove("CustArea1");
                    string customizableHTMLDiv = string.Empty;
                    CustArea = ((System.Web.UI.HtmlControls.HtmlGenericControl)(base.FindControl("CustArea1")));
                    if ((this.ddlLanguage.SelectedValue == "en-GB")) {
                        customizableHTMLDiv = this.LoadLoginDivs("../Files/ca1.htm", "CustArea1");
                    }
                    else {
                        customizableHTMLDiv = this.LoadLoginDivs("../Hindi/Files/ca1.htm", "CustArea1");
                    }
                    customizableHTMLDiv = this.GetMembershipDetails(customizableHTMLDiv);
                    CustArea.InnerHtml = customizableHTMLDiv;
                }
                if ((base.FindControl("CustArea2") != null)) {
                    HttpContext.Current.Cache.Remove("CustArea2");
                    CustArea = ((System.Web.UI.HtmlControls.HtmlGenericControl)(base.FindControl("CustArea2")));
                    if ((this.ddlLanguage.SelectedValue == "en-GB")) {
                        CustArea.InnerHtml = this.LoadLoginDivs("../Files/ca2.htm", "CustArea2");
                    }
                    else {
                        CustArea.InnerHtml = this.LoadLoginDivs("../Hindi/Files/ca2.htm", "CustArea2");
                    }
                }
                if ((base.FindControl("CustArea2a") != null)) {
                    HttpContext.Current.Cache.Remove("CustArea2a");
                    CustArea = ((System.Web.UI.HtmlControls.HtmlGenericControl)(base.FindControl("CustArea2a")));
                    if ((this.ddlLanguage.SelectedValue == "en-GB")) {
                        CustArea.InnerHtml = this.LoadLoginDivs("../Files/ca2a.htm", "CustArea2a");
                    }
                    else {
                        CustArea.InnerHtml = this.LoadLoginDivs("../Hindi/Files/ca2a.htm", "CustArea2a");
                    }
                }
                if ((base.FindControl("CustArea2b") != null)) {
                    HttpContext.Current.Cache.Remove("CustArea2b");
                    CustArea = ((System.Web.UI.HtmlControls.HtmlGenericControl)(base.FindControl("CustArea2b")));
                    if ((this.ddlLanguage.SelectedValue == "en-GB")) {
                        CustArea.InnerHtml = this.LoadLoginDivs("../Files/ca2b.htm", "CustArea2b");
                    }
                    else {
                        CustArea.InnerHtml = this.LoadLoginDivs("../Hindi/Files/ca2b.htm", "CustArea2b");
                    }
                }
                if ((base.FindControl("CustArea3") != null)) {
                    HttpContext.Current.Cache.Remove("CustArea3");
                    CustArea = ((System.Web.UI.HtmlControls.HtmlGenericControl)(base.FindControl("CustArea3")));
                    if ((FT.GenericBL.ConfigManager.APPLICATION_MODE == 1)) {
                        if ((this.ddlLanguage.SelectedValue == "en-GB")) {
                            CustArea.InnerHtml = this.LoadLoginDivs("../Files/ca3.htm", "CustArea3");
                        }
                        else {
                            CustArea.InnerHtml = this.LoadLoginDivs("../Hindi/Files/ca3.htm", "CustArea3");
                        }
                    }
                    else {
                        CustArea.InnerHtml = "";
                    }
                }
                if ((base.FindControl("CustArea4") != null)) {
                    HttpContext.Current.Cache.Remove("CustArea4");
                    CustArea = ((System.Web.UI.HtmlControls.HtmlGenericControl)(base.FindControl("CustArea4")));
                    if ((this.ddlLanguage.SelectedValue == "en-GB")) {
                        CustArea.InnerHtml = this.LoadLoginDivs("../Files/ca4.htm", "CustArea4");
                    }
                    else {
                        CustArea.InnerHtml = this.LoadLoginDivs("../Hindi/Files/ca4.htm", "CustArea4");
                    }
                }
                if ((base.FindControl("CustArea5") != null)) {
                    HttpContext.Current.Cache.Remove("CustArea5");
                    CustArea = ((System.Web.UI.HtmlControls.HtmlGenericControl)(base.FindControl("CustArea5")));
                    if ((this.ddlLanguage.SelectedValue == "en-GB")) {
                        CustArea.InnerHtml = this.LoadLoginDivs("../Files/ca5.htm", "CustArea5");
                    }
                    else {
                        CustArea.InnerHtml = this.LoadLoginDivs("../Hindi/Files/ca5.htm", "CustArea5");
                    }
                }
                if ((base.FindControl("CustArea6") != null)) {
                    HttpContext.Current.Cache.Remove("CustArea6");
                    CustArea = ((System.Web.UI.HtmlControls.HtmlGenericControl)(base.FindControl("CustArea6")));
                    if ((this.ddlLanguage.SelectedValue == "en-GB")) {
                        CustArea.InnerHtml = this.LoadLoginDivs("../Files/LoginHeader.htm", "CustArea6");
                    }
                    else {
                        CustArea.InnerHtml = this.LoadLoginDivs("../Hindi/Files/LoginHeader.htm", "CustArea6");
                    }
                }
            }
            else {
                this.LoginFAQ.NavigateUrl = "~/LBS/LoginFailureM.aspx";
                if ((base.FindControl("CustArea5M") != null)) {
                    HttpContext.Current.Cache.Remove("CustArea5M");
                    CustArea = ((System.Web.UI.HtmlControls.HtmlGenericControl)(base.FindControl("CustArea5M")));
                    if ((this.ddlLanguage.SelectedValue == "en-GB")) {
                        CustArea.InnerHtml = this.LoadLoginDivs("../Files/ca5M.htm", "CustArea5M");
                    }
                    else {
                        CustArea.InnerHtml = this.LoadLoginDivs("../Hindi/Files/ca5M.htm", "CustArea5M");
                    }
                }
            }
            // Session CULTURE, when set, overrides strSelectedCulture; the new dropdown value is
            // not copied into it here.
            if ((this.Session["CULTURE"] != null)) {
                this.strSelectedCulture = this.Session["CULTURE"].ToString();
            }
            // English captions for 'en-GB', Hindi captions for any other value.
            if ((this.ddlLanguage.SelectedValue == "en-GB")) {
                this.ChangePassword.Text = "Change Password";
                this.NewRegistration.Text = "New Registration";
                this.ForgotPassword.Text = "Forgot Password";
                this.lblLanguage.Text = "Language:";
            }
            else {
                this.ChangePassword.Text = "पासवर्ड बदलें";
                this.NewRegistration.Text = "नया रजिस्ट्रेशन";
                this.ForgotPassword.Text = "पासवर्ड भूल गया";
                this.lblLanguage.Text = "भाषा:";
            }
        }
        catch (System.Exception ex) {
            FT.GenericBL.ErrorLog.WriteLog("LoginDefault.aspx", "ddlLanguage_SelectedIndexChanged", FT.GenericBL.GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, ex);
        }
    }

    /// <summary>
    /// Asks Utility.ReGenerateCipherCode for a new cipher and builds strCipherOtpMsg from the '|'
    /// reply. On mobile it reads the cooling period and, while waiting, disables the button, may
    /// show the remaining time and schedules a reload through the RegeneratePeriod meta; desktop
    /// sets hidCPFlag 'true' instead.
    /// </summary>
    protected void hpGenerateCipher_Click(object sender, System.EventArgs e)
    {
        try
        {
            this.hidCPFlag.Value = "false";
            FT.TradingBL.User objUser = FT.SessionManager.GetLoggedinUser;
            string result = FT.Utility.ReGenerateCipherCode(objUser.UserId, objUser.GroupId, "1");
            string[] ReGenresponse = result.Split('|');
            // The success branch needs field 0 '0', non-empty fields 1 and 2, and a field count
            // other than five; field 1 is parsed as a date and field 2 used as the time. Anything
            // else shows field 1 as the message.
            if ((ReGenresponse[0] == "0") && ReGenresponse[1] != "" && ReGenresponse[2] != "" && ReGenresponse.Length != 5)
            {
                string strCipherMsgTemplate = FT.GenericBL.MsgManager.GetMsgCodeValue("A15");
                string strSentDate = System.Convert.ToDateTime(ReGenresponse[1]).ToString("dd-MMM-yyyy");
                string strSentTime = ReGenresponse[2];
                this.strCipherOtpMsg = "Enter 2FA Password sent on ";
                // Message A15 is only tested for %%DATE%% and %%TIME%%; the date and time are
                // appended to the fixed text, not substituted into A15.
                if (strCipherMsgTemplate.Contains("%%DATE%%"))
                {
                    this.strCipherOtpMsg = this.strCipherOtpMsg + " on " + strSentDate;
                }
                if (strCipherMsgTemplate.Contains("%%TIME%%"))
                {
                    this.strCipherOtpMsg = this.strCipherOtpMsg + " at " + strSentTime;
                }
            }
            else
            {
                this.strCipherOtpMsg = ReGenresponse[1];
            }
            if (this.IsMobileRequest == true)
            {
                string strCoolingPeriod = FT.Utility.GetCipherCoolingPeriod();
                string[] CoolingPeriod = strCoolingPeriod.Split('|');
                // Field 1 must parse as an integer; waiting applies only when field 0 is '1' and
                // that number is above 0.
                int waitingSeconds = Convert.ToInt32(CoolingPeriod[1]);
                if (CoolingPeriod[0] == "1" && waitingSeconds > 0)
                {
                    this.hpGenerateCipher.Enabled = false;
                    string strRegenerationUrlWithQueryStr = this.Request.Url.ToString();
                    // The reload URL gets '?2FA=1' when the request has no 2FA value, so Page_Load
                    // reopens the OTP panel after the wait.
                    if (this.Request.QueryString["2FA"] == null)
                        strRegenerationUrlWithQueryStr = this.Request.Url + "?2FA=1";

                    if (CoolingPeriod[2] == "1")
                    {
                        // Splits seconds into hh:mm:ss. 3725 gives '01:02:05 hrs'; 125 gives
                        // '00:02:05', cut to '02:05 mins'; 45 gives '45 secs'. Hours wrap at 24,
                        // so 90000 seconds shows '01:00:00 hrs'.
                        int hh = (waitingSeconds / 3600) % 24;
                        int mm = (waitingSeconds / 60) % 60;
                        int ss = (waitingSeconds) % 60;
                        string remainingTime =
                             (hh < 10 ? "0" + hh : hh.ToString()) + ":" +
                             (mm < 10 ? "0" + mm : mm.ToString()) + ":" +
                             (ss < 10 ? "0" + ss : ss.ToString());
                        if (hh > 0)
                            remainingTime += " hrs";
                        if (hh == 0 && mm > 0)
                            remainingTime = remainingTime.Substring(3) + " mins";
                        else if (hh == 0 && mm == 0 && ss > 0)
                            remainingTime = remainingTime.Substring(6) + " secs";

                        this.lblCoolingPeriodText.Text = FT.GenericBL.ConfigManager.GENERATE_CIPHER_CAPTION + " option will be enabled in " + remainingTime;
                    }

                    // The meta content becomes the seconds, '; url=' and the URL built above, so
                    // 120 seconds gives '120; url=' followed by that URL.
                    RegeneratePeriod.Attributes.Add("content", waitingSeconds + "; url=" + strRegenerationUrlWithQueryStr);
                }

            }
            else
            {
                // Desktop skips the cooling logic and only sets hidCPFlag to 'true'.
                hidCPFlag.Value = "true";
            }
            // A fifth field of '5' stores that value in hidCoolCounter and disables the button on
            // any device.
            if (ReGenresponse.Length >= 5 && ReGenresponse[4] == "5")
            {
                this.hidCoolCounter.Value = ReGenresponse[4];
                this.hpGenerateCipher.Enabled = false;
            }
        }
        catch (System.Exception ex)
        {
            FT.GenericBL.ErrorLog.WriteLog("LoginDefault.aspx", "hpGenerateCipher_Click", FT.GenericBL.GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, ex);
        }
    }

    /// <summary>
    /// Enables the logon button only while the terms box is ticked; pairs with Page_Load disabling
    /// it for mobile when terms checking is on.
    /// </summary>
    protected void chkTnC_Click(object sender, System.EventArgs e)
    {
        try
        {
            if ((chkTnC.Checked) == true)
            {
                this.btnLogon.Enabled = true;
                
            }
            else
            {
                this.btnLogon.Enabled = false;
            }
        }
        catch (System.Exception ex)
        {
            FT.GenericBL.ErrorLog.WriteLog("LoginDefault.aspx", "hpGenerateCipher_Click", FT.GenericBL.GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, ex);
        }
    }

    /// <summary>
    /// Mobile uses LBS_FORGOT_PWD_URL; others use strForgotPwdUrl, which Page_Load of this same
    /// postback has already switched to the tablet URL for tablets.
    /// </summary>
    protected void btnRedirectFP_Click(object sender, EventArgs e)
    {
        try
        {
            if (this.IsMobileRequest == true)
                this.Response.Redirect("~/" + FT.GenericBL.ConfigManager.LBS_FORGOT_PWD_URL, true);
            else
                this.Response.Redirect("~/" + this.strForgotPwdUrl, true);      
        }
        catch (System.Exception ex)
        {
            FT.GenericBL.ErrorLog.WriteLog("LoginDefault.aspx", "btnRedirectFP_Click", FT.GenericBL.GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, ex);
        }
    }

    /// <summary>
    /// Updating the UserLogon object so that the classes can use it
    /// </summary>
    private void UpdateProductTypeNewName()
    {
        // The mapping reply is pairs split by ';', each pair split by ':'; 'A:B;C:D' yields rows
        // (A, B) and (C, D). Each pair needs both parts, and the finished table replaces
        // ProductTypeNameMaping on the session user.
        string strNewOldProductMappingResponse = FT.TradingBL.CommonMethods.GetOldNewProductTypeMapping();
        string[] strSplitNewOldProductMapping = strNewOldProductMappingResponse.Split(';');
        System.Data.DataTable objDataTable = new System.Data.DataTable();
        // Settig the DataTable fields with data Types
        objDataTable.Columns.Add("OLD_NAME", typeof(string));
        objDataTable.Columns.Add("NEW_NAME", typeof(string));

        for (int i = 0; i < strSplitNewOldProductMapping.Length; i++)
        {
            // Spliting the Response to fill the Data rows
            string[] strProdTypeRow = strSplitNewOldProductMapping[i].Split(':');

            // Filling the data rows with actual values
            objDataTable.Rows.Add(strProdTypeRow[0], strProdTypeRow[1]);
        }
        FT.SessionManager.GetLoggedinUser.ProductTypeNameMaping = objDataTable;
    }
    /// <summary>
    /// Starts a token login from Page_Load. The hidden flag is posted back with the OTP form, so
    /// btnAuthenticate_Click knows to repeat Logon with the token; Logon takes the user id from
    /// txtClientID, which Page_Load fills just before this call.
    /// </summary>
    private void LoginUserByToken(string strUserId, string strSSOToken)
    {
        hidLoginBySSOToken.Value = "1"; // Because this function is being used in page load where hidLoginBySSOToken.Value having none
        Logon(false, true, strSSOToken);
    }
    #region Private variables
    /// <summary>
    /// Virtual KeyBoard Active/Inactive Flag
    /// </summary>
    protected string strVirtualKeyboard = FT.GenericBL.ConfigManager.VK_ACTIVE_STATUS;
    /// <summary>
    /// Exchange Plaza Active/Inactive Flag
    /// </summary>
    private string strExchangePlaza = FT.GenericBL.ConfigManager.XPLAZA_ACTIVE_STATUS;

    /// <summary>
    /// Message OTP5, looked up when the page object is created and shown when the first OTP box is
    /// empty.
    /// </summary>
    private string OTP1_MSG = FT.GenericBL.MsgManager.GetMsgCodeValue("OTP5");
    /// <summary>
    /// Shown when synchronization is chosen but the second OTP box is empty.
    /// </summary>
    private string OTP2_MSG = "Please enter second consecutive password/token for synchronization";
    /// <summary>
    /// Footer File Upload
    /// </summary>
    protected string FooterActivationLBS = FT.GenericBL.ConfigManager.LBS_INNERPAGE_FOOTER_ACTIVATION;
    /// <summary>
    /// Forgot Password url
    /// </summary>
    private string strForgotPwdUrl = FT.GenericBL.ConfigManager.FORGOT_PWD_URL;
    /// <summary>
    /// Change Password url
    /// </summary>
    private string strChangePwdUrl = "ChangePassword.aspx?Message=";
    /// <summary>
    /// New Registration url
    /// </summary>
    private string strNewRegistrationUrl = "../EndUser/frmNewUserRegistration.aspx?mode=NUR";
    /// <summary>
    /// Force clogout msg
    /// </summary>
    protected string strForceLogoutMsg = FT.GenericBL.MsgManager.GetMsgCodeValue("FL1");

    /// <summary>
    /// for language based Logon Screen
    /// </summary>
    protected string strSelectedCulture = string.Empty;

    /// <summary>
    /// OTP Synchronization msg
    /// </summary>
    protected string strSyncMsg = FT.GenericBL.MsgManager.GetMsgCodeValue("OTP4");

    /// <summary>
    /// OTP prompt text set from the cipher login message or by hpGenerateCipher_Click; empty at the
    /// start of each request.
    /// </summary>
    protected string strCipherOtpMsg = string.Empty;

    /// <summary>
    /// Result of Utility.IncludeCSS for the login page, set in Page_Load.
    /// </summary>
    protected string strCSS = string.Empty;
    /// <summary>
    /// Login page caption text
    /// </summary>
    protected string strLoginHeaderText = FT.GenericBL.ConfigManager.LOGIN_HEADER_TEXT;
    /// <summary>
    /// OTP1 caption text
    /// </summary>
    protected string strOtpCaption = FT.GenericBL.ConfigManager.SEONDLEVELAUTH_OTP_CAPTION;
    /// <summary>
    /// OTP2 caption text
    /// </summary>
    protected string strSyncOtpCaption = FT.GenericBL.ConfigManager.SEONDLEVELAUTH_SYNC_OTP_CAPTION;
    /// <summary>
    /// Is Server Reserved
    /// </summary>  
    protected string strFtReserved = FT.GenericBL.ConfigManager.FT_RESERVED;

    /// <summary>
    /// Backing strings for the caption properties; like every initializer here they are reset when
    /// each request creates a new page object.
    /// </summary>
    protected string _streamCaption = string.Empty;
    string _refreshCaption = string.Empty;
    string _useVKCaption = string.Empty;
    string _rememberidCaption = string.Empty;
    string _appmode = string.Empty;
    /// <summary>
    /// Proxy values copied from the form by AuthenticateUser after a successful login with
    /// chkUseProxy ticked; otherwise they stay empty and LoginUser encodes empty strings.
    /// </summary>
    private string strProxyIP = string.Empty;
    private string strProxyPort = string.Empty;
    private string strProxyUid = string.Empty;
    private string strProxyPwd = string.Empty;

    /// <summary>
    /// Read from ConfigManager when the page object is created.
    /// </summary>
    protected int intPasswordLength = FT.GenericBL.ConfigManager.PASSWORD_LENGTH;
    protected string strActiveXFlag = FT.GenericBL.ConfigManager.ACTIVEX_FLAG;
    /// <summary>
    /// Login FAQ Active/Inactive Flag
    /// </summary>
    public string strLoginFAQ = FT.GenericBL.ConfigManager.LBS_LOGIN_FAQ_FLAG;
    /// <summary>
    /// Terms and conditions url
    /// </summary>
    public string strTnC = FT.GenericBL.ConfigManager.TERMS_AND_CONDITION_URL;

    /// <summary>
    /// Password Caption
    /// </summary>
    string _passwordCaption = string.Empty;

    /// <summary>
    /// Second Level auth Disclaimer
    /// </summary>
    string _2FADisclaimer = string.Empty;
    /// <summary>
    /// To show or not to show the 'show password' ( SHOW_PASSWORD_STATUS)
    /// </summary>
    protected string strShowPasswordFlag = string.Empty;
    #endregion
}
