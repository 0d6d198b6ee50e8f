using System.Collections.Generic;
using System.Text;

namespace Shared.Helpers.Printing
{
    /// <summary>
    /// Plain printer text: lines of a fixed number of characters, ended by CR LF.
    /// </summary>
    internal class PrintText
    {
        private StringBuilder text = new StringBuilder();
        private int width;

        public PrintText(int width)
        {
            this.width = width;
        }

        /// <summary>
        /// Wraps at spaces; a word longer than the line is cut.
        /// </summary>
        public void Line(string value)
        {
            foreach (var line in wrap(value ?? ""))
            {
                text.Append(line).Append("\r\n");
            }
        }

        /// <summary>
        /// Left text and right text on one line, the left cut where both don't fit.
        /// </summary>
        public void Line(string left, string right)
        {
            left = left ?? "";
            right = right ?? "";
            int room = width - right.Length - 1;
            if (left.Length > room) { left = room > 0 ? left.Substring(0, room) : ""; }
            text.Append(left.PadRight(width - right.Length)).Append(right).Append("\r\n");
        }

        public void Centered(string value)
        {
            foreach (var line in wrap(value ?? ""))
            {
                text.Append(new string(' ', (width - line.Length) / 2)).Append(line).Append("\r\n");
            }
        }

        public void Rule()
        {
            text.Append(new string('-', width)).Append("\r\n");
        }

        public override string ToString()
        {
            return text.ToString();
        }

        private IEnumerable<string> wrap(string value)
        {
            var line = "";
            foreach (var word in value.Split(' '))
            {
                var rest = word;
                while (rest.Length > width)
                {
                    if (line.Length > 0) { yield return line; line = ""; }
                    yield return rest.Substring(0, width);
                    rest = rest.Substring(width);
                }
                if (line.Length == 0) { line = rest; }
                else if (line.Length + 1 + rest.Length <= width) { line += " " + rest; }
                else { yield return line; line = rest; }
            }
            yield return line;
        }
    }
}
