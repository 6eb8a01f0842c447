/*
 * Serves the stylesheet for the first-run administrator-credentials overlay as a dynamic page:
 * initialisation disables page state, and Render writes a fixed CSS body with a CSS content type
 * and a week-long expiry. The text is split only where list-item marker images are referenced, so
 * the value of LS.General.PathPrefix() can be inserted before each images/ path.
 */
using System.Web;
using System.Web.SessionState;
using System.Web.UI;

namespace ASP
{
    /// <summary>
    /// Read-only session access means requests for this stylesheet do not hold the exclusive
    /// per-session lock.
    /// </summary>
    public class css_firstrun_admincredentials_css_aspx : Page, IReadOnlySessionState
    {
        /// <summary>
        /// Runs before the page lifecycle; with view state and event validation off, the page emits
        /// no hidden state or validation data, which suits a response that is pure CSS.
        /// </summary>
        protected override void FrameworkInitialize()
        {
            base.FrameworkInitialize();
            ResponseEncoding = "utf-8";
            EnableViewState = false;
            EnableEventValidation = false;
        }

        protected override void Render(HtmlTextWriter writer)
        {
            HttpContext.Current.Response.AddHeader("Content-Type", "text/css");
            // 10080 minutes is 7 days, so browsers may keep serving a cached copy of these overlay
            // styles for up to a week after they change.
            Response.Expires = 10080;

            // Everything up to the first list-style-image url(' is written as one literal; single
            // quotes are used inside url() here, so no quote doubling is needed around the spliced
            // prefix, while doubled quotes elsewhere, as in the checkbox selector, emit one double
            // quote.
            writer.Write(@"

#builtInCredentialsOverlay {
    background: rgb(0,0,0,0.7);
    position: fixed;
    top: 0;
    left: 0;
    height: 100%;
    width: 100%;
    display: flex;
    align-items: center;
    justify-content: center;
    z-index: 999999;
    color: #555555;
    font-weight: 200;
    line-height: normal;
    font-size: 16px;
}

#builtInCredentialsModal {
    background: #f4f4f4;
    border-radius: 4px;
    width: 830px;
    height: 715px;
    font-family: 'Segoe UI', Tahoma, Geneva, Verdana, sans-serif;
    padding: 30px;
    box-sizing: border-box;
    position: relative;
}

    #builtInCredentialsModal input,
    #builtInCredentialsModal textarea {
        outline: 0;
    }

.builtInCredentialsHeader {
    display: flex;
    justify-content: center;
}

    .builtInCredentialsHeader span {
        font-size: 24px;
        font-weight: normal;
    }

#builtInCredentialsModal_screen1 fieldset {
    border: 1px solid #d5d7d7;
    border-radius: 4px;
    width: 100%;
    font-size: 0.8em;
    padding: 15px;
}

#builtInCredentialsModal_screen2 fieldset,
#btnAdminCredentialSubmitKey_update fieldset {
    border: 1px solid #d5d7d7;
    border-radius: 4px;
    font-size: 0.8em;
    padding: 0px;
}

#builtInCredentialsOverlay fieldset legend {
    width: auto;
    margin-left: auto;
    margin-right: auto;
}

#builtInCredentialsOverlay fieldset > span,
#footerContainer_screen1 span {
    text-align: center;
    display: block;
}

#builtInCredentialsOverlay fieldset input:not([type=""checkbox""]),
#builtInCredentialsOverlay fieldset .orangeBtn,
#btnAdminCredentialSubmitKey,
#btnAdminCredentialSubmitKey_update {
    display: block;
    margin: 15px auto;
    text-align: center;
    width: 50%;
}

#btnContinue {
    display: block;
    margin: 15px auto;
    height: 30px;
    text-align: center;
    width: 50%;
}

.stylishbuiltInCredentialsOverlay {
    border: 1px solid rgb(175, 175, 175);
    border-radius: 4px;
    padding: 2px 7px;
    box-sizing: border-box;
}

::placeholder {
    color: #d5d7d7;
    opacity: 1; /* Firefox */
}

::-ms-input-placeholder { /* Microsoft Edge */
    color: #d5d7d7;
}

#submitKey_update fieldset {
    margin-top: 50px;
    margin-bottom: 10px;
    background-color: #ffffff;
}

#btnAdminCredentialSubmitKey,
#btnAdminCredentialSubmitKey_update {
    margin-top: 15px;
}

.orangeBtn {
    background-color: #ff8a00;
    color: #ffffff;
    border-color: #ff8a00;
    cursor: pointer;
    display: inline-block;
    padding: 8px 20px;
    line-height: 14px;
    border: solid 2px #F4F4F4 !important;
}

    .orangeBtn:hover {
        background: #ff9911;
        transition: all .5s;
        text-decoration: none;
    }

.disabledBtn {
    background: #ffad4d;
    border-color: #ffb55d;
}

.invalidInput {
    border: 1px solid #ff937f;
    box-shadow: 1px 1px 2px rgb(249, 161, 161);
}

.errorBlock {
    color: #ff0000;
    text-align: center;
    height: 18px;
    width: 100%;
    font-weight: 300;
}

#adminAccountUsername, #adminAccountPassword, #winUsername {
    border-radius: 4px;
    width: 250px;
    padding: 3px;
    margin-top: 5px;
    position: relative;
}

#showPasswordButton {
    margin-left: -40px;
    font-size: 10px;
    font-weight: bold;
    cursor: pointer;
    position: relative;
}

#passwordError, #usernameError, #winUsernameError, #globalAdminCredsError {
    font-weight: 400;
    color: #ff0000;
}
#winUsernameError {
    display: inline-block;
    max-width: 390px;
}

#globalAdminCredsError {
    max-height: 45px;
    float: left;
    overflow: hidden;
    margin-top: -5px;
}

.titles {
    font-weight: 500;
    color: #555555 !important;
}

.inputError {
    border-color: #ff0000;
    color:#ff0000;
}

#reqUppercaseImg, #reqLowercaseImg, #reqNumberImg, #reqLengthImg {
    width: 16px;
    height: 16px;
    margin-right: 5px;
}

.adminCredentialDiv {
    text-align: left; 
    color: #808080;
    width: 100%
}

li.reqError {
    list-style-image: url('");
            // Places the prefix between url(' and images/cross-circle.png, so requirement items
            // marked li.reqError show a cross marker in red; these writes must stay in sequence to
            // keep the url() value intact.
            writer.Write(LS.General.PathPrefix());
            writer.Write(@"images/cross-circle.png');
    color: #ff0000;
}

li.reqOk {
    list-style-image: url('");
            // The same splice for li.reqOk, which pairs the check-circle marker with green text;
            // the final write closes the url() and finishes the stylesheet.
            writer.Write(LS.General.PathPrefix());
            writer.Write(@"images/check-circle.png');
    color: #008000;
}

hr {
    color: #eeeeee;
}
");
        }
    }
}
