// Stand-in of the SmoothMoves bone animation plug-in: BoneAnimation plays named clips and records what it shows (the renderer is not rebuilt).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SmoothMoves
{
	/// <summary>What a bone collider's trigger reports.</summary>
	public class ColliderTriggerEvent
	{
		/// <summary>The collider that entered it.</summary>
		public Collider otherCollider;
	}

	public delegate void ColliderTriggerDelegate(ColliderTriggerEvent triggerEvent);

	/// <summary>
	/// One clip's play state. While playing, time advances by deltaTime * speed * fps / the clip's
	/// own fps (so fps 0 holds it); past length the clip stops and rewinds, as a Once clip does.
	/// </summary>
	[Serializable]
	public class BoneAnimationState
	{
		public string name;
		public float length;
		public float fps = BoneAnimation.DefaultFps;
		public float speed = 1f;
		public float time;
		public bool playing;
		public float clipFps = BoneAnimation.DefaultFps;
	}

	/// <summary>
	/// Clips are added by the scene with AddClip (extra: SmoothMoves builds them in the editor).
	/// Play / CrossFade stop the other clips and start the named one (from the start unless it is
	/// already playing); IsPlaying holds while it plays. The look calls only record their values.
	/// </summary>
	public class BoneAnimation : MonoBehaviour
	{
		public const float DefaultFps = 30f;

		public List<BoneAnimationState> clips = new List<BoneAnimationState>();

		/// <summary>Last colour given to SetMeshColor (white at first).</summary>
		public Color meshColor = Color.white;
		/// <summary>Colour and blend weight given to each bone by SetBoneColor.</summary>
		[NonSerialized] public Dictionary<string, Color> boneColors = new Dictionary<string, Color>();
		[NonSerialized] public Dictionary<string, float> boneColorWeights = new Dictionary<string, float>();
		/// <summary>Bone name to the texture shown in place of its own (SwapBoneTexture); RestoreTextures empties it.</summary>
		[NonSerialized] public Dictionary<string, string> swappedTextures = new Dictionary<string, string>();

		ColliderTriggerDelegate mTriggerDelegate;

		/// <summary>Extra: adds (or replaces) a clip of that length in seconds.</summary>
		public BoneAnimationState AddClip(string name, float length)
		{
			BoneAnimationState state = this[name];
			if (state == null)
			{
				state = new BoneAnimationState();
				state.name = name;
				clips.Add(state);
			}
			state.length = length;
			return state;
		}

		/// <summary>The clip's state, or null when there is no such clip.</summary>
		public BoneAnimationState this[string name]
		{
			get
			{
				foreach (BoneAnimationState s in clips)
				{
					if (s.name == name) return s;
				}
				return null;
			}
		}

		public bool Play(string name)
		{
			BoneAnimationState state = this[name];
			if (state == null) return false;
			foreach (BoneAnimationState s in clips)
			{
				if (s != state) StopState(s);
			}
			if (!state.playing)
			{
				state.time = 0f;
				state.playing = true;
			}
			return true;
		}

		/// <summary>As Play (the fade is not rebuilt).</summary>
		public void CrossFade(string name)
		{
			Play(name);
		}

		public bool IsPlaying(string name)
		{
			BoneAnimationState state = this[name];
			return state != null && state.playing;
		}

		public void Stop()
		{
			foreach (BoneAnimationState s in clips) StopState(s);
		}

		public void Stop(string name)
		{
			BoneAnimationState state = this[name];
			if (state != null) StopState(state);
		}

		static void StopState(BoneAnimationState s)
		{
			s.playing = false;
			s.time = 0f;
		}

		void Update()
		{
			foreach (BoneAnimationState s in clips)
			{
				if (!s.playing) continue;
				float rate = s.clipFps > 0f ? s.fps / s.clipFps : 1f;
				s.time += Time.deltaTime * s.speed * rate;
				if (s.time > s.length || s.time < 0f) StopState(s);
			}
		}

		public void SetMeshColor(Color color)
		{
			meshColor = color;
		}

		public void SetBoneColor(string boneName, Color color, float blendingWeight)
		{
			boneColors[boneName] = color;
			boneColorWeights[boneName] = blendingWeight;
		}

		/// <summary>The bone shows newTextureName of newAtlas instead of originalTextureName.</summary>
		public void SwapBoneTexture(string boneName, string originalAtlas, string originalTextureName, string newAtlas, string newTextureName)
		{
			swappedTextures[boneName] = newTextureName;
		}

		public void RestoreTextures()
		{
			swappedTextures.Clear();
		}

		/// <summary>
		/// A trigger entering any collider on this object or below it calls the delegate. Colliders
		/// get a relay component that forwards their OnTriggerEnter.
		/// </summary>
		public void RegisterColliderTriggerDelegate(ColliderTriggerDelegate triggerDelegate)
		{
			mTriggerDelegate += triggerDelegate;
			foreach (Collider col in GetComponentsInChildren<Collider>(true))
			{
				BoneColliderRelay relay = col.GetComponent<BoneColliderRelay>();
				if (relay == null) relay = col.gameObject.AddComponent<BoneColliderRelay>();
				relay.boneAnimation = this;
			}
		}

		internal void RaiseTrigger(Collider other)
		{
			if (mTriggerDelegate == null) return;
			ColliderTriggerEvent e = new ColliderTriggerEvent();
			e.otherCollider = other;
			mTriggerDelegate(e);
		}
	}

	/// <summary>Put on bone colliders by RegisterColliderTriggerDelegate: forwards their triggers.</summary>
	public class BoneColliderRelay : MonoBehaviour
	{
		[NonSerialized] public BoneAnimation boneAnimation;

		void OnTriggerEnter(Collider other)
		{
			if (boneAnimation != null) boneAnimation.RaiseTrigger(other);
		}
	}
}
