/*
 * Pairs a decal name with a Vector4 of texture coordinates.
 */
using UnityEngine;

namespace ME.Scene
{
	public class PlanetDecalData
	{
		public string	name;
		public Vector4	texcoords;
	}
}
