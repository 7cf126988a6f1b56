/*
 * Diagnostic component: on Awake it round-trips a protobuf struct through a memory stream and logs
 * it, on Start it loads and logs a resource, and every frame it compares two ways of blending
 * between the positions of a and b, placing c and s and recording their angle.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using System;
using ProtoBuf;

namespace ME.Diagnostics
{
    public class AnySample : MonoBehaviour
    {
        public Transform a, b, c, s;
        public float lerp;
        public float angle;
        [ProtoContract]
        private struct MyPoint
        {
            [ProtoMember(1)]
            private double x;
            [ProtoMember(2)]
            private double y;

            public MyPoint(double x, double y)
            {
                this.x = x;
                this.y = y;
            }

            public override string ToString() 
            { 
                return string.Format("x: {0}, y: {1}", x, y); 
            }

            /// <summary>
            /// Runs after protobuf deserialization; the negated &lt;= tests also reject NaN, since
            /// any comparison with NaN is false.
            /// </summary>
            [ProtoAfterDeserialization]
             private void Validate() 
            { 
                if (!(Math.Abs(x) <= 180) || !(Math.Abs(y) <= 90)) 
                { 
                    throw new FormatException("Invalid latitude or longitude enountered"); 
                }
            }
        }
        private void Awake()
        {
            enabled = false;
            MyPoint point = new MyPoint(1.0, 2.0);
            MemoryStream stream = new MemoryStream();
            ProtoBuf.Serializer.Serialize(stream, point);
            // Rewinds the stream so deserialization reads the bytes just written.
            stream.Position = 0L;
            MyPoint deserialized = ProtoBuf.Serializer.Deserialize<MyPoint>(stream);
            UnityEngine.Debug.Log(deserialized);
            enabled = true;
        }

        IEnumerator Start()
        {
            UnityEngine.Object obj = Resources.Load("gui/temp/IconAtlas");
            Debug.Log(obj, obj);
            yield return 1;
        }

        void Update()
        {
            // c lies on the lerped direction at a lerped distance from the origin, while s uses
            // Slerp, so the two paths can be compared; angle is in degrees.
            Vector3 p = Vector3.Lerp(a.position, b.position, lerp);
            float distance = Mathf.Lerp(a.position.magnitude, b.position.magnitude, lerp);
            c.position = p.normalized * distance;
            s.position = Vector3.Slerp(a.position, b.position, lerp);

            angle = Vector3.Angle(a.position, b.position);
        }
        void OnEnable()
        {
            Debug.Log("enabled " + enabled);
        }
        void OnDisable()
        {
            Debug.Log("disabled " + enabled);
        }
    }
}
