/*
 * Event arguments holding a text, an int array and a distance.
 */
using System;

namespace ME.Utils
{
    public class GestureCommitEvent : EventArgs
    {

        public string text;
        public int[] input;
        public float distance;

    }
}
