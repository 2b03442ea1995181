/*
 * Routes System.Console output into the Unity log. Redirect swaps Console.Out for a writer that
 * buffers text and sends a whole line to Debug.Log each time a write ends in a newline.
 */
using System;
using System.IO;
using System.Text;
using UnityEngine;

public static class UnitySystemConsoleRedirector
{
    public static void Redirect()
    {
        Console.SetOut(new UnityTextWriter());
    }

    private class UnityTextWriter : TextWriter
    {
        private StringBuilder buffer = new StringBuilder();

        /// <summary>
        /// Logs the whole buffer, trailing newline included, and empties it; an empty buffer logs
        /// an empty message.
        /// </summary>
        public override void Flush()
        {
            Debug.Log(buffer.ToString());
            buffer.Length = 0;
        }

        public override void Write(string value)
        {
            buffer.Append(value);
            // Only a write whose last character is a newline flushes; a newline in the middle
            // stays buffered until a later write ends in one.
            if (value != null)
            {
                int length = value.Length;
                if (length > 0 && value[length - 1] == '\n')
                {
                    Flush();
                }
            }
        }

        public override void Write(char value)
        {
            buffer.Append(value);
            if (value == '\n')
            {
                Flush();
            }
        }

        public override void Write(char[] value, int index, int count)
        {
            // Goes through the string overload so the same newline rule applies.
            Write(new string(value, index, count));
        }

        public override Encoding Encoding
        {
            get { return Encoding.Default; }
        }
    }
}
