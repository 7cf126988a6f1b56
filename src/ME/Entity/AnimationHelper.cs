/*
 * Maps professions and weapon types to animation clip names. Most methods append a weapon suffix
 * to a base name, with Blade giving "_sword" and Sword or Shield giving "_shield", and fall back
 * to the bare name for unlisted types. A few return fixed names or pick randomly between variants.
 */
using UnityEngine;

namespace ME.Entity
{
    public static class AnimationHelper
    {

        /// <summary>
        /// The profession is not used; the clip is the weapon's stand clip.
        /// </summary>
        public static string LevelupStand(pelvavio.Profession prof, EWeaponType weaponType)
        {
            return Stand(weaponType);
        }

        /// <summary>
        /// Warrior, Thieves and Mage get prefixed clips; any other profession gets the plain
        /// "levelup".
        /// </summary>
        public static string Levelup(pelvavio.Profession prof)
        {
            switch (prof)
            {
                case pelvavio.Profession.enmProfession_Warrior:
                    return "1levelup";

                case pelvavio.Profession.enmProfession_Thieves:
                    return "4levelup";

                case pelvavio.Profession.enmProfession_Mage:
                    return "6levelup";
            }
            return "levelup";
        }
        public static string Crash()
        {
            return "crash";
        }

        /// <summary>
        /// Fixed names that ignore profession and weapon; ActorStageIdle and Idle share "idle",
        /// while ActorStageAttack returns "debut".
        /// </summary>
        public static string ActorStageIdle()
        {
            return "idle";
        }
        public static string ActorStageAttack()
        {
            return "debut";
        }

        public static string Born()
        {
            return "born";
        }

        public static string Idle()
        {
            return "idle";
        }

        /// <summary>
        /// Integer Random.Range excludes the upper bound, hence the + 1: index_max 3 yields
        /// idle_x1, idle_x2 or idle_x3.
        /// </summary>
        public static string RandomIdle(int index_max)
        {
            return Strings.Combine("idle_x", UnityEngine.Random.Range(1, index_max + 1).ToString());
        }

        /// <summary>
        /// Bow, Hammer and Staff have their own death clips; None and other unlisted types fall to
        /// "death".
        /// </summary>
        public static string Death(EWeaponType type)
        {
            switch (type)
            {
                case EWeaponType.Blade:
                    return "death_sword";
                case EWeaponType.Dagger:
                    return "death_dagger";
                case EWeaponType.Sword:
                // Sword and Shield share the shield clip, while Blade maps to the sword clip.
                case EWeaponType.Shield:
                    return "death_shield";
                case EWeaponType.Gun:
                    return "death_gun";
                case EWeaponType.Bow:
                    return "death_bow";
                case EWeaponType.Hammer:
                    return "death_hammer";
                case EWeaponType.Staff:
                    return "death_staff";
                default:
                    return "death";
            }
        }

        public static string Stun()
        {
            return "stun";
        }

        /// <summary>
        /// Returns "walk" for every weapon type.
        /// </summary>
        public static string Walk(EWeaponType type)
        {
            switch (type)
            {

            }
            return "walk";
        }

        /// <summary>
        /// An angle strictly inside (-60, 60) degrees picks forward run clips, otherwise the
        /// "_back" variants: 59 gives "run_sword" for Blade, 60 gives "run_sword_back". Bow and
        /// Shield have no case here and get the generic run clips.
        /// </summary>
        public static string Run(EWeaponType type, float angle)
        {
            if (angle < 60f && angle > -60f)
            {
                switch (type)
                {
                    case EWeaponType.Blade:
                        return "run_sword";
                    case EWeaponType.Dagger:
                        return "run_dagger";
                    case EWeaponType.Sword:
                        return "run_shield";
                    case EWeaponType.Gun:
                        return "run_gun";
                    case EWeaponType.Staff:
                        return "run_staff";
                    case EWeaponType.Hammer:
                        return "run_hammer";
                    default:
                        return "run";
                }
            }

            // Reached for angles at or beyond ±60, and for NaN since both comparisons then fail.
            switch (type)
            {
                case EWeaponType.Blade:
                    return "run_sword_back";
                case EWeaponType.Dagger:
                    return "run_dagger_back";
                case EWeaponType.Sword:
                    return "run_shield_back";
                case EWeaponType.Gun:
                    return "run_gun_back";
                case EWeaponType.Staff:
                    return "run_staff_back";
                case EWeaponType.Hammer:
                    return "run_hammer_back";
                default:
                    return "run_back";
            }
        }

