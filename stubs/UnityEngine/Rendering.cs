// Engine stand-in: Unity's camera, renderers and audio (Camera, Renderer, MeshRenderer, AudioClip, AudioSource); nothing is drawn or heard.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	/// <summary>An orthographic camera looking down +z from its position.</summary>
	public class Camera : Behaviour {
		public float orthographicSize { get; set; } = 5f;
		/// <summary>Width over height of the view.</summary>
		public float aspect { get; set; } = 1.5f;

		/// <summary>The enabled camera of the first active object tagged "MainCamera".</summary>
		public static Camera main {
			get {
				foreach (var go in GameObject.FindGameObjectsWithTag("MainCamera")) {
					var c = go.GetComponent<Camera>();
					if (c is not null && c.enabled) {
						return c;
					}
				}
				return null;
			}
		}

		/// <summary>(0,0) is the view's bottom left, (1,1) its top right; z is the distance in front of the camera.</summary>
		public Vector3 WorldToViewportPoint(Vector3 position) {
			Vector3 c = transform.position;
			float height = 2f * orthographicSize, width = height * aspect;
			return new Vector3((position.x - c.x) / width + 0.5f, (position.y - c.y) / height + 0.5f, position.z - c.z);
		}

		public Vector3 ViewportToWorldPoint(Vector3 position) {
			Vector3 c = transform.position;
			float height = 2f * orthographicSize, width = height * aspect;
			return new Vector3(c.x + (position.x - 0.5f) * width, c.y + (position.y - 0.5f) * height, c.z + position.z);
		}
	}

	public class Renderer : Component {
		public bool enabled { get; set; } = true;
	}

	public class MeshRenderer : Renderer {
	}

	public class AudioClip : Object {
		/// <summary>Host-only: a clip of that name (the stand-in holds no sound).</summary>
		public AudioClip(string name) {
			this.name = name;
		}
	}

	public class AudioSource : Behaviour {
		public AudioClip clip;
		public bool loop;
		[NonSerialized] bool playing;
		/// <summary>Host-only: every clip given to Play or PlayOneShot, in order.</summary>
		[NonSerialized] public List<AudioClip> playedClips = new List<AudioClip>();

		/// <summary>True from Play until Stop (clips have no length here).</summary>
		public bool isPlaying {
			get { return playing; }
		}

		public void Play() {
			playing = true;
			playedClips.Add(clip);
		}

		public void Stop() {
			playing = false;
		}

		public void PlayOneShot(AudioClip clip, float volumeScale = 1f) {
			playedClips.Add(clip);
		}
	}
}
