/*
 * Declares an empty UDP connection type with only a parameterless constructor.
 */
using UnityEngine;
using ME.Net.Serialization;
using System.Net.Sockets;

namespace ME.Net {
    public class UdpConnection {
        public UdpConnection()
        {
        }
    }
}
