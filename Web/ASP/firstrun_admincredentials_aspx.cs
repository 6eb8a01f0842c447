/*
 * Serves the first-run page where the built-in admin login, and optionally one Windows account,
 * are chosen. It writes one block of client script and markup through a render delegate instead of
 * building child controls. The constructor fills two static fields with the page's file
 * dependencies once per application domain. FrameworkInitialize runs later on the same instance,
 * builds the control tree and then registers those dependencies, and building the tree turns off
 * view state and event validation and attaches __Render__control1 as the only source of output.
 * The rendered script checks the fields in the browser, posts them to the first-run actions page
 * and shows per-field or global errors from the JSON reply, and with no error and all fields valid
 * it sets adminCredentialsFilledIn and, when isFirstRun is defined and true, calls
 * firstRunNextContinue.
 */
namespace ASP {
    using System.Web;
    using System.Web.Security;
    using System.Web.SessionState;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;
    using Ralvorix;
    using ASP;
    
    
    /// <summary>
    /// Page class for the first-run admin credentials screen. It renders one fixed block of script
    /// and markup and adds no server controls, and it serves requests directly as an IHttpHandler.
    /// </summary>
    public class firstrun_admincredentials_aspx : global::Firstrun_AdminCredentials, System.Web.IHttpHandler {
        
        /// <summary>
        /// Static, so one flag covers every instance in the application domain. It starts false and
        /// only the constructor sets it true, after which later constructors skip the dependency
        /// build and reuse __fileDependencies as it stands.
        /// </summary>
        private static bool @__initialized;
        
        /// <summary>
        /// Holds whatever GetWrappedFileDependencies returns for the two paths. The code only
        /// stores it and later hands it to AddWrappedFileDependencies, so its type is left as
        /// object and its shape never matters here. It stays null until the first constructor in
        /// the domain completes the build.
        /// </summary>
        private static object @__fileDependencies;
        
        /// <summary>
        /// DebuggerNonUserCode marks the constructor as non-user code, so the debugger steps over
        /// it by default. A new page object, and so a new constructor call, comes with each request
        /// the page handles, but only the first call in the domain does the static build.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public firstrun_admincredentials_aspx() {
            // Assigned on every instance, before and apart from the static check, because it is
            // per-object state of the page. It names the same file as the first dependency entry
            // below, so both must change together if the page moves.
            base.AppRelativeVirtualPath = "~/Firstrun/AdminCredentials.aspx";
            // The dependency list is built once per application domain and kept in static fields.
            // There is no lock. Two first requests may both build it, but they produce the same
            // value.
            if ((firstrun_admincredentials_aspx.@__initialized == false)) {
                string[] dependencies;
                // Sized to exactly two entries. Adding a third dependency means raising this size
                // as well as adding an assignment, or the extra index throws
                // IndexOutOfRangeException.
                dependencies = new string [2];
                // Index 0 repeats the path given to AppRelativeVirtualPath, so edits to the page's
                // own markup are tracked.
                dependencies[0] = "~/Firstrun/AdminCredentials.aspx";
                // Index 1 is the code file, named as the markup path with .cs appended. If that
                // file were renamed, this entry would stop tracking it.
                dependencies[1] = "~/Firstrun/AdminCredentials.aspx.cs";
                // Both the .aspx markup and its code file are registered, so a change to either
                // one invalidates the compiled page.
                firstrun_admincredentials_aspx.@__fileDependencies = this.GetWrappedFileDependencies(dependencies);
                // Written only after __fileDependencies is assigned, so within one thread a true
                // flag means the list is already in place. Nothing in this class sets the flag
                // back to false, so the block runs again only in a new application domain.
                firstrun_admincredentials_aspx.@__initialized = true;
            }
        }

