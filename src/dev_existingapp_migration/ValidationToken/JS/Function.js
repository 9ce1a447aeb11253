// Site-wide window helpers.

// The trading window, full screen without toolbars.
function OpenWindow(url, name) {
    var win = window.open(url, name, "left=0,top=0,width=" + screen.availWidth + ",height=" + screen.availHeight +
        ",toolbar=no,menubar=no,location=no,status=yes,resizable=yes,scrollbars=yes");
    if (win) {
        win.focus();
    }
    return win;
}

// A popup for the registration pages.
function openWindow(url) {
    window.open(url, "NetNetRegistration", "width=800,height=600,toolbar=no,menubar=no,location=no,resizable=yes,scrollbars=yes");
}
