/*
 * Wraps one ActorData on the actor stack and reads its fields with defaults when the data is null:
 * 0 or null for most, 1 for scale and fxScale, and true for animation-scale sync. Ground and
 * shadow decals can be overridden per entry. An override wins over the data's decal until it is
 * removed, while the Original getters always read the data.
 */
using ME.Media.Model;
using ME.Media.Fx;
using ME.Utils;
using System;

namespace ME.Media.Actor
{
	public class ActorStackEntry
	{
		/// <summary>
		/// 个性化的装饰属性
		/// </summary>
		public ActorData data;

		private ActorDataDecal _ground;
		private ActorDataDecal _shadow;

		public ActorStackEntry(ActorData data)
		{
			this.data = data;
		}

		public int id
		{
			get { return data != null ? data.id : 0; }
		}

		public EActorMode mode
		{
			get { return data != null ? data.mode : EActorMode.None; }
		}

		public string model
		{
			get { return data != null ? data.model : null; }
		}

		public float walk
		{
			get { return data != null ? data.walk : 0f; }
		}

		public float run
		{
			get { return data != null ? data.run : 0f; }
		}

		public float radius
		{
			get { return data != null ? data.radius : 0f; }
		}

		public float height
		{
			get { return data != null ? data.height : 0f; }
		}

		public float scale
		{
			get { return data != null ? data.scale : 1f; }
		}

		public bool isSemiTransparent
		{
			get { return data != null && (data.mode & EActorMode.SemiTransparent) != 0; }
		}

		public bool isAnymScaleSync
		{
			// True unless the mode carries NotAnimScaleSync; null data counts as synced.
			get { return (data != null ? (data.mode & EActorMode.NotAnimScaleSync) == 0 : true); }
		}

		public float fxScale
		{
			get { return data != null ? data.fxScale : 1f; }
		}

		public AnimationSheet animSheet
		{
			// The sheet is loaded through GameData on every read, so read it once per use.
			get { return data != null ? GameData.LoadAnimationSheet(data.animation) : null; }
		}

		#region Customized

		public bool isCustomized
		{
			// True when at least one decal override exists.
			get { return _ground != null || _shadow != null; }
		}

		public string GetModelPath(int variant)
		{
			return data != null ? data.GetModelPath(variant) : null;
		}

		public void ForEachBindPoint(Action<BindPointDef> func)
		{
			if (data != null)
			{
				data.ForEachBindPoint(func);
			}
		}

		public ActorDataDecal GetCustomizedGroundDecal()
		{
			return _ground;
		}

		public ActorDataDecal GetCustomizedShadowDecal()
		{
			return _shadow;
		}

		public ActorDataDecal CreateCustomizedGroundDecal()
		{
			// Returns the existing override if there is one, so repeated calls edit the same
			// decal.
			if (_ground == null)
			{
				_ground = new ActorDataDecal();
			}
			return _ground;
		}

		public ActorDataDecal CreateCustomizedShadowDecal()
		{
			if (_shadow == null)
			{
				_shadow = new ActorDataDecal();
			}
			return _shadow;
		}

		public void RemoveCustomizedGroundDecal()
		{
			_ground = null;
		}

		public void RemoveCustomizedShadowDecal()
		{
			_shadow = null;
		}

		/// <summary>
		/// 获取最终的脚底魔法阵
		/// </summary>
		public ActorDataDecal GetGroundDecal()
		{
			return _ground ?? (data != null ? data.GetGroundDecal() : null);
		}

		/// <summary>
		/// 获取最终的投射带阴影
		/// </summary>
		public ActorDataDecal GetShadowDecal()
		{
			return _shadow ?? (data != null ? data.GetShadowDecal() : null);
		}

		/// <summary>
		/// 获取原始的不可替换的脚底魔法阵
		/// </summary>
		public ActorDataDecal GetOriginalGroundDecal()
		{
			return data != null ? data.GetGroundDecal() : null;
		}

		/// <summary>
		/// 获取原始的不可替换的投射带阴影
		/// </summary>
		public ActorDataDecal GetOriginalShadowDecal()
		{
			return data != null ? data.GetShadowDecal() : null;
		}

		#endregion
	}
}
