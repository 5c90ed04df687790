// Stand-in of the JPGEncoder script: encodes a texture as a JPEG file through StbImageWriteSharp.
using System.IO;
using StbImageWriteSharp;
using UnityEngine;

public class JPGEncoder
{
	readonly byte[] bytes;

	/// <summary>Encodes the texture's pixels at once; quality 1..100.</summary>
	public JPGEncoder(Texture2D texture, float quality)
	{
		int w = texture.width;
		int h = texture.height;
		Color[] pixels = texture.GetPixels();
		byte[] rgb = new byte[w * h * 3];
		// Unity's pixel rows run bottom to top; a JPEG's top to bottom.
		for (int y = 0; y < h; y++)
		{
			for (int x = 0; x < w; x++)
			{
				Color c = pixels[(h - 1 - y) * w + x];
				int i = (y * w + x) * 3;
				rgb[i] = ToByte(c.r);
				rgb[i + 1] = ToByte(c.g);
				rgb[i + 2] = ToByte(c.b);
			}
		}
		int q = (int)quality;
		if (q < 1) q = 1;
		if (q > 100) q = 100;
		using (MemoryStream stream = new MemoryStream())
		{
			new ImageWriter().WriteJpg(rgb, w, h, ColorComponents.RedGreenBlue, stream, q);
			bytes = stream.ToArray();
		}
	}

	static byte ToByte(float v)
	{
		if (v <= 0f) return 0;
		if (v >= 1f) return 255;
		return (byte)(v * 255f + 0.5f);
	}

	/// <summary>The JPEG file's bytes.</summary>
	public byte[] GetBytes()
	{
		return bytes;
	}
}
