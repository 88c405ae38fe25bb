// Stand-in for the device's share sheet, which NativeShare hands its picture to: each request is
// recorded in ShareSheet.Requests and printed; nothing is posted.
using System.Collections.Generic;

public class ShareRequest
{
    // The picture's file and the app aimed at ("facebook", "twitter", "instagram"; null for the
    // general sheet).
    public string ImagePath;
    public string App;
}

public static class ShareSheet
{
    public static readonly List<ShareRequest> Requests = new List<ShareRequest>();

    public static void Share(string imagePath, string app)
    {
        Requests.Add(new ShareRequest { ImagePath = imagePath, App = app });
        UnityEngine.Debug.Log("[Share] " + (app ?? "share sheet") + ": " + imagePath);
    }
}
