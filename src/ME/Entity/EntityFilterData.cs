/*
 * Decides whether a PlanetSoldier passes a filter, with values loaded from XML attributes and
 * exposed to Lua through LuaBind. Each enum field is XmlIgnore'd and has an int property under a
 * short attribute name, so the XML holds plain integers. ValidateFilters treats each nonzero enum
 * field as a mask that must share a bit with the target's matching value, and treats zero as "skip
 * this check". The expression type then adds at most one extra test on hit points, a buff or a
 * corpse value.
 */
using System.Xml.Serialization;
using LuaInterface;
using UnityEngine;

namespace ME.Entity
{
    [LuaBind]
    public class EntityFilterData
    {
        /// <summary>
        /// Zero matches any soldier; otherwise the target's data.id must equal it exactly.
        /// </summary>
        [XmlAttribute]
        public int id;
        [XmlIgnore]
        public ERelationType relation;
        [XmlIgnore]
        public EVolatileState volatileState;
        [XmlIgnore]
        public EExpressionType expType;
        /// <summary>
        /// v1 is the threshold for the two hit-point ratio expressions and the lower bound for
        /// HitPointRange.
        /// </summary>
        [XmlAttribute("v1")]
        public float value;
        /// <summary>
        /// v2 is read only as the upper bound of HitPointRange.
        /// </summary>
        [XmlAttribute("v2")]
        public float value2;
        /// <summary>
        /// HasBuff_a reads this as the buff id to look up, and HasCorpseActor_a reads it as the
        /// required corpse value, where zero accepts any nonzero corpse.
        /// </summary>
        [XmlAttribute("a")]
        public int value_a;
        [XmlAttribute("b")]
        public int value_b;

        /// <summary>
        /// The enum fields reach XML only through wrappers like this one. A C# enum cast accepts
        /// any integer, so values not listed in the enum still load.
        /// </summary>
        [XmlAttribute("rel")]
        public int relationXml
        {
            get { return (int)relation; }
            set { relation = (ERelationType)value; }
        }

        [XmlAttribute("vs")]
        public int volatileStateXml
        {
            get { return (int)volatileState; }
            set { volatileState = (EVolatileState)value; }
        }

        [XmlAttribute("exp_tp")]
        public int expTypeXml
        {
            get { return (int)expType; }
            set { expType = (EExpressionType)value; }
        }

        /// <summary>
        /// This is the inverse of volatileState: the target is rejected if its volatileState shares
        /// any bit with this mask.
        /// </summary>
        [XmlIgnore]
        public EVolatileState invVolatileState;
        [XmlAttribute("r_vs")]
        public int invVolatileStateXml
        {
            get { return (int)invVolatileState; }
            set { invVolatileState = (EVolatileState)value; }
        }

        [XmlIgnore]
        public EPrimaryState primaryState;
        [XmlAttribute("ps")]
        public int primaryStateXml
        {
            get { return (int)primaryState; }
            set { primaryState = (EPrimaryState)value; }
        }

        [XmlIgnore]
        public ERoutineType routine;
        [XmlAttribute("routine")]
        public int routineXml
        {
            get { return (int)routine; }
            set { routine = (ERoutineType)value; }
        }

        [XmlIgnore]
        public ESoldierType soldierType;
        [XmlAttribute("s_tp")]
        public int soldierTypeXml
        {
            get { return (int)soldierType; }
            set { soldierType = (ESoldierType)value; }
        }

        [XmlIgnore]
        public ESoldierSpec soldierSpec;
        [XmlAttribute("sc")]
        public int soldierSpecXml
        {
            get { return (int)soldierSpec; }
            set { soldierSpec = (ESoldierSpec)value; }
        }

        /// <summary>
        /// 兵种分类, 远程/近战
        /// </summary>
        [XmlIgnore]
        public ESoldierKind kindType;
        [XmlAttribute("c_tp")]
        public int kindTypeXml
        {
            get { return (int)kindType; }
            set { kindType = (ESoldierKind)value; }
        }

        /// <summary>
        /// 职业 战者, 弓手, 符尊
        /// </summary>
        [XmlIgnore]
        public pelvavio.Profession classType;
        [XmlAttribute("z_tp")]
        public int classTypeXml
        {
            get { return (int)classType; }
            set { classType = (pelvavio.Profession)value; }
        }

