/*
 * Holds a forced movement's destination, speed and vertical flag, set through setters; OnFinished
 * raises Finished with this object as sender when anyone is subscribed.
 */
namespace ME.Entity
{
	using System;
	using UnityEngine;
	
	public class Force
	{
		public EventHandler Finished;

		private Vector3 _dest;
		private float _speed;
		private bool _isY;

		public Force()
		{
		}

		public Vector3 destination { get { return _dest; } }
		public float speed { get { return _speed; } }
		public bool isY { get { return _isY; } }

		public void OnFinished()
		{
			if (Finished != null) Finished(this, EventArgs.Empty);
		}

		public void SetSpeed(float speed)
		{
			_speed = speed;
		}

		public void SetDestination(Vector3 destination)
		{
			_dest = destination;
		}

		public void SetIsY(bool isY)
		{
			_isY = isY;
		}
	}
}
