/*
 * Reads and writes a two-row block whose second row holds a number carried as two BCD digit pairs,
 * using read command 0x25 and write command 0x24. SetPacket decodes an accepted 5-byte frame into
 * Table[1], shows it and marks the block read. GetPacketForWrite builds an 11-byte request from
 * the row's write text box, ending in a checksum.
 */
using System;
using System.Windows.Forms;

namespace ARM
{
  class RS485_5b_2 : RS485
  {

    public RS485_5b_2()
    {
      count = 2;
      length = 5;
      CommandForRead = 0x25;
      CommandForWrite = 0x24;
      Name = "Серийный номер ИСП";

      Table = new RS485.TableStract[count];


      _LengthOfRead = 3;
      _LengthOfWrite = 11;
      channelNumber = 1;

      StartNumber = 1;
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

    protected override void ShowValues()
    {
      if (Table[1].Enable && Table[1].Read != 0)
      {
        Table[1].RtextBox.Text = Convert.ToInt32(Table[1].Value).ToString();
        Table[1].RtextBox.Enabled = true;
      }
    }

    public override bool SetPacket()
    {
      if (isRight() == true)
      {


        if (Table[StartNumber].Enable)
        {
          // Bytes 2 and 3 are the high and low digit pairs: if they decode to 12 and 34, Value
          // becomes 1234.
          Table[StartNumber].Value =
            BcdToByte(Packet[2]) * 100 +
            BcdToByte(Packet[3]) 
            ;
        }


        ShowValues();
        ClearBuf();
        isRead = true;
        return true;
      }
      else
        return false;
    }

    public override byte[] GetPacketForWrite()
    {
      byte[] p = new byte[_LengthOfWrite];
      byte crc = 0;
      isRead = false;
      p[0] = channelNumber;
      p[1] = CommandForWrite;
      for (int i = 2; i < 8; i++)
      {
        p[i] = 0;
        crc += p[i];
      }

      Table[0].Value = 0;


      try
      {
        // Text that is not an integer falls back to 0, and that 0 is what gets sent.
        Table[1].Value = Convert.ToInt32(Table[1].WtextBox.Text);
      }
      catch
      {
        Table[1].Value = 0;
      }
      p[8] = ByteToBcd((byte)(((int)Table[1].Value) / 100));
      p[9] = ByteToBcd((byte)(((int)Table[1].Value) % 100));
      

      for (int i = 0; i < _LengthOfWrite - 1; i++)
      {
        crc += p[i];
      }
      // Negating the byte sum makes all eleven bytes add to zero modulo 256; for example, a sum of
      // 0x6B gives a checksum of 0x95.
      crc = (byte)~crc;
      crc++;
      p[_LengthOfWrite - 1] = crc;

      return p;
    }
  }

}
