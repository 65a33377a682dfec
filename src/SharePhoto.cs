using System.IO;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// On the share camera: renders the share picture with the score on it and saves it as PNG.
/// </summary>
public class SharePhoto : MonoBehaviour
{
    public Text label;

    public void CaptureCamera(string path, string text)
    {
        label.text = text;
        GetComponent<Camera>().Render();

        Texture2D texture = new Texture2D(Screen.width, Screen.height);
        texture.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
        texture.Apply();
        File.WriteAllBytes(path, texture.EncodeToPNG());
    }
}
