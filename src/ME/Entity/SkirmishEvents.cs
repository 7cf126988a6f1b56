/*
 * Defines the event records stored in a skirmish timeline. Each class carries an EventId, which
 * SkirmishEventFactory uses to map the id written before each record back to a class. ProtoMember
 * numbers fix how each field is encoded. Changing either makes earlier recordings decode as the
 * wrong type or lose fields.
 */
using System;

namespace ME.Entity {
	/// <summary>
	/// Id 0 is also the index Create&lt;T&gt; reports when a type is not registered.
	/// </summary>
	[Serializable]
	[ProtoBuf.ProtoContract]
	[ME.Entity.EventId(0)]
	public class CommentEvt {
		[ProtoBuf.ProtoMember(1)] public string text;
	}

	/// <summary>
	/// Ids must stay unique, since the factory keeps only the last type found for a given id in its
	/// id list.
	/// </summary>
	[Serializable]
	[ProtoBuf.ProtoContract]
	[ME.Entity.EventId(1)]
	public class CreateSoldierByIdEvt {
		[ProtoBuf.ProtoMember(1)] public int localId;
		[ProtoBuf.ProtoMember(2)] public int player;
		[ProtoBuf.ProtoMember(3)] public int id;
		[ProtoBuf.ProtoMember(4)] public int level;
	}

	[Serializable]
	[ProtoBuf.ProtoContract]
	[ME.Entity.EventId(2)]
	public class CreateSoldierByTemplateEvt {
		[ProtoBuf.ProtoMember(1)] public int localId;
		[ProtoBuf.ProtoMember(2)] public int player;
		[ProtoBuf.ProtoMember(3)] public int template;
	}

	[Serializable]
	[ProtoBuf.ProtoContract]
	[ME.Entity.EventId(3)]
	public class SoldierPositionEvt {
		[ProtoBuf.ProtoMember(1)] public int localId;
		[ProtoBuf.ProtoMember(2)] public float x;
		[ProtoBuf.ProtoMember(3)] public float y;
		[ProtoBuf.ProtoMember(4)] public float z;
	}

	/// <summary>
	/// Field numbers start at 2 here. Keep them as they are, because the numbers, not field order
	/// or names, identify each value in stored data.
	/// </summary>
	[Serializable]
	[ProtoBuf.ProtoContract]
	[ME.Entity.EventId(4)]
	public class SetHitPointEvt {
		[ProtoBuf.ProtoMember(2)] public int localId;
		[ProtoBuf.ProtoMember(3)] public float hitPoint;
	}

	[Serializable]
	[ProtoBuf.ProtoContract]
	[ME.Entity.EventId(5)]
    public class SoldierDestroyEvt {
		[ProtoBuf.ProtoMember(1)] public int localId;
	}

	[Serializable]
	[ProtoBuf.ProtoContract]
	[ME.Entity.EventId(6)]
    public class SoldierDieEvt {
		[ProtoBuf.ProtoMember(1)] public int localId;
	}

	/// <summary>
	/// Unlike CreateSoldierByTemplateEvt (id 2), it has no template field.
	/// </summary>
	[Serializable]
	[ProtoBuf.ProtoContract]
	[ME.Entity.EventId(7)]
    public class CreateMainSoldierByTemplateEvt {
		[ProtoBuf.ProtoMember(1)] public int localId;
		[ProtoBuf.ProtoMember(2)] public int player;
	}

	/// <summary>
	/// Attribute order doesn't matter, because the id is read by type through reflection.
	/// </summary>
	[Serializable]
	[ME.Entity.EventId(8)]
	[ProtoBuf.ProtoContract]
	public class PlayAnimEvt {
		[ProtoBuf.ProtoMember(1)] public int localId;
		[ProtoBuf.ProtoMember(2)] public int clipId;
	}

	[Serializable]
	[ProtoBuf.ProtoContract]
	[ME.Entity.EventId(9)]
	public class PlayAnimSpeedEvt {
		[ProtoBuf.ProtoMember(1)] public int localId;
		[ProtoBuf.ProtoMember(2)] public int clipId;
		[ProtoBuf.ProtoMember(3)] public float speed;
	}

	/// <summary>
	/// Same fields as PlayAnimSpeedEvt but a separate id, so a record written with 10 is rebuilt as
	/// this class, not as id 9.
	/// </summary>
	[Serializable]
	[ProtoBuf.ProtoContract]
	[ME.Entity.EventId(10)]
	public class PlayMoveAnimEvt {
		[ProtoBuf.ProtoMember(1)] public int localId;
		[ProtoBuf.ProtoMember(2)] public int clipId;
		[ProtoBuf.ProtoMember(3)] public float speed;
	}

