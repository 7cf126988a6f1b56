// The host's part of the game: what the main scene holds, laid out with the game's own classes, and the frame loop.
using System;
using System.Diagnostics;
using System.Threading;
using DORRELIO;
using ME;
using ME.Assets;
using UnityEngine;

namespace Start
{
    public static class Host
    {
        // The main scene: cameras, the UI roots, the loading screen, and the game object carrying the bootstrap and
        // what it talks to.
        public static GameBootstrap Build(ESocialType socialType, string userId, int serverId, EGameOptions options, ELogCat logCat = ELogCat.None)
        {
            // The device the game runs on: its strings are the cn bundles.
            Application.systemLanguage = SystemLanguage.ChineseSimplified;

            var mainCamera = new GameObject("Main Camera", typeof(Camera), typeof(AudioListener));
            mainCamera.tag = "MainCamera";

            var ui = new GameObject("UI");
            var uiCamera = new GameObject("Camera", typeof(Camera));
            uiCamera.tag = "UguiCamera";
            uiCamera.transform.SetParent(ui.transform, false);
            var canvas = new GameObject("Canvas", typeof(RectTransform), typeof(Canvas));
            canvas.transform.SetParent(ui.transform, false);
            // Behind every screen, the whole screen passes taps and drags that reach no UI to the scene's controller.
            var fallback = FullScreen("Fallback", canvas);
            fallback.AddComponent<UnityEngine.UI.Image>().color = Color.clear;
            fallback.AddComponent<ME.UI.EventFallback>();
            FullScreen("Normal", canvas);
            FullScreen("OnTop", canvas);
            new GameObject("EventSystem", typeof(UnityEngine.EventSystems.EventSystem)).transform.SetParent(ui.transform, false);
            // The loading screen: GameLoad moves its progress bar and hides the screen (its own object) when
            // every load entry is done.
            var loading = new GameObject("Loading", typeof(RectTransform));
            loading.transform.SetParent(GameObject.Find("/UI/Canvas/OnTop").transform, false);
            var progress = new GameObject("Progress", typeof(RectTransform));
            progress.transform.SetParent(loading.transform, false);
            loading.SetActive(false);
            loading.AddComponent<GameLoad>().progressGo = progress;
            loading.SetActive(true);

            // The root the scene hangs its soldiers' 3D HUDs on.
            new GameObject("GUI3D");

            // The audio on an object of its own: GameInstance starts its music tracks once the game data is
            // read (on the bootstrap's object, the bootstrap's SendMessage("_Initialize") would start them again).
            // Its inspector values: full volume, sound on, music 1 (Awake lowers it to the 0.24 of the settings'
            // music toggle).
            var sound = new GameObject("Audio");
            sound.SetActive(false);
            var audio = sound.AddComponent<GameAudio>();
            audio.gVolume_i = 1f;
            audio.uiVolume_i = audio.efxVolume_i = 1f;
            audio.bgmVolume_i = 1f;
            sound.SetActive(true);

            // Built inactive so the serialized fields are set before any Awake; activating wakes the
            // components in the order they were added (each looks up the ones before it).
            var game = new GameObject("Game");
            game.SetActive(false);
            game.AddComponent<GameLog>().logCat = logCat;
            game.AddComponent<GameMonitor>();
            game.AddComponent<GameConnection>();
            game.AddComponent<RequestActivity>().requestMode = ERequestMode.Null;
            game.AddComponent<GameInstance>();
            // With the console's option, GameTrace hands the log to the console the bootstrap adds.
            if ((options & EGameOptions.UseConsole) != 0)
                game.AddComponent<GameTrace>();
            var bootstrap = game.AddComponent<GameBootstrap>();
            bootstrap.socialType = socialType;
            bootstrap.userId = userId;
            bootstrap.serverId = serverId;
            bootstrap.options = options;
            // The messages pop-up the game shows its failures and notices in.
            bootstrap.messaging = Resources.Load<GameObject>("gui/messages");
            game.SetActive(true);
            return bootstrap;
        }

        static GameObject FullScreen(string name, GameObject canvas)
        {
            var go = new GameObject(name, typeof(RectTransform));
            go.transform.SetParent(canvas.transform, false);
            var rect = (RectTransform)go.transform;
            rect.anchorMin = Vector2.zero;
            rect.anchorMax = Vector2.one;
            rect.sizeDelta = Vector2.zero;
            return go;
        }

        // Steps frames of dt seconds, paced to the wall clock as an engine's frames are (the game's timeouts
        // wait on replies from real sockets), until the game quits, until is true, or maxFrames pass; the frames run.
        public static int Run(int maxFrames, float dt, Func<bool> until)
        {
            var clock = Stopwatch.StartNew();
            int frame = 0;
            while (frame < maxFrames && !EngineLoop.QuitRequested && (until == null || !until()))
            {
                EngineLoop.Step(dt);
                frame++;
                int wait = (int)(frame * dt * 1000f - clock.ElapsedMilliseconds);
                if (wait > 0) Thread.Sleep(wait);
            }
            return frame;
        }
    }
}
