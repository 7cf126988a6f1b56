/*
 * An empty Trigger class and an attribute holding an integer event id.
 */
namespace ME.Entity {
	using System;
	using UnityEngine;

	public class Trigger {
		public Trigger() {}
	}

	public class EventIdAttribute : Attribute {
		public int id { get; set; }

		public EventIdAttribute(int id) {
			this.id = id;
		}
	}
}
