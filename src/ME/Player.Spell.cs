/*
 * Tracks the skills a player has learned and the slots they are equipped in. PlayerSpell wraps
 * loaded SkillData with a one-time fresh flag and checks the main soldier against the skill's stat
 * requirements. PlayerSpellSlot holds one slot, where id -1 means no skill. Replace, ReplaceEx and
 * Drop either apply a change at once when offline, or send an equip request and apply it when the
 * registered MessageResponse handler sees error_code 0. Every applied change captures the old id
 * and reports it through Player.OnSpellSlotChanged, while SC_Setup sets the slot without any
 * notification.
 */
using ME;
using ME.Scene;
using pelvavio;
using pelvavio.game;
using UnityEngine.SceneManagement;

namespace ME
{
    namespace Entity
    {
        public class PlayerSpell
        {
            bool            _fresh;
            SkillData       _data;

            private PlayerSpell(SkillData data, bool fresh)
            {
                _data   = data;
                _fresh  = fresh;
            }

            public int id
            {
                get
                {
                    return _data.id;
                }
            }

            public string name
            {
                get
                {
                    return _data.name;
                }
            }

            public SkillData data
            {
                get
                {
                    return _data;
                }
            }

            public bool fresh
            {
                get
                {
                    return _fresh;
                }
            }

            /// <summary>
            /// Returns null when GameData has no skill for the id, so callers must check the result
            /// before using it.
            /// </summary>
            public static PlayerSpell
                Create(int id, bool fresh)
            {
                SkillData data  = GameData.LoadSkillData(id);
                if (data != null)
                {
                    return new PlayerSpell(data, fresh);
                }
                return null;
            }

            /// <summary>
            /// Clears the flag and returns true on the first call while it is set; every later call
            /// returns false, so exactly one caller sees true.
            /// </summary>
            public bool
                SetUnfresh()
            {
                if (_fresh)
                {
                    _fresh  = false;
                    return true;
                }
                return false;
            }

            /// <summary>
            /// All five requirements must be met or exceeded; for example, reqLevel 10 fails for a
            /// level 9 soldier even if every stat passes. With no main soldier the spell counts as
            /// unavailable.
            /// </summary>
            public bool
                IsAvailable()
            {
                PlayerSoldier mainSoldier   = PlayerManager.mainSoldier;
                if (mainSoldier != null)
                {
                    if (mainSoldier.level < data.reqLevel
                    ||  mainSoldier.GetStamina() < data.reqStamina
                    ||  mainSoldier.GetStrength() < data.reqStrength
                    ||  mainSoldier.GetIntelligence() < data.reqIntelligence
                    ||  mainSoldier.GetAgility() < data.reqAgility)
                    {
                        return false;
                    }
                    return true;
                }
                return false;
            }
        }

        public class PlayerSpellSlot
        {
            int         _index;
            Player      _player;
            int         _id;
            SkillData   _data;

            private PlayerSpellSlot(Player player, int index, int id)
            {
                _index  = index;
                _player = player;
                _id     = id;
                _data   = GameData.LoadSkillData(_id);
            }

            public int id
            {
                get
                {
                    return _id;
                }
            }

            public int index
            {
                get
                {
                    return _index;
                }
            }

            public SkillData data
            {
                get
                {
                    return _data;
                }
            }

            public static PlayerSpellSlot
                Create(Player p, int index, int id)
            {
                return new PlayerSpellSlot(p, index, id);
            }

            public void
                Drop()
            {
                Replace(-1);
            }

            /// <summary>
            /// Always returns false; no request state is tracked for slots.
            /// </summary>
            public static bool
                IsPending()
            {
                return false;
            }

            /// <summary>
            /// Only two transitions are handled: -1 clears a filled slot, and any other id fills an
            /// empty slot. A new id sent to a slot that already holds a skill, or -1 sent to an
            /// empty slot, does nothing.
            /// </summary>
            public void
                Replace(int newid)
            {
                if (newid == -1)
                {
                    if (_id != -1)
                    {
                        _Uninstall();
                    }
                }
                else
                {
                    if (_id == -1)
                    {
                        _Install(newid);
                    }
                }
            }

