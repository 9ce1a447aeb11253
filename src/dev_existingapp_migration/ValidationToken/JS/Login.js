// Login page: password encryption, logon, locked-account redirect, virtual keyboard.

// The password as CommonMethods.Decryption reads it: each letter or digit shifted by the key's letter.
function EncryptPassword(text) {
    var ALPHABET = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz";
    var KEY = "NetNet";
    var result = "";
    for (var i = 0; i < text.length; i++) {
        var c = text.charAt(i);
        var p = ALPHABET.indexOf(c);
        result += p < 0 ? c : ALPHABET.charAt((p + ALPHABET.indexOf(KEY.charAt(i % KEY.length))) % ALPHABET.length);
    }
    return result;
}

// The log-on button: validates, posts the application mode, encrypts the password on desktops.
function LogonClick() {
    if (typeof Page_ClientValidate == "function" && !Page_ClientValidate("")) {
        return false;
    }
    var stream = document.getElementById("rStream");
    if (stream) {
        document.getElementById("hidStreamMode").value = stream.checked ? "true" : "false";
    }
    if (bEncryptPwd) {
        var pwd = document.getElementById("txtPassword");
        pwd.value = EncryptPassword(pwd.value);
        document.getElementById("hidEncryptPwd").value = "Encrypted";
    }
    return true;
}

// A locked account goes to the forgot-password page after the given seconds.
function UnlockAccount(seconds) {
    window.setTimeout(function () {
        document.getElementById("btnRedirectFP").click();
    }, parseInt(seconds, 10) * 1000);
}

function VKType(key) {
    var pwd = document.getElementById("txtPassword");
    if (pwd.maxLength <= 0 || pwd.value.length < pwd.maxLength) {
        pwd.value += key;
    }
}

function VKClear() {
    document.getElementById("txtPassword").value = "";
}
