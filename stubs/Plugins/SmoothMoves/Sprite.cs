// Stand-in of the SmoothMoves bone animation plug-in: Sprite (a quad showing one texture of an atlas) and TextureAtlas.
using System.Collections.Generic;
using UnityEngine;

namespace SmoothMoves
{
	/// <summary>Shows the atlas texture whose GUID is textureGUID.</summary>
	public class Sprite : MonoBehaviour
	{
		public TextureAtlas atlas;
		public string textureGUID = "";

		public void SetTextureGUID(string guid)
		{
			textureGUID = guid;
		}
	}

	/// <summary>Maps texture names to GUIDs. AddTexture is an extra (SmoothMoves builds atlases in the editor).</summary>
	public class TextureAtlas : ScriptableObject
	{
		public List<string> textureNames = new List<string>();
		public List<string> textureGUIDs = new List<string>();

		public void AddTexture(string name, string guid)
		{
			int i = textureNames.IndexOf(name);
			if (i >= 0)
			{
				textureGUIDs[i] = guid;
				return;
			}
			textureNames.Add(name);
			textureGUIDs.Add(guid);
		}

		/// <summary>The GUID of that texture, or "" when the atlas has none by that name.</summary>
		public string GetTextureGUIDFromName(string name)
		{
			int i = textureNames.IndexOf(name);
			return i >= 0 ? textureGUIDs[i] : "";
		}
	}
}
