using System.IO;
using UnityEngine;
using ME.Media.Actor;
using ME.Utils;

namespace ME.Entity
{
    /// <summary>
    /// Something that holds a volatile state on a soldier; told when the state is taken away
    /// (cleared) while it still holds it.
    /// </summary>
    public interface IStateFactor
    {
        void OnStateAborted(EVolatileState state);
    }

    /// <summary>
    /// What property rules, suites and damage act on: a soldier, a shot or a soldier of the
    /// player's roster outside battle.
    /// </summary>
    public interface IRuleActor
    {
        int localId { get; }
        int level { get; }
        Vector3 forward { get; }
        RefProperties properties { get; }
        ActorProxy actorProxy { get; }
        EquipRuntime equips { get; }
        ShapeStack shapes { get; }
        bool supportShape { get; }
        bool supportActor { get; }
        void PushShape(Shape shape);
        void PopShape(Shape shape);
        ActorStackEntry PushActorStack(ActorData data);
        void PopActorStack(ActorStackEntry entry);
        bool Dispatch(string evt, object arg0, object arg1);
        int _InvokeF(string name, float arg0);
    }

    /// <summary>
    /// The source of a damage (a skill or a shot), called at each step of its receiving.
    /// </summary>
    public interface IDamageOps
    {
        PlanetSoldier caster { get; }
        void OnDamagePreRecv(Damage dmg);
        void OnDamageExtraRecv(Damage dmg);
        void OnDamagePostRecv(Damage dmg);
        void OnDamageKilling(Damage dmg);
    }

    /// <summary>
    /// A movement a soldier means to make; Update returns true once it is done.
    /// </summary>
    public interface IIntention
    {
        bool isOptional { get; }
        bool isStoppable { get; }
        PlanetSoldier target_who { get; }
        Vector3 target_point { get; }
        bool Start();
        bool Update(float deltaTime);
        void Release();
    }

    /// <summary>
    /// The events of a skirmish, written while it is played or read back for a replay.
    /// </summary>
    public interface ISkirmishTimeline
    {
        int GetEvents();
        bool ReadEvent(out float time, out int index, out object evt);
        bool WriteEvent(float time, object evt, int id);
        void WriteTo(Stream stream);
        void Close();
    }
}
