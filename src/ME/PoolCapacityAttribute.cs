/*
 * Attribute giving the most free objects an ObjectPool keeps for a type; the pool reads it once
 * when it is created.
 */
using System;

namespace ME {

    // 缓冲池容量 
    public class PoolCapacityAttribute : System.Attribute {

        int _capacity;

        public int capacity { get { return _capacity; } }

        public PoolCapacityAttribute(int capacity) {

            _capacity = capacity;
        }
    }
}