            /// <summary>
            /// Uses the player's current profession; the overload below lets the caller name
            /// another profession.
            /// </summary>
            public void
                ReplaceEx(int newid)
            {
                ReplaceEx(newid, _player.professionType);
            }

            public void
                ReplaceEx(int newid, Profession profession)
            {
                _Replace(newid, profession);
            }

            /// <summary>
            /// Sets the slot from server state without calling OnSpellSlotChanged, and leaves _data
            /// null for -1 instead of looking it up.
            /// </summary>
            public void
                SC_Setup(int id)
            {
                _id     = id;
                _data   = _id != -1 ? GameData.LoadSkillData(_id) : null;
            }

            private void
                _Install(int newid)
            {
                // In offline mode the change is applied locally at once; online, the slot stays
                // unchanged until the server accepts the request.
                if (GameConnection.IsOffline())
                {
                    _InstallACT(newid);
                }
                else
                {
                    GameConnection.Send(new MessageEquipSkillReq()
                    {
                        pos     = _index,
                        skill   = newid,
                    });
                    // The reply handler is not tied to a session id, so the next MessageResponse
                    // is taken as the answer to this request, once.
                    GameConnection.Register<MessageResponse>((msg) =>
                    {
                        MessageResponse res = (msg as MessageResponse);
                        if (res.error_code == 0)
                        {
                            _InstallACT(newid);
                        }
                    }, true);
                }
            }

            private void
                _InstallACT(int newid)
            {
                // The previous id is captured before the overwrite so OnSpellSlotChanged receives
                // both the old id and the slot with its new state.
                int old = _id;
                {
                    _id     = newid;
                    _data   = GameData.LoadSkillData(_id);
                }
                _player.OnSpellSlotChanged(this, old);
            }

            private void
                _Replace(int newid, Profession profession)
            {
                if (GameConnection.IsOffline())
                {
                    _ReplaceACT(newid);
                }
                else
                {
                    // The ex request carries the skill and profession but no slot position.
                    GameConnection.Send(new MessageEquipExSkillReq()
                    {
                        skill       = newid,
                        profession  = profession
                    });
                    // On success the online path applies the new id through _InstallACT, which
                    // sets the id and data and notifies the player in the same way _ReplaceACT
                    // does.
                    GameConnection.Register<MessageResponse>((msg) =>
                    {
                        MessageResponse res = (msg as MessageResponse);
                        if (res.error_code == 0)
                        {
                            _InstallACT(newid);
                        }
                    }, true);
                }
            }

            private void
                _ReplaceACT(int newid)
            {
                int old = _id;
                {
                    _id     = newid;
                    _data   = GameData.LoadSkillData(_id);
                }
                _player.OnSpellSlotChanged(this, old);
            }

            private void
                _Uninstall()
            {
                if (GameConnection.IsOffline())
                {
                    _UninstallACT();
                }
                else
                {
                    // Sends this slot's position with skill -1 to ask for the slot to be emptied;
                    // the local clear waits for error_code 0.
                    GameConnection.Send(new MessageEquipSkillReq()
                    {
                        pos     = _index,
                        skill   = -1
                    });
                    GameConnection.Register<MessageResponse>((msg) => {
                        MessageResponse res = (msg as MessageResponse);
                        if (res.error_code == 0)
                        {
                            _UninstallACT();
                        }
                    }, true);
                }
            }

            private void
                _UninstallACT()
            {
                // The old id is kept because _id becomes -1 next, and the player notification
                // still needs to know which skill left the slot.
                int oldID   = _id;
                _id     = -1;
                _data   = null;
                _player.OnSpellSlotChanged(this, oldID);
            }
        }
    }
}
