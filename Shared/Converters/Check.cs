namespace Shared.Converters
{
    /// <summary>
    /// Tests whether entered text holds a value of a type.
    /// </summary>
    public static class Check
    {
        public static bool IsInt32(string value)
        {
            int result;
            return int.TryParse(value, out result);
        }
    }
}
