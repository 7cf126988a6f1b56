namespace ME.Entity
{
    // 阵营: a side of the battle, handed on as the player id that Session.GetPlayer and
    // GetMainSoldier take
    public struct EForce
    {
        public static readonly EForce Mine = new EForce(0);
        public static readonly EForce Mate = new EForce(1);

        private readonly int _playerId;

        private EForce(int playerId) { _playerId = playerId; }

        public static implicit operator int(EForce force) { return force._playerId; }
    }
}
