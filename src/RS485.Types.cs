/*
 * Shared data types for the RS485 readers: two parameterless delegate signatures, a table row
 * nested in RS485, a port and polling settings struct, an enum of read command codes, and a
 * pairing of a text box with a number.
 */
using System;
using System.Windows.Forms;
using System.IO.Ports;

namespace ARM
{
    public delegate bool DelegatForSetPacket();
    public delegate void DelegateForEvents();

    public abstract partial class RS485
    {
    public struct TableStract
    {
        public bool Enable;
        public byte Read;
        public byte Write;
        /// <summary>
        /// Typed as object because subclasses store different kinds of value here, such as single
        /// bytes and a DateTime.
        /// </summary>
        public object Value;
        public string Comment;
        public TextBox RtextBox;
        public TextBox WtextBox;
        public char Type;
    }
    }

    public struct Protocol
    {
        public String Name;
        public int Auto;
        public int Delay;
        public int Repeat;
        public byte Channel;
        public int Code;
        public bool Lock;
        public bool Activity;
        public int[] Serials;
        public SerialPort serialPort;
    }

    /// <summary>
    /// Read commands named by their parameters.
    /// </summary>
    public enum ParamsName
    {
        HourParams = 0x2A
    }

    public struct Links
    {
        public TextBox textBox;
        public int Number;
    }
}
