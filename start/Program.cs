// Starts the game under the stand-in engine: optionally the game server stand-in in-process, then the main scene and the frame loop.
using System;
using System.IO;
using ME;
using UnityEngine;

namespace Start
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            int serverPort = -1, serverId = 1, frames = 3000;
            string userId = null, play = null;
            int editor = 0, editorBattle = 0, dropAfter = 0, downloader = 0;
            bool writeScene = false;
            ESocialType? social = null;
            ELogCat logCat = ELogCat.None;
            EGameOptions options = EGameOptions.Null;
            for (int i = 0; i < args.Length; i++)
            {
                string value = i + 1 < args.Length ? args[i + 1] : null;
                switch (args[i])
                {
                    case "--server": serverPort = int.Parse(value); i++; break;
                    case "--server-id": serverId = int.Parse(value); i++; break;
                    case "--user": userId = value; i++; break;
                    case "--options": options = (EGameOptions)Enum.Parse(typeof(EGameOptions), value); i++; break;
                    case "--frames": frames = int.Parse(value); i++; break;
                    case "--write-scene": writeScene = true; break;
                    case "--play": play = value; i++; break;
                    case "--social": social = (ESocialType)Enum.Parse(typeof(ESocialType), value); i++; break;
                    case "--log": logCat = (ELogCat)Enum.Parse(typeof(ELogCat), value); i++; break;
                    case "--editor": editor = int.Parse(value); i++; break;
                    case "--editor-battle": editorBattle = int.Parse(value); i++; break;
                    case "--drop-after": dropAfter = int.Parse(value); i++; break;
                    case "--downloader": downloader = int.Parse(value); i++; break;
                    default:
                        Console.Error.WriteLine("usage: Start [--server PORT] [--server-id N (0: offline)] [--user ID] [--options Debug,UseGuide,...] [--frames N] [--write-scene]");
                        Console.Error.WriteLine("             [--play FILE|-] [--social Null|Specified|Ixnelix|...] [--log NET,Player,...] [--editor PLANET] [--editor-battle PLANET] [--drop-after SECONDS] [--downloader PORT]");
                        return 2;
                }
            }

            GameServer.Server server = null;
            if (serverPort >= 0)
            {
                server = new GameServer.Server();
                server.Start(serverPort);
                Console.WriteLine("GameServer listening on 127.0.0.1:{0}", server.Port);
                // A named user already has a character, so the start goes on to the home scene
                // (a new account gets the class pick screen instead).
                // The other players of the world (a friend, a rival) come with it.
                if (userId != null)
                    server.SeedWorld(server.AddCharacter(userId, userId, pelvavio.Sex.enmSex_Male, pelvavio.Profession.enmProfession_Warrior));
            }
            // The server drops every logged-in connection that many seconds after the start, as a lost network would.
            var drop = new System.Threading.Timer(_ => server.GetConnections().ForEach(c => server.Drop(c.character)), null, dropAfter > 0 ? dropAfter * 1000 : -1, -1);

            Host.Build(social ?? (userId != null ? ESocialType.Specified : ESocialType.Null), userId, serverId, options, logCat);
            GameServer.PackageServer packages = null;
            if (downloader > 0)
            {
                // The packages made from resources/, served on that port; the request activity set to download them as
                // the main scene's inspector would (before its first frame initializes it).
                packages = new GameServer.PackageServer(UnityEngine.Resources.RootPath, Path.Combine(Application.RootPath, "cdn"));
                packages.Start(downloader);
                var activity = UnityEngine.Object.FindObjectOfType<ME.Assets.RequestActivity>();
                activity.requestMode = ME.Assets.ERequestMode.Downloader;
                activity.storageOrder = ME.Assets.EStorageOrder.RequestAndResources;
                activity.cacheServerUrl = packages.Url;
            }
            int ran = 0;
            if (editor > 0 || editorBattle > 0)
            {
                // The editor's part: its play button starts the editor session once the game has reached its first
                // scene (home; offline, the actor stage).
                ran += Host.Run(frames, Play.FrameTime, () => GameStory.GetSession() != null && !GameStory.IsSceneLoading()
                    && (serverId == 0 || GameStory.IsAtHome()));
                if (editor > 0) GameStory.StartEditor(editor);
                else GameStory.StartEditorBattle(editorBattle);
            }
            if (play != null)
                Play.Run(Play.Load(play));
            else
                ran += Host.Run(frames, Play.FrameTime, null);
            Console.WriteLine("stopped after {0} frames", play != null ? Time.frameCount : ran);
            if (writeScene)
                WriteScene();

            drop.Dispose();
            if (packages != null) packages.Stop();
            if (server != null) server.Stop();
            return 0;
        }

        // Saves the scene the run ended in with the game's own writer, as resources/data/scenes/data_NNNN.
        static void WriteScene()
        {
            var scene = UnityEngine.Object.FindObjectOfType<ME.Scene.PlanetScene>();
            if (scene == null)
            {
                Console.Error.WriteLine("no scene to write");
                return;
            }
            string dir = Path.Combine(UnityEngine.Resources.RootPath, "data", "scenes");
            Directory.CreateDirectory(dir);
            string file = Path.Combine(dir, string.Format("data_{0:0000}.bytes", scene.id));
            File.WriteAllBytes(file, new ME.Scene.PlanetSceneWriter(scene).Write());
            Console.WriteLine("wrote {0}", file);
        }
    }
}
