/*
 * Moves one cloud across a planet in 2D surface coordinates and shows it in 3D only while
 * PlanetRepresent can place it. Each Update adds the speed, projects the position, and on the
 * first placeable frame borrows a model from PlanetAtmosphere. When projection fails or the cloud
 * is disabled, the model is handed back.
 */
using System;
using UnityEngine;

namespace ME.Scene
{
	public class PlanetCloud
	{
		private int _localId;

		public Vector3 scale;

		private Vector3 _pos2d;

		private Vector3 _pos3d_t;

		/// <summary>
		/// Added once per Update call, not scaled by deltaTime.
		/// </summary>
		private Vector3 _speed2d = Vector3.right;

		private Transform _transform;

		private PlanetRepresent _repr;

		private PlanetAtmosphere _atmo;

		private bool _isDown;

		private bool _enabled;

		private bool _inVision;

		private bool _isMoving = true;

		public int localId
		{
			get
			{
				return this._localId;
			}
			set
			{
				this._localId = value;
			}
		}

		public Vector3 position2d
		{
			get
			{
				return this._pos2d;
			}
			set
			{
				this._pos2d = value;
			}
		}

		public float height
		{
			get
			{
				return this._pos2d.y;
			}
			set
			{
				this._pos2d.y = value;
			}
		}

		public Vector3 speed2d
		{
			get
			{
				return this._speed2d;
			}
			set
			{
				this._speed2d = value;
			}
		}

		public bool enabled
		{
			get
			{
				return this._enabled;
			}
			// Only a real change runs the handlers; disabling returns the model at once.
			set
			{
				if (this._enabled != value)
				{
					this._enabled = value;
					if (this._enabled)
					{
						this.OnEnable();
					}
					else
					{
						this.OnDisable();
					}
				}
			}
		}

		public bool isMoving
		{
			get
			{
				return this._isMoving;
			}
			set
			{
				this._isMoving = value;
			}
		}

		public bool isDown
		{
			get
			{
				return this._isDown;
			}
			set
			{
				this._isDown = value;
			}
		}

		public PlanetCloud(PlanetRepresent repr, PlanetAtmosphere atmo, int id)
		{
			this._localId = id;
			this._repr = repr;
			this._atmo = atmo;
		}

		private void OnEnable()
		{
		}

		private void OnDisable()
		{
			this._inVision = false;
			this._HideCloud();
		}

		private void _repr_Refreshed(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// A down cloud is projected at height 1 through TranslatePositionExtra. Otherwise the full
		/// 2D position, with height in y, goes through TranslatePosition.
		/// </summary>
		public void Update(float deltaTime)
		{
			if (this._enabled)
			{
				Vector3 zero = Vector3.zero;
				if (this._isMoving)
				{
					this._pos2d += this._speed2d;
				}
				if (this._isDown)
				{
					float num = 0f;
					if (this._repr.TranslatePositionExtra(new Vector3(this._pos2d.x, 1f, this._pos2d.z), ref this._pos3d_t, ref zero, ref num))
					{
						if (!this._inVision)
						{
							this.OnVision();
						}
						this._transform.position = this._pos3d_t;
					}
					else if (this._inVision)
					{
						this.OnUnvision();
					}
				}
				else if (this._repr.TranslatePosition(this._pos2d, ref this._pos3d_t, ref zero))
				{
					if (!this._inVision)
					{
						this.OnVision();
					}
					this._transform.position = this._pos3d_t;
				}
				else if (this._inVision)
				{
					this.OnUnvision();
				}
			}
		}

		/// <summary>
		/// Sets up a scale tween around 1 from the scale field, with a random extra squash on the y
		/// start. With scale (0.1, 0.2, 0.1), it runs from (0.9, 0.76 to 0.78, 0.9) to (1.1, 1.2,
		/// 1.1).
		/// </summary>
		private void _ShowCloud()
		{
			GameObject gameObject = this._atmo._NewCloudModel();
			this._transform = gameObject.transform;
			TweenScale component = gameObject.GetComponent<TweenScale>();
			if (component != null)
			{
				float num = Mathf.Abs(this.scale.y);
				component.from = new Vector3(1f - this.scale.x, 1f - num * UnityEngine.Random.Range(1.1f, 1.2f), 1f - this.scale.z);
				component.to = new Vector3(1f + this.scale.x, 1f + num, 1f + this.scale.z);
				component.ResetToBeginning();
			}
		}

		/// <summary>
		/// Does nothing when no model is held.
		/// </summary>
		private void _HideCloud()
		{
			if (this._transform != null)
			{
				this._atmo._DeleteCloudModel(this._transform.gameObject);
				this._transform = null;
			}
		}

		private void OnVision()
		{
			this._inVision = true;
			if (this._transform == null)
			{
				this._ShowCloud();
			}
		}

		private void OnUnvision()
		{
			this._inVision = false;
			this._HideCloud();
		}
	}
}