        /// <summary>
        /// Builds no child controls. It only sets page-wide switches, applies the culture and
        /// installs the render delegate. It is called only from FrameworkInitialize with the page
        /// itself as __ctrl, so settings made through __ctrl and through this land on the same
        /// object.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private void @__BuildControlTree(firstrun_admincredentials_aspx @__ctrl) {
            // Event validation and view state are turned off. The page has no server controls that
            // post back, and its data goes to the server by script POST.
            @__ctrl.EnableEventValidation = false;
            // With view state off, no state field is written into the output and nothing from an
            // earlier request is restored. The output then depends only on the literal text and on
            // the two values computed during rendering.
            @__ctrl.EnableViewState = false;
            // Culture is set before the render delegate is attached, so any culture-dependent
            // output uses the request culture.
            this.InitializeCulture();
            // With a render delegate, the page's whole output comes from __Render__control1 rather
            // than from child controls.
            @__ctrl.SetRenderMethodDelegate(new System.Web.UI.RenderMethod(this.@__Render__control1));
        }
        
        /// <summary>
        /// Writes the whole response in five writes, in the same order as the page text: script and
        /// opening markup, then the path prefix inside the POST url, then the rest of the script
        /// and markup, then the anti-forgery markup, then the closing markup. parameterContainer is
        /// not read. In the script, clicking Continue runs all three checks, counting the Windows
        /// account as valid when its checkbox is clear, and posts only if they all pass. The
        /// request is synchronous, so saveAdminCredentials returns the parsed reply directly, and
        /// server field errors override the client checks before the final checkIfValid.
        /// </summary>
        private void @__Render__control1(System.Web.UI.HtmlTextWriter @__w, System.Web.UI.Control parameterContainer) {
            @__w.Write("\r\n\r\n<script type=\"text/javascript\">\r\n\r\n    var passwordValid = false;\r\n    va" +
                    "r usernameValid = false;\r\n    var winAccountValid = false;\r\n    var isValid = fa" +
                    "lse;\r\n\r\n    $(document).on(\'click\', \'#showPasswordButton\', function () {\r\n        " +
                    "var input = $($(this).attr(\"data-toggle\"));\r\n        if (input.attr(\"type\") === " +
                    "\"password\") {\r\n            input.attr(\"type\", \"text\");\r\n            $(this).tex" +
                    "t(\"HIDE\");\r\n        } else {\r\n            input.attr(\"type\", \"password\");\r\n       " +
                    "     $(this).text(\"SHOW\");\r\n        }\r\n    });\r\n    $(document).on(\'click\', \'#" +
                    "btnAdminCredentialSubmitKey\', function (e) {\r\n        var validPass = checkPass" +
                    "word();\r\n        var validName = checkUserName();\r\n        var validWinAccount =" +
                    " !$(\'#winUserAsAdminCheckbox\').is(\':checked\') || checkWinAccount();\r\n        isVali" +
                    "d = validPass && validName && validWinAccount;\r\n        if (isValid) {\r\n         " +
                    "   ShowLoading();\r\n            var saveResponse = saveAdminCredentials();\r\n\r\n      " +
                    "      if (saveResponse.ReturnValues.usernameError) {\r\n                $(\'#admin" +
                    "AccountUsername\').addClass(\'inputError\');\r\n                $(\'#usernameError\')." +
                    "text(saveResponse.ReturnValues.usernameError);\r\n                usernameValid = " +
                    "false;\r\n            } else {\r\n                resetUsernameError();\r\n            }" +
                    "\r\n            if (saveResponse.ReturnValues.passwordError) {\r\n                $(\'#" +
                    "adminAccountPassword\').addClass(\'inputError\');\r\n                $(\'#passwordError" +
                    "\').text(saveResponse.ReturnValues.passwordError);\r\n                passwordValid " +
                    "= false;\r\n            } else {\r\n                resetPasswordError();\r\n            }" +
                    "\r\n            if (saveResponse.ReturnValues.winUserError) {\r\n                $(\'#" +
                    "winUsername\').addClass(\'inputError\');\r\n                $(\'#winUsernameError\').tex" +
                    "t(saveResponse.ReturnValues.winUserError);\r\n                winAccountValid = f" +
                    "alse;\r\n            } else {\r\n                resetWinAccountError();\r\n            }\r\n" +
                    "            HideLoading();\r\n            if (saveResponse.Error) {\r\n               " +
                    " $(\'#globalAdminCredsError\').text(saveResponse.Emsg).attr(\'title\', saveResponse.E" +
                    "msg);\r\n            }\r\n            else {\r\n                $(\'#globalAdminCredsErro" +
                    "r\').text(\'\');\r\n                checkIfValid();\r\n                if (isValid) {\r\n   " +
                    "                 //$(\"#builtInCredentialsOverlay\").remove();\r\n                   " +
                    " adminCredentialsFilledIn = true;\r\n                    if (typeof isFirstRun !== " +
                    "\'undefined\' && isFirstRun) {\r\n                        firstRunNextContinue();\r\n    " +
                    "                }\r\n                }\r\n            }\r\n        }\r\n    });\r\n    $(doc" +
                    "ument).on(\'keyup\', \'#adminAccountUsername\', function (e) {\r\n        if ($(this)" +
                    ".val() !== \'\') {\r\n            checkUserName();\r\n            checkIfValid();\r\n      " +
                    "  }\r\n    });\r\n    $(document).on(\'focusout\', \'#adminAccountUsername\', function (" +
                    "e) {\r\n        checkUserName();\r\n        checkIfValid();\r\n\r\n    });\r\n    $(documen" +
                    "t).on(\'focus\', \'#adminAccountPassword\', function (e) {\r\n        $(\"#passwordReqs" +
                    "\").css(\'visibility\', \'inherit\');\r\n    });\r\n    $(document).on(\'keyup\', \'#admin" +
                    "AccountPassword\', function (e) {\r\n        if ($(this).val() !== \'\') {\r\n          " +
                    "  checkPasswordWhileTyping();\r\n            checkIfValid();\r\n        }\r\n    });\r\n " +
                    "   $(document).on(\'focusout keyup\', \'#adminAccountPassword\', function (e) {\r\n  " +
                    "          checkPassword();\r\n            checkIfValid();\r\n    });\r\n    $(docume" +
                    "nt).on(\'change\', \'#winUserAsAdminCheckbox\', function(e) {\r\n        setWindowsUser" +
                    "CheckBox();\r\n    });\r\n    $(document).on(\'focusout keyup\', \'#winUsername\', func" +
                    "tion (e) {\r\n        if ($(\'#winUserAsAdminCheckbox\').is(\':checked\')) {\r\n            " +
                    "checkWinAccount();\r\n            checkIfValid();\r\n        }\r\n    });\r\n\r\n    function " +
                    "setWindowsUserCheckBox() {\r\n        if ($(\'#winUserAsAdminCheckbox\').is(\':checke" +
                    "d\')) {\r\n            $(\'#winUserReq\').css(\'visibility\', \'inherit\')\r\n            $(\'#" +
                    "winUserData\').show();\r\n            $(\'#winUsername\').focus();\r\n        } else {\r\n   " +
                    "         $(\'#winUserReq\').css(\'visibility\', \'hidden\')\r\n            $(\'#winUserDat" +
                    "a\').hide();\r\n        }\r\n    }\r\n    function checkUserName() {\r\n        var userN" +
                    "ame = $(\'#adminAccountUsername\').val();\r\n        if (userName.length === 0) {\r\n  " +
                    "          $(\'#adminAccountUsername\').addClass(\'inputError\');\r\n            $(\'#user" +
                    "nameError\').text(\"This field cannot be empty.\").show();\r\n            usernameValid" +
                    " = false;\r\n        } else if (userName.length > 50) {\r\n            $(\'#adminAccoun" +
                    "tUsername\').addClass(\'inputError\');\r\n            $(\'#usernameError\').text(\"This fie" +
                    "ld cannot contain more than 50 characters.\").show();\r\n            usernameValid =" +
                    " false;\r\n        } else if (userName.indexOf(\' \') >= 0) {\r\n            $(\'#adminAcc" +
                    "ountUsername\').addClass(\'inputError\');\r\n            $(\'#usernameError\').text(\"Thi" +
                    "s field cannot contain white spaces.\").show();\r\n            usernameValid = false;" +
                    "\r\n        } else if (userName.match(\'^\\\\s+$|[<!@$#%^&:*()>]\')) {\r\n            $(\'#adm" +
                    "inAccountUsername\').addClass(\'inputError\');\r\n            $(\'#usernameError\').text" +
                    "(\"This field cannot contain special characters.\").show();\r\n            usernameVal" +
                    "id = false;\r\n        } else {\r\n            resetUsernameError();\r\n        }\r\n        " +
                    "return usernameValid;\r\n    }\r\n    function checkPasswordWhileTyping() {\r\n        " +
                    "var password = $(\'#adminAccountPassword\').val();\r\n        if (password.length >= " +
                    "10) {\r\n            setSuccess($(\'#reqLength\'));\r\n        } else {\r\n            set" +
                    "Default($(\'#reqLength\'));\r\n        }\r\n        if (password.match(\'(?=.*?[0-9])\'))" +
                    " {\r\n            setSuccess($(\'#reqNumber\'));\r\n        } else {\r\n            setDef" +
                    "ault($(\'#reqNumber\'));\r\n        }\r\n        if (password.match(\'(?=.*?[A-Z])\')) {\r\n" +
                    "            setSuccess($(\'#reqUppercase\'));\r\n        } else {\r\n            setDe" +
                    "fault($(\'#reqUppercase\'));\r\n        }\r\n        if (password.match(\'(?=.*?[a-z])\'" +
                    ")) {\r\n            setSuccess($(\'#reqLowercase\'));\r\n        } else {\r\n            s" +
                    "etDefault($(\'#reqLowercase\'));\r\n        }\r\n    }\r\n    function checkPassword() {\r" +
                    "\n        var allOk = true;\r\n        var password = $(\'#adminAccountPassword\').va" +
                    "l();\r\n        if (password.length === 0) {\r\n            $(\'#passwordError\').text(" +
                    "\"This field cannot be empty.\").show();\r\n            passwordValid = false;\r\n      " +
                    "      allOk = false;\r\n        } else if (password.length > 100) {\r\n            $" +
                    "(\'#passwordError\').text(\"This field cannot contain more than 100 characters.\").sho" +
                    "w();\r\n            passwordValid = false;\r\n            allOk = false;\r\n        } else" +
                    " {\r\n            $(\'#passwordError\').html(\'&nbsp;\');\r\n            $(\'#adminAccountP" +
                    "assword\').removeClass(\'inputError\');\r\n        }\r\n        if (password.length < 10)" +
                    " {\r\n            setFailure($(\'#reqLength\'));\r\n            passwordValid = false;\r" +
                    "\n            allOk = false;\r\n        } else {;\r\n            setSuccess($(\'#reqLengt" +
                    "h\'));\r\n        }\r\n        if (!password.match(\'(?=.*?[0-9])\')) {\r\n            setF" +
                    "ailure($(\'#reqNumber\'));\r\n            passwordValid = false;\r\n            allOk = fals" +
                    "e;\r\n        } else {\r\n            setSuccess($(\'#reqNumber\'));\r\n        }\r\n        i" +
                    "f (!password.match(\'(?=.*?[A-Z])\')) {\r\n            setFailure($(\'#reqUppercase\'));\r\n" +
                    "            passwordValid = false;\r\n            allOk = false;\r\n        } else {\r\n   " +
                    "         setSuccess($(\'#reqUppercase\'));\r\n        }\r\n        if (!password.match(" +
                    "\'(?=.*?[a-z])\')) {\r\n            setFailure($(\'#reqLowercase\'));\r\n            passwo" +
                    "rdValid = false;\r\n            allOk = false;\r\n        } else {\r\n            setSuc" +
                    "cess($(\'#reqLowercase\'));\r\n        }\r\n        if (allOk) {\r\n            resetPasswor" +
                    "dError();\r\n        } else {\r\n            $(\'#adminAccountPassword\').addClass(\'inp" +
                    "utError\');\r\n        }\r\n        return passwordValid;\r\n    }\r\n    function checkWinAc" +
                    "count() {\r\n        var winUser = $(\'#winUsername\').val();\r\n        if (winUser.le" +
                    "ngth === 0) {\r\n            $(\'#winUsername\').addClass(\'inputError\');\r\n            $(" +
                    "\'#winUsernameError\').text(\"This field cannot be empty.\").show();\r\n            winAcco" +
                    "untValid = false;\r\n        } else if (winUser.length > 150) {\r\n            $(\'#winUse" +
                    "rname\').addClass(\'inputError\');\r\n            $(\'#winUsernameError\').text(\"This fiel" +
                    "d cannot contain more than 150 characters.\").show();\r\n            winAccountValid = f" +
                    "alse;\r\n        } else if (winUser.indexOf(\' \') >= 0) {\r\n            $(\'#winUsername" +
                    "\').addClass(\'inputError\');\r\n            $(\'#winUsernameError\').text(\"This field cann" +
                    "ot contain white spaces.\").show();\r\n            winAccountValid = false;\r\n        } e" +
                    "lse if (winUser.match(\'^\\\\s+$|[<!$#%^&:*()>]\')) {\r\n            $(\'#winUsername\').addCl" +
                    "ass(\'inputError\');\r\n            $(\'#winUsernameError\').text(\"This field cannot cont" +
                    "ain special characters.\").show();\r\n            winAccountValid = false;\r\n        }els" +
                    "e\r\n        {\r\n            resetWinAccountError();\r\n        }\r\n        return winAccou" +
                    "ntValid;\r\n    }\r\n    function setFailure(element) {\r\n        element.addClass(\'r" +
                    "eqError\').removeClass(\'reqOk\');\r\n    }\r\n\r\n    function setSuccess(element) {\r\n   " +
                    "     element.addClass(\'reqOk\').removeClass(\'reqError\');\r\n    }\r\n    function setDefa" +
                    "ult(element) {\r\n        element.removeClass(\'reqOk\').removeClass(\'reqError\');\r\n    }" +
                    "\r\n    function checkIfValid() {\r\n        if (usernameValid && passwordValid) {\r\n   " +
                    "         if ($(\'#winUserAsAdminCheckbox\').is(\':checked\')) {\r\n                if (winA" +
                    "ccountValid) {\r\n                    setAllValid();\r\n                } else {\r\n          " +
                    "          setAllInvalid();\r\n                }\r\n            } else {\r\n                setA" +
                    "llValid();\r\n            }\r\n        } else {\r\n            setAllInvalid();\r\n        }\r" +
                    "\n    }\r\n\r\n    function setAllInvalid() {\r\n        isValid = false;\r\n        $(\"#btn" +
                    "AdminCredentialSubmitKey\").addClass(\'disabledBtn\');\r\n        $(\"#btnAdminCredential" +
                    "SubmitKey\").removeClass(\'orangeBtn\');\r\n    }\r\n    function setAllValid() {\r\n        " +
                    "isValid = true;\r\n        $(\"#btnAdminCredentialSubmitKey\").addClass(\'orangeBtn\');\r" +
                    "\n        $(\"#btnAdminCredentialSubmitKey\").removeClass(\'disabledBtn\');\r\n    }\r\n\r\n   " +
                    " function saveAdminCredentials() {\r\n        var returnObject;\r\n        var dataArr" +
                    "ay = {};\r\n        dataArray[\'adminAccountPassword\'] = $(\'#adminAccountPassword\').va" +
                    "l();\r\n        dataArray[\'adminAccountUsername\'] = $(\'#adminAccountUsername\').val();" +
                    "\r\n        dataArray[\'winUsername\'] = $(\'#winUsername\').val();\r\n        dataArray[\'win" +
                    "UserAsAdminCheckbox\'] = $(\'#winUserAsAdminCheckbox\').is(\':checked\');\r\n        $.ajax" +
                    "({\r\n            type: \'POST\',\r\n            data: dataArray,\r\n            url: \'");
            // The application path prefix is written raw inside a JavaScript string literal. The
            // URL therefore resolves from the application root, and the prefix must not contain a
            // quote character.
            @__w.Write(LS.General.PathPrefix());
            // The action name in the query string tells the shared first-run handler which
            // operation to run. The reply text is parsed as JSON with Error, Emsg and ReturnValues
            // fields. cache false stops the browser from reusing an earlier reply to this POST
            // URL.
            @__w.Write("Firstrun/FirstRunActions.aspx?action=saveadmincredentials\',\r\n            success: " +
                    "function (result) {\r\n                returnObject = JSON.parse(result);\r\n      " +
                    "      },\r\n            async: false,\r\n            cache: false\r\n        });\r\n     " +
                    "   return returnObject;\r\n    }\r\n    function resetUsernameError() {\r\n        user" +
                    "nameValid = true;\r\n        $(\'#usernameError\').html(\'&nbsp;\');\r\n        $(\'#admi" +
                    "nAccountUsername\').removeClass(\'inputError\');\r\n    }\r\n    function resetPassword" +
                    "Error() {\r\n        passwordValid = true;\r\n        $(\'#passwordError\').html(\'&nbsp;" +
                    "\');\r\n        $(\'#adminAccountPassword\').removeClass(\'inputError\');\r\n    }\r\n    fun" +
                    "ction resetWinAccountError() {\r\n        winAccountValid = true;\r\n        $(\'#winUse" +
                    "rnameError\').html(\'&nbsp;\');\r\n        $(\'#winUsername\').removeClass(\'inputError\');" +
                    "\r\n    }\r\n</script>\r\n<div id=\"builtInCredentialsOverlay\" style=\"display: none;" +
                    "\">\r\n    <div id=\"builtInCredentialsModal\">\r\n        <div id=\"builtInCredentialsMod" +
                    "al_screen2\" class=\"screen\">\r\n            <div class=\"builtInCredentialsHeader\">\r\n " +
                    "                   <span>Configure your Ralvorix login details</span>\r\n            " +
                    "    </div>\r\n                <div id=\"builtInCredentialsMessage\" style=\"text-align" +
                    ": center;\">\r\n                    <span>Next time you access the web console, you\'" +
                    "ll be asked to log in.<br />\r\n                        Choose below how you\'d like t" +
                    "o log in.</span>\r\n                </div>\r\n                <div style=\"margin-top: 0" +
                    "px;\">\r\n                    <div class=\"adminCredentialDiv\">\r\n                      " +
                    "  <label class=\"titles\">Built-in admin</label>\r\n                        <hr />\r\n   " +
                    "                     <span>Ralvorix has a built-in admin account that you can use t" +
                    "o log in and perform your initial configuration.</span>\r\n                        <br" +
                    " />\r\n                        <br />\r\n                        <div class=\"adminCrede" +
                    "ntialDiv\">\r\n                            <div style=\"float: left;  width:50%\">\r\n      " +
                    "                          <span class=\"titles\">Username</span>\r\n                     " +
                    "           <br />\r\n                                <input type=\"text\" class=\"nospecia" +
                    "lsigns\" id=\"adminAccountUsername\" placeholder=\"Username\" maxlength=\"50\" autofocus/>" +
                    "<br />\r\n                                <span id=\"usernameError\">&nbsp;</span>\r\n      " +
                    "                          <br />\r\n                                <span class=\"tit" +
                    "les\">Password</span>\r\n                                <br />\r\n                         " +
                    "       <input type=\"password\" id=\"adminAccountPassword\" maxlength=\"100\" placeholde" +
                    "r=\"Password\" autocomplete=\"off\"/>\r\n                                <span data-toggle" +
                    "=\"#adminAccountPassword\" id=\"showPasswordButton\">SHOW</span><br />\r\n               " +
                    "                 <span id=\"passwordError\">&nbsp;</span>\r\n                            </d" +
                    "iv>\r\n                            <div style=\"float: right; visibility: hidden; width:5" +
                    "0%\" id=\"passwordReqs\">\r\n                                <label style=\"margin-left: 5" +
                    "%\" class=\"titles\">Password must include</label>\r\n                                <ul" +
                    ">\r\n                                    <li id=\"reqUppercase\">One uppercase character</li>" +
                    "\r\n                                    <li id=\"reqLowercase\">One lowercase character</l" +
                    "i>\r\n                                    <li id=\"reqNumber\">One number</li>\r\n                " +
                    "                    <li id=\"reqLength\">At least 10 characters</li>\r\n                 " +
                    "               </ul>\r\n                                <span id=\"globalAdminCredsError" +
                    "\"></span>\r\n                            </div>\r\n                        </div>\r\n            " +
                    "        </div>\r\n                </div>\r\n                <div style=\"margin-top: 0px; fl" +
                    "oat: left;\">\r\n                    <div class=\"winCredentialDiv\">\r\n                    " +
                    "    <label class=\"titles\">Current Windows user</label>\r\n                        <hr />" +
                    "\r\n                        <span style=\"color: #808080;\">Optionally, you can give one" +
                    " of your Windows user accounts full web console access too. You can give more Windo" +
                    "ws users access later.</span>\r\n                    </div>\r\n                </div> " +
                    "\r\n                <div id=\"windowsUser\" style=\"margin-top: 15px; float: left;\">\r\n          " +
                    "          <table>\r\n                        <tr style=\"vertical-align: top;\">\r\n        " +
                    "                    <td>\r\n                                <input type=\"checkbox\" id=\"wi" +
                    "nUserAsAdminCheckbox\" />\r\n                                <label for=\"winUserAsAdminCh" +
                    "eckbox\">Give one of my Windows users full web console access.</label>\r\n                 " +
                    "           </td>\r\n                            <td rowspan=\"2\" id=\"winUserReq\" style=\"" +
                    "visibility: hidden;\">\r\n                                <label style=\"margin-left: 7%\"" +
                    " class=\"titles\">Allowed user formats:</label>\r\n                                <ul>\r\n" +
                    "                                    <li>NetBIOS domain name\\username</li>\r\n              " +
                    "                      <li>username@domain.com</li>\r\n                                    " +
                    "<li>.\\localusername</li>\r\n                                </ul>\r\n                     " +
                    "       </td>\r\n                        </tr>\r\n                        <tr style=\"vert" +
                    "ical-align: top;\">\r\n                            <td id=\"winUserData\" style=\"display:" +
                    " none\">\r\n                                <input type=\"text\" class=\"nospecialsigns\" " +
                    "id=\"winUsername\" placeholder=\"User\" maxlength=\"150\" autofocus/><br />\r\n              " +
                    "                  <span id=\"winUsernameError\">&nbsp;</span>\r\n                            " +
                    "</td>\r\n                            <td></td>\r\n                        </tr>\r\n           " +
                    "         </table>\r\n                </div>\r\n                <fieldset style=\"display" +
                    ": none;\">                        \r\n                    ");
            // The anti-forgery markup is placed inside a fieldset with display none. It is part of
            // the page but never visible.
            @__w.Write(LS.General.GetCsrfHtml());
            // The Continue button is a div, not a form button, so clicking it never submits a
            // form. Saving happens only through the script handler bound to its id.
            @__w.Write("\r\n                </fieldset>\r\n                <div id=\"btnAdminCredentialSubmitKe" +
                    "y\" class=\"stylishbuiltInCredentialsOverlay submitKey\">Continue</div>\r\n        </di" +
                    "v>\r\n    </div>\r\n</div>\r\n");
        }

        /// <summary>
        /// ASP.NET calls this on each new page instance before the Init stage of the lifecycle.
        /// That makes it the point where the render delegate and the file dependencies are attached
        /// for every request.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void FrameworkInitialize() {
            // The base class's own framework setup runs first. Because __BuildControlTree follows,
            // its settings for view state and event validation win over any values the base
            // assigns.
            base.FrameworkInitialize();
            // The control tree must exist before dependencies are added and before the page
            // lifecycle continues past initialization.
            this.@__BuildControlTree(this);
            // This reuses the static list built in the constructor, so it depends on the
            // constructor having run first.
            this.AddWrappedFileDependencies(firstrun_admincredentials_aspx.@__fileDependencies);
        }
        
        /// <summary>
        /// Takes no input and reads no field, so every instance of this page reports the same
        /// value.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public override int GetTypeHashCode() {
            // A fixed per-type value that ASP.NET uses to tie saved page state to this page type.
            // It must stay the same for the same page.
            return -1252864441;
        }
        
        /// <summary>
        /// This is the IHttpHandler entry point for a request to the page. Passing the context to
        /// the base runs the page lifecycle, which calls FrameworkInitialize early and
        /// __Render__control1 when the page renders.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public override void ProcessRequest(System.Web.HttpContext context) {
            // Request handling is fully delegated to the Page base class.
            base.ProcessRequest(context);
        }
    }
}
