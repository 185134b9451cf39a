namespace ARM
{
    /// <summary>
    /// New instantaneous values: seven floats after the channel and command bytes, read-only;
    /// parsing relies on the base class RS485.
    /// </summary>
    class RS485_Mgn_New : RS485
    {
        public RS485_Mgn_New()
        {
            count = 7;
            length = 2 + 4 * 7 + 1;
            Name = "Мгновенные значения";
            CommandForRead = 101;
            Table = new TableStract[count];
            _LengthOfRead = 3;
            _LengthOfWrite = 3;
            channelNumber = 1;
            StartNumber = 0;
            Packet = new byte[length];
            for (int i = 0; i < count; i++)
            {
                Table[i].Enable = false;
                Table[i].Comment = "";
                Table[i].Read = 0;
                Table[i].Write = 0;
                Table[i].Value = 0;
            }
        }
    }
}