        /// <summary>
        /// 兵种种类, 动物/机器/法师
        /// </summary>
        [XmlIgnore]
        public ESoldierCat cat;
        [XmlAttribute("cat")]
        public int catXml
        {
            get { return (int)cat; }
            set { cat = (ESoldierCat)value; }
        }

        /// <summary>
        /// 种族 人/魔
        /// </summary>
        [XmlIgnore]
        public ESoldierRace race;
        [XmlAttribute("race")]
        public int raceXml
        {
            get { return (int)race; }
            set { race = (ESoldierRace)value; }
        }

        /// <summary>
        /// A null target skips every check and returns true. The checks run in order and the method
        /// returns false at the first failure. For example, a soldierType mask of 6 against a
        /// data.type of 2 passes because 6 &amp; 2 is 2, while against 8 it fails because 6 &amp; 8
        /// is 0.
        /// </summary>
        public bool ValidateFilters(PlanetSoldier target, int localId, int forceId)
        {
            if (target != null)
            {
                SoldierData data = target.data;
                if (id != 0 && id != data.id)
                    return false;
                if (routine != 0 && (routine & target.routine) == 0)
                    return false;
                if (soldierType != 0 && (soldierType & data.type) == 0)
                    return false;
                if (soldierSpec != 0 && (soldierSpec & data.spec) == 0)
                    return false;
                if (classType != 0 && (classType & data.clazz) == 0)
                    return false;
                if (kindType != 0 && (kindType & data.kind) == 0)
                    return false;
                if (cat != 0 && (cat & data.cat) == 0)
                    return false;
                if (race != 0 && (race & data.race) == 0)
                    return false;
                if (primaryState != 0 && (primaryState & target.primaryState) == 0)
                    return false;
                if (volatileState != 0 && (volatileState & target.volatileState) == 0)
                    return false;
                if (invVolatileState != 0 && (invVolatileState & target.volatileState) != 0)
                    return false;
                // The relation mask is matched against what GetRelation returns for the caller's
                // localId and forceId, so the result depends on the arguments and not only on
                // stored soldier data.
                if (relation != 0 && (relation & target.GetRelation(localId, forceId)) == 0)
                {
                    return false;
                }

                // This switch runs only after every mask check has passed, and it applies at most
                // one expression test. Expression values without a case here fall through and
                // pass.
                switch (expType)
                {
                    case EExpressionType.None:
                        break;

                    case EExpressionType.HitPointFull:
                        if (target.hitPoint != target.hitPointMax)
                            return false;
                        break;

                    case EExpressionType.HitPointEmpty:
                        if (target.hitPoint != 0)
                            return false;
                        break;

                    case EExpressionType.HitPointLessEquals:
                        // The target is rejected once the ratio reaches v1, so it must be strictly
                        // below it. With v1 at 0.5, a ratio of 0.5 fails and 0.4 passes.
                        if (target.hitPoint / target.hitPointMax >= this.value)
                            return false;
                        break;

                    case EExpressionType.HitPointGreaterEquals:
                        // The target is rejected at or below v1, so the ratio must be strictly
                        // above it.
                        if (target.hitPoint / target.hitPointMax <= this.value)
                            return false;
                        break;

                    case EExpressionType.HitPointRange:
                        float range = target.hitPoint / target.hitPointMax;
                        // The target is accepted only when its ratio falls inside [v1, v2], inclusive
                        // at both ends.
                        if (range < this.value || range > this.value2)
                            return false;
                        break;

                    case EExpressionType.HasBuff_a:
                        if (target.FindBuffById(this.value_a) == null)
                            return false;
                        break;

                    case EExpressionType.HasCorpseActor_a:
                        // A corpse value of 0 always fails. When value_a is nonzero the corpse
                        // must also equal it: value_a 0 with corpse 7 passes, and value_a 5 with
                        // corpse 7 fails.
                        if ((target.data.corpse == 0) || ((this.value_a != 0) && (target.data.corpse != value_a)))
                            return false;
                        break;
                }
            }
            return true;
        }
    }
}
