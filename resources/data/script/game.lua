-- The game script: run in its own sandbox at start-up; GameInstance.InvokeScript(name, game, ...)
-- calls the functions defined here, with the game instance first.

function OnLoaded(game)
end
