-- Property rules, buffs, services, wave spawns and the dev panel's cheats: run in the global environment at start-up,
-- so C# finds these functions by name (ScriptCaching). A hook left empty keeps the C# defaults.

-- A rule is made: its phase stays the default until a rule type asks for another.
function OnPropertyRuleInit(rule)
end

-- The rule's phase fired on the receiver (args depend on the phase).
function OnPropertyRulePhase(rule, receiver, arg0, arg1)
end

function OnPropertyRuleApply(rule, receiver)
end

function OnPropertyRuleRevert(rule, receiver)
end

function OnPropertyRuleAttackApply(rule, receiver, skill)
end

function OnPropertyRuleAttackRevert(rule, receiver, skill)
end

function OnPropertyRuleSpellAdd(rule, receiver, skill)
end

function OnPropertyRuleSpellRemove(rule, receiver, skill)
end

function OnBuffStart(buff, shot)
end

function OnBuffActive(buff, shot)
end

function OnBuffEnd(buff, shot)
end

-- A service shows unless a script says otherwise: C# reads anything but true as hidden.
function OnServiceShow(who, service, context)
    return true
end

function OnServiceHide(who, service, context)
end

function OnServiceExecute(who, service, context)
end

-- The spawner keeps its own cap and slots unless this hook changes them.
function OnPlanetSoldierWaveSpawnSetup(spawn)
end

-- The dev panel's one-key (GameTrace.BatchCommand): the profession's part, then the common one, through the
-- GM requests (GameTrace). Each profession is raised to the top level of the hero rows (2).
function cheat_levelup_warrior()
    GameTrace.SetLevel(2)
end

function cheat_levelup_mage()
    GameTrace.SetLevel(2)
end

function cheat_levelup_thieves()
    GameTrace.SetLevel(2)
end

-- Every profession: the assets to try the upper levels' costs with.
function cheat_levelup()
    GameTrace.AddGold(10000)
    GameTrace.AddElixir(10000)
    GameTrace.AddGem(1000)
    GameTrace.AddSnorch(5)
    GameTrace.AddEquipMater(1000)
end
