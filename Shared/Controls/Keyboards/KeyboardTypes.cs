namespace Shared.Controls.Keyboards
{
    /// <summary>
    /// Names of the keypads, as listed in an option's Keypads parameter and passed between the
    /// keypads when the user switches.
    /// </summary>
    public static class KeyboardTypes
    {
        public const string Alpha = "alpha";
        public const string AlphaNumeric = "alphanumeric";
        public const string Email = "email";
        public const string Numeric = "numeric";
        public const string Symbol = "symbol";

        /// <summary>
        /// The caption a keypad has on the toggle row.
        /// </summary>
        public static string Caption(string keyboardType)
        {
            switch (keyboardType)
            {
                case Alpha: return "abc";
                case AlphaNumeric: return "abc123";
                case Email: return "@";
                case Numeric: return "123";
                case Symbol: return "#+=";
                default: return keyboardType;
            }
        }
    }
}
