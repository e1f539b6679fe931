namespace Helper
{
    public static class StringUtil
    {
        /// <summary>
        /// Turns "5,10,15" into { 5, 10, 15 }. A number that fails to parse reads as 0, and an empty
        /// string gives an empty array.
        /// </summary>
        public static int[] ReadDataFromStringToInt(string data)
        {
            if (string.IsNullOrEmpty(data))
            {
                return new int[0];
            }

            string[] values = data.Split(',');
            int[] result = new int[values.Length];
            for (int i = 0; i < values.Length; i++)
            {
                int.TryParse(values[i], out result[i]);
            }

            return result;
        }
    }
}
