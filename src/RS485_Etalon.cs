/*
 * Configures a three-row block with read command 7, write command 6, an 11-byte receive buffer and
 * 3- and 17-byte requests, with every row disabled and zeroed. It overrides nothing, so all packet
 * handling is inherited from RS485.
 */
using System.Windows.Forms;

namespace ARM
{
  class RS485_Etalon : RS485
  {

    public RS485_Etalon()
    {
      count = 3;
      length = 11;
      Name = "Параметры эталона";
      CommandForRead = 7;
      CommandForWrite = 6;
      Table = new RS485.TableStract[count];


      _LengthOfRead = 3;
      _LengthOfWrite = 17;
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
  }

}
