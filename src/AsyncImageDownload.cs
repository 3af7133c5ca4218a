using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Loads an image over WWW and shows it on a UI Image. Created on first use and kept across scene
/// loads.
/// </summary>
public class AsyncImageDownload : MonoBehaviour
{
    private static AsyncImageDownload _instance;
    public static AsyncImageDownload Instance
    {
        get
        {
            if (_instance == null)
            {
                GameObject obj = new GameObject("AsyncImageDownload");
                _instance = obj.AddComponent<AsyncImageDownload>();
                DontDestroyOnLoad(obj);
            }
            return _instance;
        }
    }

    public void SetAsyncImage(string url, Image image)
    {
        StartCoroutine(DownloadImage(url, image));
    }

    IEnumerator DownloadImage(string url, Image image)
    {
        WWW www = new WWW(url);
        yield return www;
        // A failed download leaves the image as it was.
        if (www.error == null && image != null)
        {
            Texture2D tex = www.texture;
            image.sprite = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f));
        }
    }
}
