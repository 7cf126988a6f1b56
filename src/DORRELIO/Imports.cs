// The game's ME code calls DORRELIO's GameLog and GameMessages without importing the namespace.
global using DORRELIO;
