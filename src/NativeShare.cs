using UnityEngine;
using System.IO;

/// <summary>
/// On the UIManager's object: writes a PNG of the screen to persistentDataPath and hands it to the
/// device's share sheet, either the general one or the one of a chosen app.
/// </summary>
public class NativeShare : MonoBehaviour
{
    public bool ButtonShare()
    {
        return Share(null);
    }

    public bool NewShareButton(ShareType st)
    {
        return Share(st.ToString().ToLowerInvariant());
    }

    bool Share(string app)
    {
        int width = Screen.width;
        int height = Screen.height;
        Texture2D tex = new Texture2D(width, height, TextureFormat.RGB24, false);
        tex.ReadPixels(new Rect(0, 0, width, height), 0, 0);
        tex.Apply();
        string path = Path.Combine(Application.persistentDataPath, "capture.png");
        File.WriteAllBytes(path, tex.EncodeToPNG());
        ShareSheet.Share(path, app);
        return true;
    }
}
