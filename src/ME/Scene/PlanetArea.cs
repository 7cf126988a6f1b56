/*
 * Draws a halo that marks a circular area on the planet, either following a PlanetSoldier or fixed
 * at a 2D point. Replace(PlanetSoldier) listens for the soldier's Destroy and Position2dChanged
 * events and copies its player, position and level area as the radius. The other Replace overload
 * detaches any soldier and places the area at a given point. Distance and the Intersect queries
 * measure through the scene and give a result only while the area is valid. Show, Hide, Blink and
 * BlinkToHide each restart one _Blink coroutine, which changes the tint alpha frame by frame.
 */
using UnityEngine;
using System.Collections;
using ME.Media;
using ME.Entity;
using ME.Media.Fx;
using ME.Utils;

namespace ME.Scene
{
	// 方阵范围
	public class PlanetArea : PlanetStaticFx
	{
		// 场景
		private PlanetScene _scene;
		// 有效范围
		private bool _isValid;
		// 目标
		private PlanetSoldier _who;
		// 玩家ID
		private int _playerId;
		// 范围大小
		private float _radius;
		// 透明程度
		private int _alpha;
		// 当前颜色
		private uint _color;
		// 玩家ID
		public int playerId
		{
			get { return _playerId; }
			set {
				if (_playerId != value)
				{
					_playerId = value;
					// Player 0 gets one tint and every other id gets the second; _UpdateColor
					// later replaces the alpha byte.
					_color = (uint)(_playerId == 0 ? 0xff49ff49 : 0xffff8787);
				}
			}
		}
		// 范围大小
		public float radius
		{
			get { return _radius; }
			set
			{
				if (_radius != value)
				{
					_radius = value;
					// Scale is half the radius but never below 1: a radius of 8 gives 4, and a
					// radius of 1 gives 0.5, which is raised to 1.
					this.scale = Mathf.Max(1.0f, _radius * 0.25f * 2);
				}
			}
		}
		// 范围颜色
		public uint color { get { return _color; } }
		// 范围有效
		public bool isValid { get { return _isValid; } }
		// 当前目标
		public PlanetSoldier who { get { return _who; } }
		// 创建一个区域
		public static PlanetArea CreateArea(PlanetScene scene)
		{
			// The component sits on the scene's own GameObject, so Unity destroys it with that
			// object.
			PlanetArea area = scene.gameObject.AddComponent<PlanetArea>();
			area._scene = scene;
			area._represent = scene.represent;
			area.localRotation = Quaternion.Euler(0.0f, -180.0f, -180.0f);
			area.LoadFrom<GameObject>("base/halo");
			return area;
		}
		// 聚焦
		public void Focus(bool immediate)
		{
			if (_isValid && _scene != null)
			{
				_scene.Focus(_pos2d, immediate);
			}
		}
		// 清除区域
		public void Clear()
		{
			this.Replace((PlanetSoldier)null);
		}
		// 获取点与中心的距离
		public float Distance(Vector3 pos2d)
		{
			// An invalid area returns float.MaxValue, so it loses any nearest-area comparison.
			return _isValid && _scene != null ? _scene.Distance(_pos2d, pos2d) : float.MaxValue;
		}
		// 点是否在范围内
		public bool Intersect(Vector3 pos2d)
		{
			return _isValid && _scene != null ? _scene.Distance(_pos2d, pos2d) <= _radius : false;
		}
		// 点是否在其他玩家的范围内
		public bool Intersect(Vector3 pos2d, int playerId)
		{
			// Areas owned by playerId are skipped, so the point counts only when it lies in
			// another player's area.
			return _isValid && _playerId != playerId && _scene != null ? _scene.Distance(_pos2d, pos2d) <= _radius : false;
		}
		public bool IntersectWide(Vector3 pos2d, float addSpace)
		{
			return _isValid && _scene != null ? _scene.Distance(_pos2d, pos2d) <= _radius + addSpace : false;
		}
		// 替换目标
		public void Replace(PlanetSoldier value)
		{
			// Assigning the same soldier again does nothing, so its handlers are never registered
			// twice.
			if (_who != value)
			{
				if (_who != null)
				{
					// The old soldier's handlers are removed first; otherwise its moves or
					// destruction would keep driving this area.
					_who.Unregister0("Destroy", _who_Destroy);
					_who.Unregister0("Position2dChanged", _who_Position2dChanged);
				}
				_who = value;
				if (_who != null)
				{
					_isValid = true;
					_playerId = _who.playerId;
					_pos2d = _who.position2d;
					_color = (uint)(_playerId == 0 ? 0xff49ff49 : 0xffff8787);
					_who.Register0("Destroy", _who_Destroy, false);
					_who.Register0("Position2dChanged", _who_Position2dChanged, false);
					SetPosition2d(_pos2d);
					this.radius = _who.levelData.area;
				}
				else
				{
					// Only the validity flag changes here; position, radius and color keep their
					// last values.
					_isValid = false;
				}
			}
		}
		// 替换目标
		public void Replace(Vector3 pos2d, float radius, int playerId)
		{
			this.Replace((PlanetSoldier)null);
			_isValid = true;
			_pos2d = pos2d;
			_playerId = playerId;
			_color = (uint)(_playerId == 0 ? 0xff49ff49 : 0xffff8787);
			SetPosition2d(_pos2d);
			this.radius = radius;
		}
		// 目标销毁了
		private void _who_Destroy()
		{
			// When the soldier is destroyed, the area becomes invalid and drops its event
			// handlers.
			this.Replace((PlanetSoldier)null);
		}
		// 位置改变
		private void _who_Position2dChanged()
		{
			if (_who != null)
			{
				_pos2d = _who.position2d;
				SetPosition2d(_pos2d);
			}
		}
		// 闪烁-显示后隐藏
		public void BlinkToHide()
		{
			// Stopping by name first means only one fade runs at a time.
			StopCoroutine("_Blink");
			StartCoroutine("_Blink", EAreaHint.Show | EAreaHint.Wait | EAreaHint.Hide);
		}
		// 闪烁
		public void Blink()
		{
			StopCoroutine("_Blink");
			StartCoroutine("_Blink", EAreaHint.Hide | EAreaHint.Again);
		}
		// 闪烁-显示
		public void Show()
		{
			StopCoroutine("_Blink");
			StartCoroutine("_Blink", EAreaHint.Show);
		}
		// 闪烁-隐藏
		public void Hide()
		{
			StopCoroutine("_Blink");
			StartCoroutine("_Blink", EAreaHint.Hide);
		}
		// 重定向
		public override void Retarget(bool exEnable)
		{
			base.Retarget(exEnable);
			// Applies the tint again with the current alpha after retargeting.
			_UpdateColor();
		}
		// 更新颜色值
		private void _UpdateColor()
		{
			if (_alpha < 0) _alpha = 0; else if (_alpha > 255) _alpha = 255;
			// Keeps the RGB of _color and puts the clamped _alpha in the top byte; for example,
			// alpha 235 puts 0xEB in that byte.
			uint color = (_color & 0xffffff) | (uint)((_alpha << 24) & 0xff000000);
			ForEachRendererSlot(delegate(ME.Assets.Proxy.RendererSlot slot)
			{
				slot.SetColor(ShaderEx.TintColorID, color);
			});
		}
		// 核心方法
		private IEnumerator _Blink(EAreaHint type)
		{
			yield return 1;
			if ((type & EAreaHint.Show) != 0)
			{
				_alpha = 255;
				this._UpdateColor();
				yield return 1;
			}
			if ((type & EAreaHint.Wait) != 0)
			{
				yield return new WaitForSeconds(2);
			}
			if ((type & EAreaHint.Hide) != 0)
			{
				// Lowers alpha by 20 per frame until _alpha goes negative; starting from 255, this
				// takes 13 frames.
				while (_alpha >= 0)
				{
					this._UpdateColor();
					yield return 1;
					_alpha -= 20;
				}
			}
			if ((type & EAreaHint.Again) != 0)
			{
				// With Again, the halo returns to full opacity after the fade, which gives a
				// single blink.
				_alpha = 255;
				this._UpdateColor();
				yield return 1;
			}
		}
		// 释放方法
		protected override void OnDestroy()
		{
			// Clear runs first so the soldier's handlers are removed before the component goes
			// away.
			this.Clear();
			base.OnDestroy();
		}
	}
}