        /// <summary>
        /// Same suffix table as Death, Stand and Ready, applied to any base name: Anim("skill",
        /// Blade) gives "skill_sword".
        /// </summary>
        public static string Anim(string anim, EWeaponType type)
        {
            switch (type)
            {
                case EWeaponType.Blade:
                    return anim + "_sword";
                case EWeaponType.Dagger:
                    return anim + "_dagger";
                case EWeaponType.Sword:
                case EWeaponType.Shield:
                    return anim + "_shield";
                case EWeaponType.Gun:
                    return anim + "_gun";
                case EWeaponType.Bow:
                    return anim + "_bow";
                case EWeaponType.Hammer:
                    return anim + "_hammer";
                case EWeaponType.Staff:
                    return anim + "_staff";
                // None and any unlisted type log a warning and return the base name unchanged.
                default:
                    Debug.LogWarningFormat("Unknown weapon type: {0} anim: {1}", type, anim);
                    return anim;
            }
        }

        /// <summary>
        /// Also serves LevelupStand; unlisted types give plain "stand".
        /// </summary>
        public static string Stand(EWeaponType type)
        {
            switch (type)
            {
                case EWeaponType.Blade:
                    return "stand_sword";

                case EWeaponType.Dagger:
                    return "stand_dagger";

                case EWeaponType.Sword:
                case EWeaponType.Shield:
                    return "stand_shield";

                case EWeaponType.Gun:
                    return "stand_gun";

                case EWeaponType.Bow:
                    return "stand_bow";

                case EWeaponType.Hammer:
                    return "stand_hammer";

                case EWeaponType.Staff:
                    return "stand_staff";

                default:
                    return "stand";
            }
        }

        /// <summary>
        /// SkillReady and SkillIdle both return this clip.
        /// </summary>
        public static string Ready(EWeaponType type)
        {
            switch (type)
            {
                case EWeaponType.Blade:
                    return "ready_sword";

                case EWeaponType.Dagger:
                    return "ready_dagger";

                case EWeaponType.Sword:
                case EWeaponType.Shield:
                    return "ready_shield";

                case EWeaponType.Gun:
                    return "ready_gun";

                case EWeaponType.Bow:
                    return "ready_bow";

                case EWeaponType.Hammer:
                    return "ready_hammer";

                case EWeaponType.Staff:
                    return "ready_staff";

                default:
                    return "ready";
            }
        }

        /// <summary>
        /// Skill ready and idle stances reuse the weapon's ready clip.
        /// </summary>
        public static string SkillReady(EWeaponType weaponType)
        {
            return Ready(weaponType);
        }

        public static string SkillIdle(EWeaponType weaponType)
        {
            return Ready(weaponType);
        }

        /// <summary>
        /// Staff, Hammer, Gun and None each give one fixed clip; Sword and Dagger pick left or
        /// right at random, as do Blade, Bow, Shield and any other type through the default branch.
        /// </summary>
        public static string SkillCast(EWeaponType weaponType)
        {
            // Random.value lies in [0, 1], so isRandom is true about half the time.
            bool isRandom = Random.value > 0.5f;
            switch (weaponType)
            {
                case EWeaponType.Staff:
                    return "attack_staff";
                case EWeaponType.Hammer:
                    return "slash";
                case EWeaponType.Gun:
                    return "attack_gun";
                case EWeaponType.Sword:
                    return isRandom ? "cut_left" : "cut_right";
                case EWeaponType.Dagger:
                    return isRandom ? "stab_left" : "stab_right";
                // None is matched before default, so an unarmed actor gets the single "attack"
                // clip rather than a random side.
                case EWeaponType.None:
                    return "attack";
                default:
                    return isRandom ? "attack_left" : "attack_right";
            }
        }
    }
}
