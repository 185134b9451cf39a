/*
 * Reads and writes a date as four BCD bytes in the order day, month, century and year, with
 * commands 0x25 and 0x24. SetPacket turns an accepted 7-byte frame into a DateTime in Table[1],
 * and ShowValues then prints it. GetPacketForWrite parses the row's write text and builds a
 * 13-byte request that ends in a checksum.
 */
using System;
using System.Windows.Forms;

namespace ARM
{
  class RS485_GFG_Date_Proizv : RS485
  {

    public RS485_GFG_Date_Proizv()
    {
      count = 2;
      length = 7;
      CommandForRead = 0x25;
      CommandForWrite = 0x24;
      Name = "Дата производства(GFG)";

      Table = new RS485.TableStract[count];


      _LengthOfRead = 3;
      _LengthOfWrite = 13;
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
      if (Table[0].Enable && Table[0].Read != 0)
      {
        Table[0].RtextBox.Text = Table[0].Value.ToString();
        Table[0].RtextBox.Enabled = true;
      }
      if (Table[1].Enable && Table[1].Read != 0)
      {
        // After SetPacket, Value holds a DateTime; the dd.MM.yy format drops the century, so
        // 15.03.2024 shows as 15.03.24.
        Table[1].RtextBox.Text = (Convert.ToDateTime(Table[1].Value)).ToString("dd.MM.yy");
        Table[1].RtextBox.Enabled = true;
      }
    }

    public override bool SetPacket()
    {
      if (isRight() == true)
      {

        if (Table[StartNumber].Enable)
        {
          // Byte order is day, month, century, year, e.g. 15 03 20 24 gives 15.03.2024.
          // An unset or invalid date is not taken.
          DateTime date;
          try { date = new DateTime(BcdToByte(Packet[4]) * 100 + BcdToByte(Packet[5]), BcdToByte(Packet[3]), BcdToByte(Packet[2])); }
          catch { return false; }
          Table[StartNumber].Value = date;
          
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
      DateTime date;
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
        date = Convert.ToDateTime(Table[1].WtextBox.Text);
      }
      catch
      {
        // Text that cannot be parsed sends today's date instead of failing.
        date = DateTime.Now;
      }
      p[8] = ByteToBcd((byte)(date.Day));
      p[9] = ByteToBcd((byte)(date.Month));
      // The year goes out as two digit pairs, so 2024 gives 20 in byte 10 and 24 in byte 11.
      p[10] = ByteToBcd((byte)(date.Year / 100));
      p[11] = ByteToBcd((byte)(date.Year % 100));


      for (int i = 0; i < _LengthOfWrite - 1; i++)
      {
        crc += p[i];
      }
      // The negated sum makes the twelve data bytes plus the checksum add to zero modulo 256.
      crc = (byte)~crc;
      crc++;
      p[_LengthOfWrite - 1] = crc;

      return p;
    }
  }

}
