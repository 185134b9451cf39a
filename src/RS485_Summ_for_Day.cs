/*
 * Requests a day's summary for the date in CurrTime and decodes either a full 32-byte reply or a
 * short 14-byte reply into nine rows. GetPacketForRead builds a 7-byte request from the row 0
 * text, the channel and the date. SetByte slides each received byte into a 32-byte window and
 * calls SetPacket when the command byte sits at offset 0 or 18. SetPacket keeps its outcome in
 * Right, which ShowValues uses to choose how rows 3 and 8 are shown.
 */
using System;
using System.IO.Ports;
using System.Windows.Forms;

namespace ARM
{
  class RS485_Summ_for_Day : RS485
  {
    /// <summary>
    /// Holds the date asked for in the next request; it starts as the construction time.
    /// </summary>
    private DateTime CurrTime;

    public DateTime SetTime
    {
      get { return CurrTime; }
      set 
      {
        // Setting the date also shows it in row 1's read box, before any reply arrives.
        Table[1].RtextBox.Text = value.ToString("dd.MM.yyyy"); 
        CurrTime = value; 
      }
    }

    /// <summary>
    /// Holds the last isRight2 result: 1 selects full-frame decoding, any other positive value
    /// selects short-frame decoding, and 0 means no frame was accepted.
    /// </summary>
    private int Right = 0;

    public RS485_Summ_for_Day()
    {
      count = 9;
      length = 32;
      // length - length2 is 18, the offset where a short reply starts when it fills the end of the
      // window.
      length2 = 14;
      CommandForRead = 41;
      Name = "Суммарные данные за день";
      Table = new RS485.TableStract[count];


      _LengthOfRead = 7;
      _LengthOfWrite = 4;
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
      CurrTime = DateTime.Now;
    }

    protected override void ShowValues()
    {
      if (Table[0].Enable && Table[0].Read != 0)
      {
        Table[0].RtextBox.Text = Table[0].Value.ToString();
        Table[0].RtextBox.Enabled = true;
      }

      if (Table[1].Enable && Table[1].Read != 0)
      {
        Table[1].RtextBox.Text = Convert.ToDateTime(Table[1].Value).ToString("dd.MM.yy");
        Table[1].RtextBox.Enabled = true;
      }

      if (Table[2].Enable && Table[2].Read != 0)
      {
        Table[2].RtextBox.Text = Convert.ToDateTime(Table[2].Value).ToString();
        Table[2].RtextBox.Enabled = true;
      }

      if (Table[3].Enable && Table[3].Read != 0)
      {

        if (Right == 2)
        {
          Table[3].RtextBox.Text = "Нет данных";
        }
        else
        {
          Table[3].RtextBox.Text = (Convert.ToByte(Table[3].Value)).ToString();
        }
        Table[3].RtextBox.Enabled = true;
      }

      for (int i = 4; i < count; i++)
        if (Table[i].Enable && Table[i].Read != 0)
        {
          Table[i].RtextBox.Text = Convert.ToDouble(Table[i].Value).ToString("F");
          Table[i].RtextBox.Enabled = true;

        }



      // Table[8] holds hours plus minutes/100, e.g. 7.3 is shown as 7:30 and 7.05 as 7:05; it is
      // only re-formatted after a full frame.
      if (Right == 1)
      {

        if (Table[8].Enable && Table[8].Read != 0)
        {
          Table[8].RtextBox.Text = ((int)Math.Floor(Convert.ToDouble(Table[8].Value))).ToString() + ":" +
            Convert.ToInt32((Convert.ToDouble(Table[8].Value) - Math.Floor(Convert.ToDouble(Table[8].Value))) * 100).ToString("00");
          Table[8].RtextBox.Enabled = true;
        }
      }

    }

