/*
 * Lets the user pick an image file in a Windows file dialog and shows it in a RawImage. The
 * dialog's callback starts a coroutine that loads the chosen path as a texture through
 * UnityWebRequest. On failure only the error is logged, and the image already shown stays as it
 * was.
 */
using System.Collections;
using System.Collections.Generic;
using AnotherFileBrowser.Windows;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public class FileBrowserUpdate : MonoBehaviour
{
    public RawImage rawImage;


    public void OpenFileBrowser()
    {
        BrowserProperties prop = new BrowserProperties();
        
        prop.filter = "Image files (*.jpg, *.jpeg, *.jpe, *.jfif, *.png) | *.jpg; *.jpeg; *.jpe; *.jfif; *.png";
        prop.filterIndex = 0;

        new FileBrowser().OpenFileBrowser(prop, path =>
        {
            StartCoroutine(LoadImage(path));
        });
    }
    
    IEnumerator LoadImage(string path)
    {
    using (UnityWebRequest uwr = UnityWebRequestTexture.GetTexture(path))
    {
        // The coroutine waits here until the load ends, and only then checks the result. The using
        // block disposes the request once the coroutine finishes.
        yield return uwr.SendWebRequest();

        if (uwr.isNetworkError || uwr.isHttpError)
        {
            Debug.Log(uwr.error);
        }
        else
        {
                // The loaded texture replaces whatever rawImage showed before, and the old texture is
                // destroyed.
                var texture = DownloadHandlerTexture.GetContent(uwr);
                if (rawImage.texture != null)
                {
                    Destroy(rawImage.texture);
                }
            rawImage.texture = texture;
        }
    }
    }
}
