/*
 * Renderer filter that keeps a soldier's entity materials in step with its state. Each time a
 * renderer slot is processed, it reads the soldier's volatile flags, tags and outline setting.
 * From these it picks the plain or extra entity shader, outlined or not, and writes color,
 * forceColor, luminance and outline width into the matching materials. Particle systems are left
 * untouched.
 */
using ME.Assets.Proxy;
using ME.Entity;
using ME.Utils;
using UnityEngine;

namespace ME.Media.Fx
{
	public class StatedShaderReplacement : IRendererFilter
	{
		private PlanetSoldier _who;

		public StatedShaderReplacement(PlanetSoldier who)
		{
			_who = who;
		}

		public void OnProcessRenderer(IRendererContext ctx, RendererSlot slot)
		{
			if (_who == null) return;

			EVolatileState state             = _who.volatileState;
			bool           isSemiTransparent = _who.isSemiTransparent;

			bool poison      = (int)(state & EVolatileState.Poisoned) != 0;
			bool zombie      = ((int)(state & EVolatileState.Rigidify) != 0) || (_who.type == ESoldierType.Zombie);
			bool invisible   = (int)(state & EVolatileState.Invisible) != 0;
			bool burrow      = (int)(state & EVolatileState.Burrow) != 0;
			bool shadow      = (_who.tags & ESoldierTags.Shadow) != 0;
			// Any one of these conditions selects the extra shader; burrow only selects it and
			// changes no color.
			bool extra_shade = isSemiTransparent || poison || zombie || invisible || burrow || shadow;

			bool shader_other = _who.isOutlined;
			if (extra_shade)
			{
				var shader = shader_other ? ShaderProg.EntityExtraOutlined : ShaderProg.EntityExtra;
				var pcolor = (Color)_who.forceColor.ARGB();
				var color  = shadow ? Color.gray : Color.white;
				// Worked values: shadow alone gives gray (0.5, 0.5, 0.5), poison on white gives
				// (0, 1, 0), and poison with shadow gives (0, 0.5, 0). Alpha is overwritten on the
				// next lines.
				if (poison) color = Color.green * color;

				float luminance = 0;
				if (zombie) luminance = 1f;
				color.a = invisible ? 0.45f : 1;
				slot.ForEachMaterial(delegate(Material mat)
				{
					var ms = mat.shader;
					// Only materials on one of the four entity shaders change. Since both branches
					// accept all four, a material can switch back from the extra shader once the
					// state ends.
					if (ms == ShaderProg.EntityExtra         ||
					    ms == ShaderProg.EntityExtraOutlined ||
					    ms == ShaderProg.Entity              ||
					    ms == ShaderProg.EntityOutlined)
					{
						mat.shader = shader;
						mat.SetColor(ShaderEx.ColorID,      color);
						mat.SetColor(ShaderEx.PColorID,     pcolor);
						mat.SetFloat(ShaderEx.LuminanceID,  luminance);
						mat.SetFloat(ShaderEx.OutlineID,    0.075f);
					}
				});
			}
			else
			{
				var shader = shader_other ? ShaderProg.EntityOutlined : ShaderProg.Entity;
				var pcolor = (Color)_who.forceColor.ARGB();
				slot.ForEachMaterial(delegate(Material mat)
				{
					var ms = mat.shader;
					if (ms == ShaderProg.EntityExtra         ||
					    ms == ShaderProg.EntityExtraOutlined ||
					    ms == ShaderProg.Entity              ||
					    ms == ShaderProg.EntityOutlined)
					{
						mat.shader = shader;
						// Color resets to opaque white here, and luminance is not written in this
						// branch.
						mat.SetColor(ShaderEx.ColorID,  Color.white);
						mat.SetColor(ShaderEx.PColorID, pcolor);
						mat.SetFloat(ShaderEx.OutlineID, 0.075f);
					}
				});
			}
		}

		public void OnProcessParticleSystem(IRendererContext ctx, ParticleSystem ps)
		{
		}
	}
}
