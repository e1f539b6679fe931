using System.Collections.Generic;

namespace Helper
{
    public static class RandomDistrib
    {
        /// <summary>
        /// Draws an index with a chance proportional to its weight. Returns -1 when the weights sum
        /// to 0 or less.
        /// </summary>
        public static int GetRandomElementIndex(List<int> weights)
        {
            int sum = 0;
            foreach (int weight in weights)
            {
                sum += weight;
            }

            int rnd = UnityEngine.Random.Range(0, sum);
            for (int i = 0; i < weights.Count; i++)
            {
                if (rnd < weights[i])
                {
                    return i;
                }
                rnd -= weights[i];
            }

            return -1;
        }
    }
}
