/*
 * Load entry that only waits. Each Update subtracts the frame delta from the remaining time and
 * stays active while the time is above zero. A time of zero or less therefore ends on the first
 * Update.
 */
namespace ME
{
    public class TimeLoadEntry : ILoadEntry
    {
        private float _time;

        public TimeLoadEntry(float time)
        {
            this._time = time;
        }

        public string name
        {
            get{return "time";}
        }

        public float progress
        {
            get{return 0f;}
        }

        public void Begin()
        {

        }

        public bool Update(float deltaTime)
        {
            return (_time -= deltaTime) > 0f;
        }

        public void End()
        {

        }  
    }
}
