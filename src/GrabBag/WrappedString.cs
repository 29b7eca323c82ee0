/*
 * Greedily word-wraps text to a pixel width using a sprite font's measurements, producing a
 * newline-joined string and a line count. Setting the font, width or text reruns the wrap. The
 * cached Wrapped and NumLines therefore reflect the last wrap that had both a font and a positive
 * width.
 */
using Microsoft.Xna.Framework.Graphics;
using System.Collections.Generic;
namespace ALDARO.GrabBag
{
    public class WrappedString
    {
        /// <summary>
        /// A shared instance with no font or width, so its Wrapped text is empty and NumLines is 0.
        /// </summary>
        public static readonly WrappedString Empty = new WrappedString();
        
        private SpriteFont _font;
        private int _pixelWidth;
        private int _numLines;
        private string _unwrapped = string.Empty;
        private string _wrapped = string.Empty;

        public WrappedString() { }

        public WrappedString(string raw, SpriteFont font, int pixelWidth)
        {
            _unwrapped = raw;
            _font = font;
            _pixelWidth = pixelWidth;
            WrapString();
        }

        public SpriteFont Font
        {
            get { return _font; }
            set
            {
                _font = value;
                WrapString();
            }
        }

        public int PixelWidth
        {
            get { return _pixelWidth; }
            set
            {
                _pixelWidth = value;
                WrapString();
            }
        }
        
        public string Unwrapped
        {
            get { return _unwrapped;  }
            set
            {
                _unwrapped = value;
                WrapString();
            }
        }
        public string Wrapped { get { return _wrapped; } }
        public int NumLines { get { return _numLines; } }


        private void WrapString()
        {
            // With no width or no font yet the previous result is kept; empty text wraps to no
            // lines.
            if (_pixelWidth <= 0 || _font == null)
                return;
            
            // Any run of spaces, tabs or line breaks separates words and empty entries are
            // dropped. Original line breaks are therefore lost, and words are rejoined with single
            // spaces.
            string[] words = _unwrapped.Split(new string[] { " ", "\t", "\r\n", "\r", "\n" }, System.StringSplitOptions.RemoveEmptyEntries);
            // Measured widths are truncated to whole pixels, for the space and for each word.
            int spaceWidth = (int)_font.MeasureString(" ").X;

            LinkedList<KeyValuePair<string, int>> WordsWithWidth = new LinkedList<KeyValuePair<string, int>>();
            foreach (string s in words)
                WordsWithWidth.AddLast(new KeyValuePair<string, int>(s, (int)_font.MeasureString(s).X));

            var current = string.Empty;
            var currentWidth = 0;
            var wrapped = new LinkedList<string>();
            var walker = WordsWithWidth.First;
            while (walker != null)
            {
                // A word always starts an empty line even when it is wider than PixelWidth, so an
                // over-wide word gets a line of its own and is never split.
                if (current == string.Empty)
                {
                    current += walker.Value.Key;
                    currentWidth += walker.Value.Value;
                    walker = walker.Next;
                    if (walker == null)
                        wrapped.AddLast(current);
                    continue;
                }

                // For example, with width 100, space 5 and words 40, 50 and 30 wide: 40+5+50=95
                // fits, but 95+5+30=130 does not, giving the lines "w1 w2" and "w3".
                var tentativeWidth = currentWidth + spaceWidth + walker.Value.Value;
                if (tentativeWidth <= this.PixelWidth)
                {
                    current = current + " " + walker.Value.Key;
                    currentWidth = tentativeWidth;
                    walker = walker.Next;
                    if (walker == null)
                        wrapped.AddLast(current);
                }
                else
                {
                    // The walker is not advanced here, so the next pass places the word that did
                    // not fit at the start of the fresh line.
                    wrapped.AddLast(current);
                    current = string.Empty;
                    currentWidth = 0;
                }
            }

            // Lines are joined with \n and no trailing newline.
            var result = "";
            var w = wrapped.First;
            while (w != null)
            {
                result += w.Value;
                if (w.Next != null)
                    result += "\n";
                w = w.Next;
            }
            _wrapped = result;
            _numLines = wrapped.Count;            
        }
    }
}
