/*
 * Holds camera presets read from XML, each with a field of view, rotation, height, distance and
 * target, and finds one by name or by index.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using ME.Data;

namespace ME.Scene {
	public class CameraPreset {

		[XmlAttribute]
		public string name;

		[XmlAttribute]
		public float fov;

		[XmlAttribute]
		public float rotation;

		[XmlAttribute]
		public float height;

		[XmlAttribute]
		public float distance;

		[XmlAttribute]
		public float target;

	}

	[Serializable]
	public class CameraData : IdObject {

		[XmlArray]
		[XmlArrayItem ("preset")]
		public CameraPreset[] presets;

		public int size {
			get {
				return presets != null ? presets.Length : 0;
			}
		}

		/// <summary>
		/// A null or empty name gives the first preset; an unknown name, a null array or an empty
		/// array gives null.
		/// </summary>
		public CameraPreset Get (string name) {
			if (presets == null) {
				return null;
			}

			int n = presets.Length;
			if (n == 0) {
				return null;
			}

			if (String.IsNullOrEmpty (name)) {
				return presets[0];
			}

			for (int i = 0; i < n; ++i) {
				var p = presets[i];
				if (p.name == name) {
					return p;
				}
			}
			return null;
		}

		public CameraPreset Get (int index) {
			if (presets == null) {
				return null;
			}

			int n = presets.Length;
			if (n == 0) {
				return null;
			}

			// Out-of-range indices are clamped: with 4 presets, -3 gives the first and 10 gives
			// the last.
			return presets[UnityEngine.Mathf.Clamp (index, 0, n - 1)];
		}

		/// <summary>
		/// Matches Get(string): 0 for an empty name, -1 wherever that method returns null.
		/// </summary>
		public int IndexOf (string name) {
			if (presets == null) {
				return -1;
			}

			int n = presets.Length;
			if (n == 0) {
				return -1;
			}

			if (String.IsNullOrEmpty (name)) {
				return 0;
			}

			for (int i = 0; i < n; ++i) {
				var p = presets[i];
				if (p.name == name) {
					return i;
				}
			}
			return -1;
		}

	}

}
