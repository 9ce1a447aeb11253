/// <summary>
/// The login page's virtual keyboard: a button per key that types into the password box (VKType in Login.js).
/// </summary>
public class VKUC : System.Web.UI.UserControl {
    /// <summary>
    /// The keys shown, in order.
    /// </summary>
    protected const string Keys = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz@#$%*!_.-";
}
