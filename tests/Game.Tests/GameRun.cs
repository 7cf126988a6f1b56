// Runs the start as `dotnet run --project start -- --server 7000 --user ID --play ...` does, against an in-process
// server stand-in, in a fresh load of the game's assemblies: the game keeps its state in statics, and the Unity
// editor likewise reloads them before each play.
using System;
using System.IO;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Runtime.Loader;
using ME;

namespace Game.Tests
{
    public sealed class GameRun : IDisposable
    {
        public readonly GameServer.Server server = new GameServer.Server();
        public readonly GameServer.Character user;

        public GameRun(string userId = "tester", EGameOptions options = EGameOptions.Null, ESocialType social = ESocialType.Specified)
        {
            server.Start(7000); // row 1 of resources/data/config/server
            if (userId != null)
                server.SeedWorld(user = server.AddCharacter(userId, userId, pelvavio.Sex.enmSex_Male, pelvavio.Profession.enmProfession_Warrior));
            Start.Host.Build(social, userId, 1, options);
        }

        public void Play(params string[] lines)
        {
            Start.Play.Run(lines);
        }

        public void Dispose()
        {
            server.Stop();
            UnityEngine.EngineLoop.Reset();
        }

        /// <summary>
        /// Calls the static method of the test class in a fresh load of this assembly and the game's.
        /// </summary>
        public static void Fresh(Type type, string method)
        {
            var context = new FreshContext(Path.GetDirectoryName(type.Assembly.Location));
            try
            {
                Assembly tests = context.LoadFromAssemblyPath(type.Assembly.Location);
                MethodInfo body = tests.GetType(type.FullName).GetMethod(method, BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
                try
                {
                    body.Invoke(null, null);
                }
                catch (TargetInvocationException e)
                {
                    ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                }
            }
            finally
            {
                context.Unload();
            }
        }

        sealed class FreshContext : AssemblyLoadContext
        {
            readonly string _dir;

            public FreshContext(string dir) : base(isCollectible: true)
            {
                _dir = dir;
            }

            protected override Assembly Load(AssemblyName name)
            {
                string file = Path.Combine(_dir, name.Name + ".dll");
                if (name.Name.StartsWith("xunit") || !File.Exists(file))
                    return null;
                return LoadFromAssemblyPath(file);
            }
        }
    }
}
