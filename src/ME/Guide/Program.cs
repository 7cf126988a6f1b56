/*
 * Runs guide scripts as resumable script threads and keeps every running one in a static list.
 * CreateProgram loads the guide data and script text, registers the program and resumes its thread
 * once. After that, each Resume call advances the script, and a thread that can no longer resume
 * ends the program. Programs can be found by id or by script state pointer, so script callbacks
 * can reach their own program. End disposes the thread, removes the program from the list, and
 * raises EndHandler only when the script itself finished.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using ME.Localization;
using ME.Assets;
using ME.Scripting;
using ME.Scripting.Lua;
using ME.UI;
using LuaInterface;
using lua = LuaInterface.LuaDLL;

namespace ME.Guide
{  
    //逻辑中不能调用yield，所以用C#来实现虚拟机
    public class Program
    {
        /// <summary>
        /// A program joins this list in CreateProgram and leaves it in End.
        /// </summary>
        static LinkedList<Program> _progList = new LinkedList<Program>();

        public event System.Action<Int32> EndHandler;

        private ScriptThread _thread = null;
        private GuideData _data = null;

        public Int32 id
        {
            get { return _data.id; }
        }

        public GuideData data
        {
            get { return _data; }
        }

        private Program(GuideData data)
        {
            _data = data;
        }

        /// <summary>
        /// Linear search; returns null when no running program owns this state.
        /// </summary>
        public static Program GetProgramByState(IntPtr L)
        {
            for (LinkedListNode<Program> l = _progList.First; l != null; l = l.Next)
            {
                Program p = l.Value;
                if (p.EqualsTo(L))
                {
                    return p;
                }
            }
            return null;
        }

        public static Program GetProgramById(Int32 id)
        {
            for (LinkedListNode<Program> l = _progList.First; l != null; l = l.Next)
            {
                Program p = l.Value;
                if (p.id == id)
                {
                    return p;
                }
            }
            return null;
        }

        public static Program CreateProgram(Int32 id)
        {
            Program prog = GetProgramById(id);
            // A running guide is returned again, so one id never runs twice at once.
            if (prog != null)
            {
                Debug.LogWarningFormat("already running this guide script {0}", id);
                return prog;
            }
            else if (id <= 0)
            {
                return null;
            }
            GuideData data = GameData.LoadGuideData(id);
            if (data == null)
            {
                Debug.LogErrorFormat("no such guide {0}", id);
                return null;
            }
            if (string.IsNullOrEmpty(data.script))
            {
                Debug.LogErrorFormat("program script not defined {0}", id);
                return null;
            }
            string scriptText = TextAssetReader.Read(Strings.Combine("data/script/guide/", data.script));

            if (string.IsNullOrEmpty(scriptText))
            {
                Debug.LogErrorFormat("program script is empty {0}", id);
                return null;
            }
            prog = new Program(data);
            // Added to the list before the first resume, so code run by that resume can already
            // find the program by its state.
            _progList.AddLast(prog);
            prog._Start(scriptText);
            return prog;
        }

        void _Start(string script_text)
        {
            _thread = new ScriptThread();
            GameLog.Verbose(ELogCat.Guide, "例程开始 {0} {1}", _data.id, _data.name);
            // Resume returning false means the script has finished, so a script that runs to its
            // end without yielding ends here at once.
            if (_thread.LoadScript(script_text) && !_thread.Resume())
            {
                End(true);
            }
        }

        public bool EqualsTo(IntPtr L)
        {
            return _thread.EqualsTo(L);
        }

        public static void EndAll()
        {
            for (LinkedListNode<Program> l = _progList.First; l != null; )
            {
                // The next node is read first because End removes the current one from the list.
                LinkedListNode<Program> next = l.Next;
                Program p = l.Value;
                p.End();
                l = next;
            }
        }

        public void End()
        {
            End(false);
        }

        public void End(bool jump)
        {
            // Clearing _thread makes a second End do nothing.
            if (_thread != null)
            {
                _thread.Dispose();
                _thread = null;
                _progList.Remove(this);
                GameLog.Verbose(ELogCat.Guide, "例程结束 {0} {1}", _data.id, _data.name);
                // Only _Start and Resume pass jump, when the script finishes; End() and EndAll
                // skip the handler. It runs at most once because it is cleared afterwards.
                if (jump && EndHandler != null)
                {
                    EndHandler(this.id);
                    EndHandler = null;
                }
            }
        }

        public void Resume()
        {
            // After End, _thread is null and this does nothing.
            if (_thread != null && !_thread.Resume())
            {
                End(true);
            }
        }
    }
}
