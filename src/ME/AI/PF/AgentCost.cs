/*
 * Movement values for one agent type on one layer (cost, block, speed), and LayerData, which holds
 * them in a grid by layer and agent type along with an aura array for each layer.
 */
namespace ME.AI.PF
{
    public class AgentCost
    {
        public int cost;
        public int block;
        public float speed;

        public AgentCost()
        {
        }

        /// <summary>
        /// Defaults are no cost, a block of MaxPassCost and speed 1; every agent in a layer parsed
        /// from XML starts with these.
        /// </summary>
        public static AgentCost CreateDefault()
        {
            var cost = new AgentCost();
            cost.cost = 0;
            cost.block = Constants.MaxPassCost;
            cost.speed = 1.0f;
            return cost;
        }

        public void Set(int c, int b, float s)
        {
            this.cost = c;
            this.block = b;
            this.speed = s;
        }
    }

    public class LayerData
    {
        public int[][] aura; // aura[layer][way]
        /// <summary>
        /// A two-dimensional array indexed [layer, agentType]; as LayerDataSet builds it, its first
        /// size equals the length of aura.
        /// </summary>
        public AgentCost[,] data; // data[layer][agentType]
        public LayerData()
        {
        }

        /// <summary>
        /// Indices are not checked; out-of-range values throw IndexOutOfRangeException.
        /// </summary>
        public AgentCost Get(int layerType, int agentType)
        {
            return this.data[layerType, agentType];
        }
        
        public int GetBlock(int layerType, int agentType)
        {
            return this.data[layerType, agentType].block;
        }

        public int GetCost(int layerType, int agentType)
        {
            return this.data[layerType, agentType].cost;
        }

        public float GetSpeed(int layerType, int agentType)
        {
            return this.data[layerType, agentType].speed;
        }
    }
}
