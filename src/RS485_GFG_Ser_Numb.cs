/*
 * Reads and writes an eight-digit number as four BCD digit pairs with commands 0x1F and 0x1E.
 * SetPacket combines bytes 2 to 5 of an accepted 7-byte frame into Table[1] and marks the block
 * read. GetPacketForWrite splits the row's write text back into pairs in bytes 8 to 11 of a
 * 13-byte request with a trailing checksum. Display uses the inherited ShowValues.
 */
using System;
using System.Windows.Forms;

namespace ARM
{
  class RS485_GFG_Ser_Numb : RS485
  {

    public RS485_GFG_Ser_Numb()
    {
      count = 2;
      length = 7;
      CommandForRead = 0x1F;
      CommandForWrite = 0x1E;
      Name = "";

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


    public override bool SetPacket()
    {
      if (isRight() == true)
      {


        if (Table[StartNumber].Enable)
        {
          // Pairs that decode to 12, 34, 56 and 78 give 12345678.
          Table[StartNumber].Value =
            BcdToByte(Packet[2]) * 1000000 +
            BcdToByte(Packet[3]) * 10000 +
            BcdToByte(Packet[4]) * 100 +
            BcdToByte(Packet[5]);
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
        Table[1].Value = Convert.ToInt32(Table[1].WtextBox.Text);
      }
      catch
      {
        Table[1].Value = 0;
      }

      int ser = Convert.ToInt32(Table[1].Value);

      // Each division takes the next pair from the top: 12345678 gives 12, then 34 from 345678,
      // then 56 from 5678, and finally 78.
      p[8] = ByteToBcd((byte)(ser / 1000000));
      ser %= 1000000;
      p[9] = ByteToBcd((byte)(ser / 10000));
      ser %= 10000;
      p[10] = ByteToBcd((byte)(ser / 100));
      ser %= 100;
      p[11] = ByteToBcd((byte)(ser));
      

      for (int i = 0; i < _LengthOfWrite - 1; i++)
      {
        crc += p[i];
      }
      // Negating the byte sum makes all thirteen bytes add to zero modulo 256.
      crc = (byte)~crc;
      crc++;
      p[_LengthOfWrite - 1] = crc;

      return p;
    }
  }

}