    public override bool SetPacket()
    {

      Right = isRight2();
      if (Right > 0)
      {
        DateTime Time;
        if (Right == 1)//1 пакет
        {
          if (Table[0].Enable)
          {
            Table[0].Value = (Packet[1]);
          }


          // The full frame holds row 0 in byte 1, the date as year, month and day in bytes 3 to 5,
          // a date and time in bytes 6 to 11, row 3 in byte 12, four 4-byte values in bytes 13 to
          // 28, and hours and minutes in bytes 29 and 30. A year byte of 24 gives 2024.
          Time = new DateTime(BcdToByte(Packet[3]) + 2000, BcdToByte(Packet[4]), BcdToByte(Packet[5]), 0, 0, 0);
          if (Table[1].Enable)
            Table[1].Value = Time;

          Time = new DateTime(BcdToByte(Packet[6]) + 2000, BcdToByte(Packet[7]), BcdToByte(Packet[8]), BcdToByte(Packet[9]), BcdToByte(Packet[10]), BcdToByte(Packet[11]));
          if (Table[2].Enable)
            Table[2].Value = Time;



          if (Table[3].Enable)
          {
            Table[3].Value = BcdToByte(Packet[12]);
          }



          for (int i = 4; i < 8; i++)
          {
            if (Table[i].Enable)
            {
              // Rows 4 to 7 start at offsets 13, 17, 21 and 25.
              Table[i].Value = GetParamFromPacketIEE(ref Packet, (i - 4) * 4 + 13);
            }
          }

          if (Table[8].Enable)
          {
            // Hours 7 and minutes 30 give 7.30.
            Table[8].Value = BcdToByte(Packet[29]) + BcdToByte(Packet[30]) * 0.01;
          }
      }
        else//2 пакет 
        {
          // The short frame uses the same order shifted to offset 18, so row 0 is byte 19. Row 3
          // is taken raw rather than BCD-decoded, and rows 4 to 8 are zeroed whether or not they
          // are enabled.
          if (Table[0].Enable)
          {
            Table[0].Value = (Packet[length - length2 + 1]);
          }


          Time = new DateTime(BcdToByte(Packet[length - length2 + 3]) + 2000, BcdToByte(Packet[length - length2 + 4]), BcdToByte(Packet[length - length2 + 5]), 0, 0, 0);
          if (Table[1].Enable)
            Table[1].Value = Time;

          Time = new DateTime(BcdToByte(Packet[length - length2 + 6]) + 2000, BcdToByte(Packet[length - length2 + 7]), BcdToByte(Packet[length - length2 + 8]), BcdToByte(Packet[length - length2 + 9]), BcdToByte(Packet[length - length2 + 10]), BcdToByte(Packet[length - length2 + 11]));
          if (Table[2].Enable)
            Table[2].Value = Time;



          if (Table[3].Enable)
          {
            Table[3].Value = (Packet[length - length2 + 12]);
          }



          for (int i = 4; i < count; i++)
          {
            Table[i].Value = 0;

          }

        }



        ShowValues();
        ClearBuf();
        isRead = true;
        return true;
      }
      else
        return false;
    }

    public override bool SetByte(byte Buf)
    {
      for (int i = 0; i < length - 1; i++)
      {
        Packet[i] = Packet[i + 1];

      }
      Packet[length - 1] = Buf;

      if ((Packet[0] == CommandForRead) || (Packet[length - length2] == CommandForRead))
        return SetPacket();
      else
        return false;
    }

    public override byte[] GetPacketForRead()
    {

      byte[] p = new byte[_LengthOfRead];
      byte crc = 0;
      isRead = false;
      p[0] = CommandForRead;

      try
      {
        // Row 0 text that is not a byte value sends 255 in byte 1.
        p[1] = Convert.ToByte(Table[0].RtextBox.Text);
      }
      catch
      {
        p[1] = 255;
      }
      // Bytes 3 to 5 carry the year minus 2000, the month and the day of CurrTime, so 15.03.2024
      // becomes 24, 03, 15, the same order as the reply's date.
      p[3] = ByteToBcd((byte)(CurrTime.Year - 2000));
      p[4] = ByteToBcd((byte)CurrTime.Month);
      p[5] = ByteToBcd((byte)CurrTime.Day);


      p[2] = channelNumber;



      for(int i = 0; i < _LengthOfRead - 1; i++)
      {
        crc += p[i];
      }
      // The checksum negates the sum of bytes 0 to 5, so all seven bytes add to zero modulo 256.
      crc = (byte)~crc;
      crc++;
      p[_LengthOfRead - 1] = crc;

      return p;
    }

    public override byte[] GetPacketForWrite()
    {

      // No write request exists for this block, so null is returned.
      return null;
    }

  }

}
