using System.Linq;

namespace Shared.Helpers.Barcodes
{
    /// <summary>
    /// UPC-E codes of number system 0 and their UPC-A form.
    /// </summary>
    public static class Barcode
    {
        /// <summary>
        /// Eight digits, the first 0, whose last digit is the check digit of the expanded UPC-A.
        /// </summary>
        public static bool IsUPCE0(string code)
        {
            if (code == null || code.Length != 8 || !code.All(char.IsDigit) || code[0] != '0')
            {
                return false;
            }

            var expanded = ExpandUPCE0(code);

            return checkDigit(expanded.Substring(0, 11)) == expanded[11];
        }

        /// <summary>
        /// The 12-digit UPC-A: the last of the six middle digits says where the zeros go, e.g.
        /// "04252614" gives "042100005264".
        /// </summary>
        public static string ExpandUPCE0(string code)
        {
            var d = code.Substring(1, 6);
            string body;

            switch (d[5])
            {
                case '0':
                case '1':
                case '2':
                    body = d.Substring(0, 2) + d[5] + "0000" + d.Substring(2, 3);
                    break;
                case '3':
                    body = d.Substring(0, 3) + "00000" + d.Substring(3, 2);
                    break;
                case '4':
                    body = d.Substring(0, 4) + "00000" + d[4];
                    break;
                default:
                    body = d.Substring(0, 5) + "0000" + d[5];
                    break;
            }

            return code[0] + body + code[7];
        }

        /// <summary>
        /// Digits in odd places count three times.
        /// </summary>
        private static char checkDigit(string digits)
        {
            var sum = 0;

            for (var i = 0; i < digits.Length; i++)
            {
                sum += (digits[i] - '0') * (i % 2 == 0 ? 3 : 1);
            }

            return (char)('0' + (10 - sum % 10) % 10);
        }
    }
}