	[Serializable]
	[ProtoBuf.ProtoContract]
	[ME.Entity.EventId(11)]
	public class StopAnimEvt {
		[ProtoBuf.ProtoMember(1)] public int localId;
		[ProtoBuf.ProtoMember(2)] public int clipId;
	}

	[Serializable]
	[ProtoBuf.ProtoContract]
	[ME.Entity.EventId(12)]
	public class StopAllAnimEvt {
		[ProtoBuf.ProtoMember(1)] public int localId;
	}

	[Serializable]
	[ProtoBuf.ProtoContract]
	[ME.Entity.EventId(13)]
	public class SetForwardEvt {
		[ProtoBuf.ProtoMember(1)] public int localId;
		[ProtoBuf.ProtoMember(2)] public float x;
		[ProtoBuf.ProtoMember(3)] public float y;
		[ProtoBuf.ProtoMember(4)] public float z;
	}

	/// <summary>
	/// Like CommentEvt it holds only text, and readers tell the two apart solely by their ids 0 and
	/// 14.
	/// </summary>
	[Serializable]
	[ProtoBuf.ProtoContract]
	[ME.Entity.EventId(14)]
	public class WarningEvt {
		[ProtoBuf.ProtoMember(1)] public string text;
	}

	/// <summary>
	/// PlayFx0Evt to PlayFx5Evt (ids 15 to 20) all have id and localId at numbers 1 and 2, and
	/// differ only in the extra fields that follow.
	/// </summary>
	[Serializable]
	[ProtoBuf.ProtoContract]
	[ME.Entity.EventId(15)]
	public class PlayFx0Evt {
		[ProtoBuf.ProtoMember(1)] public int id;
		[ProtoBuf.ProtoMember(2)] public int localId;
	}

	[Serializable]
	[ProtoBuf.ProtoContract]
	[ME.Entity.EventId(16)]
	public class PlayFx1Evt {
		[ProtoBuf.ProtoMember(1)] public int id;
		[ProtoBuf.ProtoMember(2)] public int localId;
		[ProtoBuf.ProtoMember(3)] public int who_r;
	}
	
	[Serializable]
	[ProtoBuf.ProtoContract]
	[ME.Entity.EventId(17)]
	public class PlayFx2Evt {
		[ProtoBuf.ProtoMember(1)] public int id;
		[ProtoBuf.ProtoMember(2)] public int localId;
		[ProtoBuf.ProtoMember(3)] public int who_s;
		[ProtoBuf.ProtoMember(4)] public int who_r;
	}

	/// <summary>
	/// Has coordinates with suffix _s and an int who_r. PlayFx4Evt mirrors it with _r coordinates
	/// and who_s.
	/// </summary>
	[Serializable]
	[ProtoBuf.ProtoContract]
	[ME.Entity.EventId(18)]
	public class PlayFx3Evt {
		[ProtoBuf.ProtoMember(1)] public int id;
		[ProtoBuf.ProtoMember(2)] public int localId;
		[ProtoBuf.ProtoMember(3)] public float x_s;
		[ProtoBuf.ProtoMember(4)] public float y_s;
		[ProtoBuf.ProtoMember(5)] public float z_s;
		[ProtoBuf.ProtoMember(6)] public int who_r;
	}

	[Serializable]
	[ProtoBuf.ProtoContract]
	[ME.Entity.EventId(19)]
	public class PlayFx4Evt {
		[ProtoBuf.ProtoMember(1)] public int id;
		[ProtoBuf.ProtoMember(2)] public int localId;
		[ProtoBuf.ProtoMember(3)] public float x_r;
		[ProtoBuf.ProtoMember(4)] public float y_r;
		[ProtoBuf.ProtoMember(5)] public float z_r;
		[ProtoBuf.ProtoMember(6)] public int who_s;
	}

	[Serializable]
	[ProtoBuf.ProtoContract]
	[ME.Entity.EventId(20)]
	public class PlayFx5Evt {
		[ProtoBuf.ProtoMember(1)] public int id;
		[ProtoBuf.ProtoMember(2)] public int localId;
		[ProtoBuf.ProtoMember(3)] public float x_s;
		[ProtoBuf.ProtoMember(4)] public float y_s;
		[ProtoBuf.ProtoMember(5)] public float z_s;
	}

	/// <summary>
	/// Extends PlayAnimSpeedEvt's fields with fade at number 4. A new event must take an unused id,
	/// such as 22, so it doesn't collide with these.
	/// </summary>
	[Serializable]
	[ProtoBuf.ProtoContract]
	[ME.Entity.EventId(21)]
	public class PlayAnimSpeedFadeEvt {
		[ProtoBuf.ProtoMember(1)] public int localId;
		[ProtoBuf.ProtoMember(2)] public int clipId;
		[ProtoBuf.ProtoMember(3)] public float speed;
		[ProtoBuf.ProtoMember(4)] public float fade;
	}
}
