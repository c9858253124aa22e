/*
 * Captures the screen in two steps. Capture renders every active camera into one shared
 * RenderTexture and marks it unsaved. Save then copies that into a Texture2D, encodes it as PNG
 * and writes it to the document directory. Save returns false if Capture never ran or the capture
 * was already saved, so each capture is written at most once.
 */
using UnityEngine;
using System.IO;

public class ScreenCapture
{
	static RenderTexture renderTexture;

	static Texture2D texture = null;

	static bool fileNotSaved;

	public static void LazyInitRenderTexture()
	{
		// Both textures are sized from the screen at first use; later resolution changes are not
		// picked up.
		if (texture == null)
		{
			texture = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
			renderTexture = new RenderTexture(texture.width, texture.height, 16);
		}
	}

	public static void Capture()
	{
		LazyInitRenderTexture();

		Camera[] cameras = Camera.allCameras;
		foreach (Camera camera in cameras)
		{
			var oldRT = camera.targetTexture;
			// Every camera draws onto the same shared target, and each camera's own target is
			// restored afterwards.
			camera.targetTexture = renderTexture;
			camera.Render();
			camera.targetTexture = oldRT;
		}
		fileNotSaved = true;
	}

	public static bool Save(string filename, out string imagePath)
	{
		// imagePath is set before any check, so callers get it even when false is returned.
		imagePath = FileUtils.GetDocumentPath (filename);

		if (texture == null || fileNotSaved == false)
			return false;

		fileNotSaved = false;

		// ReadPixels reads from the active RenderTexture, so the active texture must be set before
		// the read and cleared after it.
		RenderTexture.active = renderTexture;
		texture.ReadPixels(new Rect(0.0f, 0.0f, texture.width, texture.height), 0, 0);
		texture.Apply();
		RenderTexture.active = null;

		// Save texture
		FileStream file = null;
		try
		{
			byte[] data = texture.EncodeToPNG();

			file = File.Open(imagePath, FileMode.Create, FileAccess.Write);
			file.Write(data, 0, data.Length);
			file.Close();
		}
		catch (IOException e)			
		{
			Debug.Log("Exception " + e);
			if (file != null)
				file.Close();
			return false;
		}

		Debug.Log("Image written to " + imagePath);
		return true;
	}
}
