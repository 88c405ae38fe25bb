/// <summary>
/// Three values; NativeShare.NewShareButton passes the lowercased name, such as "facebook", as the
/// app.
/// </summary>
public enum ShareType
{
    FACEBOOK,
    TWITTER,
    INSTAGRAM
}
